// DOTween replacement: the Transform shortcuts the game calls (DORotate, DOLocalRotate).
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Builds rotation tweens on a Transform: the start rotation is read at the first step, then
    /// each step sets either a slerp toward the end or, with FastBeyond360, a straight blend of
    /// Euler angles.
    /// </summary>
    public static class ShortcutExtensions
    {
        /// <summary>Rotates to the Euler angles endValue (world) over duration seconds.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, false);
        }

        /// <summary>Rotates to the Euler angles endValue (local) over duration seconds.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, true);
        }

        private static Tweener Rotate(Transform target, Vector3 endValue, float duration, RotateMode mode, bool local)
        {
            Tweener t = new Tweener();
            t.target = target;
            t.duration = duration;
            Quaternion startRot = Quaternion.identity;
            Vector3 startEuler = Vector3.zero;
            Quaternion endRot = Quaternion.Euler(endValue);
            t.startup = () =>
            {
                startRot = local ? target.localRotation : target.rotation;
                startEuler = local ? target.localEulerAngles : target.eulerAngles;
            };
            t.apply = p =>
            {
                Quaternion q = mode == RotateMode.FastBeyond360
                    ? Quaternion.Euler(startEuler + (endValue - startEuler) * p)
                    : Quaternion.Slerp(startRot, endRot, p);
                if (local)
                {
                    target.localRotation = q;
                }
                else
                {
                    target.rotation = q;
                }
            };
            DOTween.Add(t);
            return t;
        }
    }
}
