// DOTween replacement: Tween (and its kinds Tweener, Sequence) — a value moved from its start to its end
// over a duration, stepped on engine frames by DOTween's frame hook; eases, loops, step callbacks, auto-kill.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class Tween
    {
        internal float duration;
        internal int loops = 1;                 // -1: forever
        internal Ease ease = Ease.OutQuad;      // DOTween's default ease
        internal bool autoKill = true;
        internal TweenCallback onStepComplete;
        internal object target;                 // the Unity object moved, if any (a destroyed target kills the tween)

        internal bool active = true;            // false once killed
        internal bool playing = true;           // tweens play as soon as they are made
        internal bool started;
        internal bool complete;
        internal float elapsed;                 // time into the current loop
        internal int completedLoops;

        internal Action startup;                // reads the start value (at the first step, like DOTween)
        internal Action<float> apply;           // sets the value for an eased position 0..1

        /// <summary>One engine frame: advances by dt, sets the value, calls OnStepComplete at each loop's end.</summary>
        internal void Step(float dt)
        {
            if (!active || !playing || complete)
            {
                return;
            }
            if (target is UnityEngine.Object o && o == null)
            {
                Kill();
                return;
            }
            if (!started)
            {
                started = true;
                if (!Safe(startup))
                {
                    return;
                }
            }
            elapsed += dt;
            while (elapsed >= duration)
            {
                if (!Safe(() => apply(1f)))
                {
                    return;
                }
                completedLoops++;
                elapsed = duration > 0 ? elapsed - duration : 0;
                Callback(onStepComplete);
                if (loops != -1 && completedLoops >= loops)
                {
                    complete = true;
                    playing = false;
                    if (autoKill)
                    {
                        Kill();
                    }
                    return;
                }
                if (!active || !playing || duration <= 0)
                {
                    return;
                }
            }
            Safe(() => apply(Evaluate(ease, elapsed / duration)));
        }

        internal void Kill()
        {
            active = false;
            playing = false;
        }

        // DOTween's safe mode: a setter that throws (e.g. its target is gone) kills the tween with a warning
        private bool Safe(Action a)
        {
            try
            {
                a();
                return true;
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: a tween's target failed and the tween was killed: " + e.Message);
                Kill();
                return false;
            }
        }

        // DOTween's safe mode: an exception thrown by a callback is logged as a warning
        private void Callback(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: an error inside a tween callback: " + e);
            }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InBack:
                    const float s = 1.70158f;
                    return t * t * ((s + 1) * t - s);
                default: // OutQuad
                    return -t * (t - 2);
            }
        }
    }

    /// <summary>A tween of one value (what DOTween.To and the shortcuts make).</summary>
    public class Tweener : Tween
    {
    }

    /// <summary>A group of tweens; the game only keeps a field of this type.</summary>
    public class Sequence : Tween
    {
    }

    public enum Ease
    {
        OutQuad,
        InBack
    }

    public enum RotateMode
    {
        Fast,            // shortest way to the end rotation
        FastBeyond360    // through the Euler angles as given, full turns included
    }
}
