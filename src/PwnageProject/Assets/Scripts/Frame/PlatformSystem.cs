/*
 * Bridges the game to native code. On Android it obtains a static instance object of the native
 * activity class and calls its methods by name; off device, most calls return early or return
 * defaults. realDevice is true on Android and iOS. Results that come back later use RSG promises.
 * GetDevice and ThirdLogin keep their promise in a field until SetDevice or ThirdLoginCallBack
 * resolves it. GetOrderList, pay and Delivery store theirs on app.Android_Call. The constructor
 * reads the channel and builds platformInfo from it.
 */
using LitJson;
using RSG;
using System;
using UnityEngine;

public class PlatformSystem
{
    
    private AndroidJavaClass jc;
    public AndroidJavaObject androidInstance;
    public bool realDevice;

    private BaseApp app;

    public const float NOTCH_HEIGHT = 80f;
    public bool isShowNotch;

    private PlatformInfo _platformInfo;

    public PlatformInfo platformInfo
    {
        get
        {
            return _platformInfo;
        }
    }

    public PlatformSystem(BaseApp app)
    {
        this.app = app;
        // realDevice covers both mobile players; only Android gets the native bridge below.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            realDevice = true;
        }
        else
        {
            realDevice = false;
        }

        if (realDevice && Application.platform == RuntimePlatform.Android)
        {
            jc = new AndroidJavaClass("com.ixvanor.unitylibrary.MainActivity"); //--调用原生的类
            androidInstance = jc.GetStatic<AndroidJavaObject>("instance"); //--调用原生类中的静态变量并且返回类型为AndroidJavaObject
            // Runs before PlatformInfo.Create, so on Android the channel read from native code is
            // the one used.
            GetChannel();
        }
        // Uses whatever Config.channelPlatform holds at this point.
        _platformInfo = PlatformInfo.Create(Config.channelPlatform);
    }

    /// <summary>
    /// The NativeCall overloads do nothing (or return default(T)) off device and otherwise invoke
    /// the named Java method on androidInstance.
    /// </summary>
    public void NativeCall(string func)
    {
        if (!realDevice)
        {
            return;
        }
        androidInstance.Call(func);
    }

    public void NativeCall(string func,int arg)
    {
        if (!realDevice)
        {
            return;
        }
        androidInstance.Call(func, arg);
    }

    public T NativeCall<T>(string func)
    {
        if (!realDevice)
        {
            return default(T);
        }
        return androidInstance.Call<T>(func);
    }

    //更新刘海屏高度
    public void UpdateNotchHeight()
    {
        try
        {
            if (androidInstance != null)
            {
                // Converts native pixels into a 750-wide design space with integer math. Example:
                // a 96 px status bar on a 1080-wide screen gives 96*750/1080 = 66.
                Config.NotchHeight = androidInstance.Call<int>("getStatusBarHeight") * 750 / Screen.width;
            }
        }
        catch (NullReferenceException)
        {
            // After a NullReferenceException on a device, falls back to NOTCH_HEIGHT (80) when
            // isShowNotch is set, otherwise 0.
            if (realDevice)
            {
                Config.NotchHeight = isShowNotch ? NOTCH_HEIGHT : 0;
            }
        }
    }

    public void GetChannel()
    {
        try
        {
            if (androidInstance != null)
            {
                AppLog.Log("获取安卓平台信息");
                string channel = androidInstance.Call<string>("getChannelName");
                AppLog.Log("安卓平台 " + channel);
                // A null or empty channel leaves Config.channelPlatform unchanged.
                if (string.IsNullOrEmpty(channel))
                {
                    return;
                }
                // The channel is upper-cased and must match a ChannelPlatform member name, so
                // "apple" gives ChannelPlatform.APPLE. A name with no matching member makes
                // Enum.Parse throw ArgumentException.
                Config.channelPlatform = (ChannelPlatform)Enum.Parse(typeof(ChannelPlatform), channel.ToUpper());
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Config.channelPlatform = ChannelPlatform.APPLE;
            }
        }
        catch (NullReferenceException e)
        {
            AppLog.Log(e);
        }
    }


    /// <summary>
    /// The pending device request; SetDevice resolves it and clears it.
    /// </summary>
    private Promise<string> devicePromise;
    private string device;
    /// <summary>
    /// Each call creates a fresh promise in devicePromise. If device is already known, the promise
    /// resolves at once; otherwise it waits for SetDevice.
    /// </summary>
    public Promise<string> GetDevice()
    {
        devicePromise = new Promise<string>();
        if(device != null)
        {
            devicePromise.Resolve(device);
        }
        return devicePromise;
    }

    /// <summary>
    /// Remembers the device for later GetDevice calls and resolves the waiting promise, if there is
    /// one.
    /// </summary>
    public void SetDevice(string device)
    {
        this.device = device;
        if (devicePromise != null)
        {
            devicePromise.Resolve(this.device);
            devicePromise = null;
        }
    }

    private Promise<bool> loginPromise;
    /// <summary>
    /// Only creates and stores the promise, replacing any earlier one; it completes when
    /// ThirdLoginCallBack is called.
    /// </summary>
    public Promise<bool> ThirdLogin()
    {
        loginPromise = new Promise<bool>();
        return loginPromise;
    }

    /// <summary>
    /// Resolves at most once per ThirdLogin call, because the field is cleared afterwards.
    /// </summary>
    public void ThirdLoginCallBack(bool value)
    {
        if (loginPromise != null)
        {
            loginPromise.Resolve(value);
            loginPromise = null;
        }
    }

    /// <summary>
    /// Resolves synchronously only when the native call returns non-empty info; otherwise the
    /// returned promise is left pending by this method.
    /// </summary>
    public Promise<string> GetAccountInfo()
    {
        Promise<string> promise = new Promise<string>();
        try
        {
            if (androidInstance != null)
            {
                string info = androidInstance.Call<string>("getAccountInfo");
                if (!string.IsNullOrEmpty(info))
                {
                    promise.Resolve(info);
                }
            }
        }
        catch (NullReferenceException e)
        {
            AppLog.Log(e);
        }
        return promise;
    }

  
    public Promise<object> GetOrderList()
    {
        Promise<object> promise = new Promise<object>();

        try
        {
            if (androidInstance != null)
            {
                // Stored before the native call so that app.Android_Call holds it when the native
                // side responds; off Android the promise stays pending.
                app.Android_Call.orderPromise = promise;
                androidInstance.Call("getOrderList");
            }
        }
        catch (NullReferenceException e)
        {
            AppLog.Log(e);
        }
        return promise;
    }

    public IPromise<object> pay(string orderId, string productId, double money)
    {
        AppLog.Log("发起支付 orderId : " + orderId + " productId : " + productId + " money : " + money);
        Promise<object> promise = new Promise<object>();

        try
        {
            if (androidInstance != null)
            {
                app.Android_Call.payPromise = promise;
                
                // Passes both ids and the amount to the native pay method; the promise is already
                // stored on app.Android_Call.
                androidInstance.Call("pay", orderId, productId, money);
            }
        }
        catch (NullReferenceException e)
        {
            AppLog.Log(e);
        }
        return promise;
    }

    public IPromise<object> Delivery(string orderId)
    {
        AppLog.Log("发货请求 orderId : " + orderId);

        Promise<object> promise = new Promise<object>();
        try
        {
            if (androidInstance != null)
            {
                // Same pattern as pay: the promise is stored on app.Android_Call, then the native
                // delivery method is called.
                app.Android_Call.deliveryPromise = promise;

                androidInstance.Call("delivery", orderId);
            }
        }
        catch (NullReferenceException e)
        {
            AppLog.Log("Delivery : " + e);
        }
        return promise;
    }

    /// <summary>
    /// Forwards time unchanged to the native vibrate method; runs on Android only.
    /// </summary>
    public void zhendong(int time)
    {
        if (!realDevice)
        {
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            androidInstance.Call("vibrate", time);
        }
    }

    public void SetClipboardData(string text)
    {
        if (!realDevice)
        {
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            // The native boolean result picks which localized tip TipsSystem shows.
            bool isSucceed = androidInstance.Call<bool>("setClipboardData", text);
            string tip = isSucceed ?  AppData.GetLangStr("copy_succeed") :  AppData.GetLangStr("copy_fail");
            this.app.tipsSystem.Show(tip);
        }
    }

    public void OpenWebView(string str)
    {
        if (!realDevice)
        {
            return;
        }
        androidInstance.Call("openWebView", str);
    }

    /// <summary>
    /// Goes through NativeCall, so it does nothing off device.
    /// </summary>
    public void OpenPrivacy()
    {
        NativeCall("openPrivacy");
    }

    public int getDownloadState(int type)
    {
        // Returns 0 off device instead of a native download state.
        if (!realDevice)
        {
            return 0;
        }
        return androidInstance.Call<int>("getDownloadState",type);
    }

    public void downloadApk(int type)
    {
        if (!realDevice)
        {
            return;
        }
        androidInstance.Call("downloadApk", type);
    }


    public void OpenLeisureArea()
    {
        if (!realDevice)
        {
            return;
        }
        androidInstance.Call("openLeisureArea");
    }

    public void reportEvent(string key)
    {
        // Logged before the device check, so the key appears in editor runs too.
        AppLog.Log("上报广点通分级数据: " + key);
        if (!realDevice)
        {
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            androidInstance.Call("reportEvent", key);
        }
    }

    /// <summary>
    /// value defaults to "1" and is passed with key to the native logDot method.
    /// </summary>
    public void CpsReport(string key, string value = "1")
    {
        if (!realDevice)
        {
            return;
        }
        if(Application.platform == RuntimePlatform.Android)
        {
            androidInstance.Call("logDot",key, value);
        }
    }
    public void quit()
    {
        Application.Quit();
    }
    
}
