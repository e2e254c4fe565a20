using System.Threading.Tasks;
using Installer.Core.Extensions;
using Installer.Core.Messages;
using Installer.Core.Services;
using Installer.Core.ViewModels;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using AppKit;
using Foundation;

namespace Installer.Mac.Services
{
    public class CircleIndicatorService: ICircleIndicatorService
    {
        readonly IMainThreadService mainThreadService = Mvx.IoCProvider.Resolve<IMainThreadService>();
        // The indicator's view model takes the close message only once it is shown.
        Task shown = Task.CompletedTask;

        public void ShowCircleIndicator(MvxViewModel vm)
        {
            // Blocks the caller until navigation to the indicator has started on the main thread;
            // the async lambda does not wait for the view to finish appearing.
            mainThreadService.InvokeOnMainThreadSynchronously(async () =>
            {
                await (shown = vm.ShowViewModel(typeof(CircleIndicatorViewModel)));
            });
        }

        public void CloseCircleIndicator(IMvxMessenger messenger)
        {
            // Closing goes through the messenger so whoever owns the indicator closes it; a close
            // that comes before the indicator is shown waits for it, off the main thread until it
            // is done.
            var closed = shown.ContinueWith(_ => messenger.Publish(new CloseCircleIndicatorMessage(this)), TaskContinuationOptions.ExecuteSynchronously);
            if (!NSThread.IsMain)
            {
                closed.Wait();
            }
        }
    }
}
