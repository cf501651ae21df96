// RSG Promise replacement: Promise, a promise without a value. Resolve or Reject settles it once;
// handlers added with Then/Catch run when it settles, or at once when it already has; an exception
// thrown by a handler rejects the promise that Then/Catch returned.
using System;
using System.Collections.Generic;

namespace RSG
{
    public class Promise : IPromise
    {
        private enum State { Pending, Resolved, Rejected }

        private State state = State.Pending;
        private Exception error;
        private List<Action> resolveHandlers = new List<Action>();
        private List<Action<Exception>> rejectHandlers = new List<Action<Exception>>();

        public void Resolve()
        {
            if (state != State.Pending)
            {
                throw new InvalidOperationException("Attempt to resolve a promise that is already " + state.ToString().ToLower());
            }
            state = State.Resolved;
            List<Action> handlers = resolveHandlers;
            resolveHandlers = null;
            rejectHandlers = null;
            foreach (Action h in handlers)
            {
                h();
            }
        }

        public void Reject(Exception ex)
        {
            if (state != State.Pending)
            {
                throw new InvalidOperationException("Attempt to reject a promise that is already " + state.ToString().ToLower());
            }
            state = State.Rejected;
            error = ex;
            List<Action<Exception>> handlers = rejectHandlers;
            resolveHandlers = null;
            rejectHandlers = null;
            foreach (Action<Exception> h in handlers)
            {
                h(ex);
            }
        }

        /// <summary>Reports progress of a pending promise (RepeatAction reports its remaining repeats). Nothing in the game listens to progress.</summary>
        public void ReportProgress(float progress)
        {
            if (state != State.Pending)
            {
                throw new InvalidOperationException("Attempt to report progress on a promise that is already " + state.ToString().ToLower());
            }
        }

        private void Subscribe(Action onResolved, Action<Exception> onRejected)
        {
            if (state == State.Resolved)
            {
                onResolved();
            }
            else if (state == State.Rejected)
            {
                onRejected(error);
            }
            else
            {
                resolveHandlers.Add(onResolved);
                rejectHandlers.Add(onRejected);
            }
        }

        public IPromise Then(Action onResolved)
        {
            Promise result = new Promise();
            Subscribe(() =>
            {
                try
                {
                    onResolved();
                }
                catch (Exception ex)
                {
                    result.Reject(ex);
                    return;
                }
                result.Resolve();
            }, result.Reject);
            return result;
        }

        public IPromise Catch(Action<Exception> onRejected)
        {
            Promise result = new Promise();
            Subscribe(result.Resolve, ex =>
            {
                try
                {
                    onRejected(ex);
                }
                catch (Exception inner)
                {
                    result.Reject(inner);
                    return;
                }
                result.Resolve();
            });
            return result;
        }
    }
}
