// DOTween replacement: DOTween statics — To() makes a float tween; the tweens made are stepped each engine
// frame through UnityEngine.Engine.AddFrameHook (hooked when the first tween is made), by Time.deltaTime.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static bool hooked;

        /// <summary>Tweens a float from getter()'s value (read at the first step) to endValue over duration seconds.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            Tweener t = new Tweener();
            float start = 0;
            t.duration = duration;
            t.startup = () => start = getter();
            t.apply = p => setter(start + (endValue - start) * p);
            Add(t);
            return t;
        }

        internal static void Add(Tween t)
        {
            if (!hooked)
            {
                hooked = true;
                Engine.AddFrameHook(Update);
            }
            tweens.Add(t);
        }

        private static void Update()
        {
            float dt = Time.deltaTime;
            // a tween made by a callback during this step is first stepped at the next frame
            foreach (Tween t in tweens.ToArray())
            {
                t.Step(dt);
            }
            tweens.RemoveAll(t => !t.active);
        }

        // the tweens of a world that Engine.Reset drops go with it
        internal static void Reset()
        {
            tweens.Clear();
        }
    }
}
