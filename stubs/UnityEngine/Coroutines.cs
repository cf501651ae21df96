// Unity stand-in: coroutines and what they wait on (null = next frame, WaitForSeconds, AsyncOperation,
// a nested IEnumerator, another Coroutine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingOn;
        int frame;
        float resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(routine);
            Engine.coroutines.Add(this);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
            Engine.coroutines.Remove(this);
        }

        // Runs the routine until it yields something to wait for, or ends.
        internal void Advance()
        {
            while (!done)
            {
                if (stack.Count == 0) { Stop(); return; }
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                waitingOn = top.Current;
                frame = Time.frameCount;
                if (waitingOn is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
        }

        // Whether what it waits on is over (checked once a frame, after Update).
        internal bool Ready()
        {
            if (done || owner.destroyed) return false;
            switch (waitingOn)
            {
                case WaitForSeconds _: return Time.time >= resumeAt - 1e-5f;
                case AsyncOperation op: return op.isDone;
                case Coroutine co: return co.done;
                default: return Time.frameCount > frame;
            }
        }
    }

    // A job finishing over frames (scene loads, web requests). Done when Complete() is called by its owner.
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;

        internal void Complete()
        {
            if (isDone) return;
            isDone = true;
            progress = 1f;
        }
    }
}
