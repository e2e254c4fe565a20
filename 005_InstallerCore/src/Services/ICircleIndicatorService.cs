/*
 * Shows a circle indicator for a given view model; closing it needs only a messenger, not the view
 * model.
 */
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace Installer.Core.Services
{
    public interface ICircleIndicatorService
    {
        void ShowCircleIndicator(MvxViewModel vm);

        void CloseCircleIndicator(IMvxMessenger messenger);
    }
}
