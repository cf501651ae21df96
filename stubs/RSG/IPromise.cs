// RSG Promise replacement: the promise interfaces the game uses (the real library is not rebuilt).
using System;

namespace RSG
{
    /// <summary>A promise that settles without a value.</summary>
    public interface IPromise
    {
        /// <summary>Runs onResolved when this resolves; the returned promise resolves after it, or rejects
        /// with what it threw; a rejection of this one passes on to the returned promise.</summary>
        IPromise Then(Action onResolved);

        /// <summary>Runs onRejected when this rejects; the returned promise resolves after the handler
        /// (rejects if it throws), or resolves when this resolves.</summary>
        IPromise Catch(Action<Exception> onRejected);
    }

    /// <summary>A promise that settles with a value of type T.</summary>
    public interface IPromise<T>
    {
        /// <summary>Runs onResolved with the value when this resolves; the returned promise resolves after it,
        /// or rejects with what it threw; a rejection of this one passes on to the returned promise.</summary>
        IPromise Then(Action<T> onResolved);

        /// <summary>Runs onRejected when this rejects; the returned promise resolves with default(T) after the
        /// handler (rejects if it throws), or with this one's value when this resolves.</summary>
        IPromise<T> Catch(Action<Exception> onRejected);
    }
}
