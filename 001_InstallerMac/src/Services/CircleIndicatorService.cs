using Installer.Core.Extensions;
using Installer.Core.Messages;
using Installer.Core.Services;
using Installer.Core.ViewModels;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using AppKit;

namespace Installer.Mac.Services
{
    public class CircleIndicatorService: ICircleIndicatorService
    {
        readonly IMainThreadService mainThreadService = Mvx.IoCProvider.Resolve<IMainThreadService>();

        public void ShowCircleIndicator(MvxViewModel vm)
        {
            // Blocks the caller until navigation to the indicator has started on the main thread;
            // the async lambda does not wait for the view to finish appearing.
            mainThreadService.InvokeOnMainThreadSynchronously(async () =>
            {
                await vm.ShowViewModel(typeof(CircleIndicatorViewModel));
            });
        }

        public void CloseCircleIndicator(IMvxMessenger messenger)
        {
            // Closing goes through the messenger so whoever owns the indicator closes it.
            messenger.Publish(new CloseCircleIndicatorMessage(this));
        }
    }
}
