/*
 * Second consent screen, reached from EULAViewModel. On next, a Canadian locale leads to
 * ICCViewModel, where the permission follows the user's choice. Any other locale sets the platform
 * permission to true directly and goes to SelectDeviceViewModel. Cancel writes a trace entry and
 * exits.
 */
using System;
using BfLogger;
using Installer.Common.Log;
using Installer.Core.Extensions;
using Installer.Core.Services;
using MvvmCross;
using MvvmCross.ViewModels;

namespace Installer.Core.ViewModels
{
    public class PPViewModel : MvxViewModel
    {
        public PPViewModel()
        {

        }

        bool isUserAgreed;
        public bool IsUserAgreed
        {
            get => isUserAgreed;
            set
            {
                if (isUserAgreed != value)
                {
                    isUserAgreed = value;
                }
                // Raised on every set, even when the value is unchanged.
                RaisePropertyChanged(() => IsUserAgreed);
            }
        }

        InstallerMvxCommand cancelCommand;
        public InstallerMvxCommand CancelCommand
        {
            get => cancelCommand ?? (cancelCommand = new InstallerMvxCommand(async () =>
            {
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.App, "TraceCommand", 1);
                Environment.Exit(0);
            }));
        }

        InstallerMvxCommand nextCommand;
        public InstallerMvxCommand NextCommand
        {
            get => nextCommand ?? (nextCommand = new InstallerMvxCommand(async () =>
            {
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.App, "TraceCommand", 1);
                // The locale check decides where SetPermission is called: here with true for every
                // non-Canadian locale, or in ICCViewModel with the user's choice.
                if(Mvx.IoCProvider.Resolve<ILocaleService>().IsCanada())
                {
                    await this.ShowViewModel(typeof(ICCViewModel), null);
                }
                else
                {
                    BDI.Resolve<IBfPlatformLib>().SetPermission(true);
                    await this.ShowViewModel(typeof(SelectDeviceViewModel), null);
                }
            }));
        }
    }
}
