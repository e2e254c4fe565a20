/*
 * Screen shown after PPViewModel when the locale is Canada. On next it passes the user's agreement
 * to the platform library's SetPermission, stores it on ApplicationService, and moves to
 * SelectDeviceViewModel. Cancel exits the process.
 */
using System;
using MvvmCross.ViewModels;
using Installer.Core.Extensions;
using BfLogger;
using Installer.Core.Services;
using Installer.Common.Log;

namespace Installer.Core.ViewModels
{
    public class ICCViewModel : MvxViewModel
    {
        bool isUserAgreed;
        public bool IsUserAgreed 
        { 
            get => isUserAgreed;
            set
            {
                if(isUserAgreed != value)
                    { 
                    isUserAgreed = value;
                }
                // Unlike EULAViewModel, the notification is raised on every set, including when
                // the value is unchanged.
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
                // SetPermission receives the flag before the trace write, so the permission is
                // already set even if that write fails.
                BDI.Resolve<IBfPlatformLib>().SetPermission(IsUserAgreed);
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.App, "TraceCommand", 1);
                ApplicationService.Instance.IsUserAgreed = IsUserAgreed;
                await this.ShowViewModel(typeof(SelectDeviceViewModel), null);
            }));
        }
    }
}
