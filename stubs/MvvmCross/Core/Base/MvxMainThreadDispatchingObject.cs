// Stands in for MvvmCross's main-thread dispatching (IMvxMainThreadAsyncDispatcher and MvxMainThreadDispatchingObject).
using System;
using System.Threading.Tasks;

namespace MvvmCross.Base
{
    /// <summary>
    /// Runs work on the UI thread; the view dispatcher of the platform setup implements it.
    /// </summary>
    public interface IMvxMainThreadAsyncDispatcher
    {
        bool IsOnMainThread { get; }

        Task ExecuteOnMainThreadAsync(Action action, bool maskExceptions = true);
    }

    public abstract class MvxMainThreadDispatchingObject
    {
        /// <summary>
        /// Null before a setup has registered a dispatcher; work then runs on the calling thread.
        /// </summary>
        protected IMvxMainThreadAsyncDispatcher AsyncDispatcher
        {
            get
            {
                IMvxMainThreadAsyncDispatcher dispatcher = null;
                Mvx.IoCProvider?.TryResolve(out dispatcher);
                return dispatcher;
            }
        }

        protected Task InvokeOnMainThreadAsync(Action action, bool maskExceptions = true)
        {
            var dispatcher = AsyncDispatcher;
            if (dispatcher == null || dispatcher.IsOnMainThread)
            {
                Run(action, maskExceptions);
                return Task.CompletedTask;
            }

            return dispatcher.ExecuteOnMainThreadAsync(action, maskExceptions);
        }

        /// <summary>
        /// Runs at once when already on the UI thread, otherwise posts the work without waiting.
        /// </summary>
        protected void InvokeOnMainThread(Action action, bool maskExceptions = true)
        {
            _ = InvokeOnMainThreadAsync(action, maskExceptions);
        }

        internal static void Run(Action action, bool maskExceptions)
        {
            try
            {
                action();
            }
            catch when (maskExceptions)
            {
            }
        }
    }
}
