// Android device stand-in (not Unity's JNI bridge): AndroidJavaClass/AndroidJavaObject answer as the game's
// native MainActivity (com.ixvanor.unitylibrary.MainActivity) would on a device without a store account:
// the channel set in STANDIN_CHANNEL (empty if unset), an account id, a device id, status-bar height 0, clipboard
// copy true; an app's download state is 1 (can be downloaded) until downloadApk is called for it, then 2 (downloading);
// vibrate, report events, web views, the leisure area, ad preloads, banners and interstitials do nothing; a rewarded
// video answers shown and watched.
// The answers the device sends back later (order list, pay, delivery, video) reach the game through the game's own
// "Android_Call" object, as native UnitySendMessage calls would. `pay` answers unpaid ("0") unless a test's
// own call has set payAnswersPaid.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>Stand-in switch, for tests only: when true, `pay` answers paid.</summary>
        public static bool payAnswersPaid = false;

        private const string ACCOUNT_ID = "standin-account";
        private const string DEVICE_ID = "standin-device";

        // the apps whose download was started (by app id)
        private static readonly HashSet<int> downloading = new HashSet<int>();

        internal static void Reset() => downloading.Clear();

        internal readonly string className;

        internal AndroidJavaObject(string className)
        {
            this.className = className;
        }

        /// <summary>Calls a void method of the activity.</summary>
        public void Call(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "getOrderList":
                    // the device answers with the orders of this account: none
                    SendToGame("OrderListCallBack", "[]");
                    break;
                case "pay":
                    // args: orderId, productId, money; a paid answer is "1|orderId|storeOrderId"
                    SendToGame("PayCallBack", payAnswersPaid ? "1|" + args[0] + "|sp_" + args[0] : "0");
                    break;
                case "delivery":
                    // args: store order ids joined by ","; the answer lists those orders, delivered (state Complete)
                    SendToGame("DeliveryCallBack", DeliveredOrders((string)args[0]));
                    break;
                case "showVideoAd":
                    // args: adType; the rewarded video was shown and watched to the end
                    SendToGame("VideoCallBack", "1");
                    break;
                case "downloadApk":
                    // args: app id; its download has started
                    downloading.Add((int)args[0]);
                    break;
                case "showBanner":
                case "hideBanner":
                case "showInsertAd":
                case "vibrate":
                case "reportEvent":
                case "logDot":
                case "openWebView":
                case "openPrivacy":
                case "openLeisureArea":
                case "preloadAd":
                    break;
                default:
                    throw new InvalidOperationException("Android device stand-in: MainActivity has no method " + methodName);
            }
        }

        /// <summary>Calls a method of the activity that answers at once.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            object answer;
            switch (methodName)
            {
                case "getChannelName":
                    answer = Environment.GetEnvironmentVariable("STANDIN_CHANNEL") ?? "";
                    break;
                case "getAccountInfo":
                    answer = ACCOUNT_ID;
                    break;
                case "getDeviceId":
                    answer = DEVICE_ID;
                    break;
                case "getStatusBarHeight":
                    answer = 0;
                    break;
                case "getDownloadState":
                    answer = downloading.Contains((int)args[0]) ? 2 : 1;
                    break;
                case "setClipboardData":
                    answer = true;
                    break;
                default:
                    throw new InvalidOperationException("Android device stand-in: MainActivity has no method " + methodName);
            }
            return (T)answer;
        }

        private static string DeliveredOrders(string spOrders)
        {
            StringBuilder json = new StringBuilder("[");
            foreach (string sp in spOrders.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (json.Length > 1)
                {
                    json.Append(',');
                }
                json.Append("{\"sp_order\":\"").Append(sp).Append("\",\"game_status\":\"Complete\"}");
            }
            return json.Append(']').ToString();
        }

        // a native message: UnitySendMessage("Android_Call", method, arg)
        private static void SendToGame(string method, string arg)
        {
            GameObject.Find("Android_Call").SendMessage(method, arg);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        /// <summary>A static field of the class: MainActivity's "instance" is the running activity.</summary>
        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.ixvanor.unitylibrary.MainActivity" && fieldName == "instance" && typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(className);
            }
            throw new InvalidOperationException("Android device stand-in: " + className + " has no static " + fieldName);
        }
    }
}
