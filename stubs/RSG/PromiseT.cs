// RSG Promise replacement: Promise<T>, a promise of a value. Resolve or Reject settles it once;
// handlers added with Then/Catch run when it settles, or at once when it already has; an exception
// thrown by a handler rejects the promise that Then/Catch returned. Promise<T>.All waits for a list.
using System;
using System.Collections.Generic;

namespace RSG
{
    public class Promise<T> : IPromise<T>
    {
        private enum State { Pending, Resolved, Rejected }

        private State state = State.Pending;
        private T value;
        private Exception error;
        private List<Action<T>> resolveHandlers = new List<Action<T>>();
        private List<Action<Exception>> rejectHandlers = new List<Action<Exception>>();

        // "resolved" or "rejected" once settled, null while pending
        internal string Settled => state == State.Pending ? null : state.ToString().ToLower();

        /// <summary>A promise that resolves with every value, in the order of the list, once all have resolved;
        /// it rejects with the first rejection. An empty list resolves at once.</summary>
        public static IPromise<IEnumerable<T>> All(IEnumerable<IPromise<T>> promises)
        {
            Promise<IEnumerable<T>> result = new Promise<IEnumerable<T>>();
            List<IPromise<T>> list = new List<IPromise<T>>(promises);
            T[] values = new T[list.Count];
            int remaining = list.Count;
            bool rejected = false;
            if (remaining == 0)
            {
                result.Resolve(values);
                return result;
            }
            for (int i = 0; i < list.Count; i++)
            {
                int index = i;
                list[i].Then(v =>
                {
                    values[index] = v;
                    remaining--;
                    if (remaining == 0 && !rejected)
                    {
                        result.Resolve(values);
                    }
                });
                list[i].Catch(ex =>
                {
                    if (!rejected)
                    {
                        rejected = true;
                        result.Reject(ex);
                    }
                });
            }
            return result;
        }

        public void Resolve(T value)
        {
            // A second Resolve or Reject throws InvalidOperationException in this stub, where RSG
            // throws its own PromiseStateException.
            if (Settled != null)
            {
                throw new InvalidOperationException("Attempt to resolve a promise that is already " + Settled);
            }
            state = State.Resolved;
            this.value = value;
            List<Action<T>> handlers = resolveHandlers;
            resolveHandlers = null;
            rejectHandlers = null;
            foreach (Action<T> h in handlers)
            {
                h(value);
            }
        }

        public void Reject(Exception ex)
        {
            if (Settled != null)
            {
                throw new InvalidOperationException("Attempt to reject a promise that is already " + Settled);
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

        private void Subscribe(Action<T> onResolved, Action<Exception> onRejected)
        {
            if (state == State.Resolved)
            {
                onResolved(value);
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

        public IPromise Then(Action<T> onResolved)
        {
            Promise result = new Promise();
            Subscribe(v =>
            {
                try
                {
                    onResolved(v);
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

        public IPromise<T> Catch(Action<Exception> onRejected)
        {
            Promise<T> result = new Promise<T>();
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
                result.Resolve(default(T));
            });
            return result;
        }
    }
}
