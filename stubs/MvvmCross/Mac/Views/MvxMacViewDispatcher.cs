// Stands in for MvvmCross's Mac platform part: the view dispatcher that runs work on the AppKit main loop.
using System;
using System.Threading.Tasks;
using AppKit;
using Foundation;
using MvvmCross.Presenters;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Mac.Views
{
    public class MvxMacViewDispatcher : MvxViewDispatcher
    {
        public MvxMacViewDispatcher(IMvxViewPresenter presenter) : base(presenter)
        {
        }

        public override bool IsOnMainThread => NSThread.IsMain;

        /// <summary>
        /// Inline on the main thread; from another thread the work is posted to the main loop and
        /// the task ends once it has run (with its exception when maskExceptions is false).
        /// </summary>
        public override Task ExecuteOnMainThreadAsync(Action action, bool maskExceptions = true)
        {
            if (IsOnMainThread)
            {
                return base.ExecuteOnMainThreadAsync(action, maskExceptions);
            }

            var done = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            NSApplication.SharedApplication.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    action();
                    done.SetResult();
                }
                catch (Exception e) when (!maskExceptions)
                {
                    done.SetException(e);
                }
                catch
                {
                    done.SetResult();
                }
            });
            return done.Task;
        }
    }
}
