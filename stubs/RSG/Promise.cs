// RSG Promise replacement: Promise, a promise without a value: a Promise<object> that settles with no value, so
// both kinds share one settling: Resolve or Reject settles it once; handlers added with Then/Catch run when it
// settles, or at once when it already has; an exception thrown by a handler rejects the promise that Then/Catch returned.
using System;

namespace RSG
{
    public class Promise : IPromise
    {
        private readonly Promise<object> settling = new Promise<object>();

        /// <summary>A promise that is already resolved.</summary>
        public static IPromise Resolved()
        {
            Promise promise = new Promise();
            promise.Resolve();
            return promise;
        }

        public void Resolve()
        {
            settling.Resolve(null);
        }

        public void Reject(Exception ex)
        {
            settling.Reject(ex);
        }

        /// <summary>Reports progress of a pending promise (RepeatAction reports its remaining repeats). Nothing in the game listens to progress.</summary>
        public void ReportProgress(float progress)
        {
            if (settling.Settled != null)
            {
                throw new InvalidOperationException("Attempt to report progress on a promise that is already " + settling.Settled);
            }
        }

        public IPromise Then(Action onResolved)
        {
            return settling.Then(v => onResolved());
        }

        public IPromise Catch(Action<Exception> onRejected)
        {
            return settling.Catch(onRejected).Then(v => { });
        }
    }
}
