/*
 * First consent screen: it holds the user's agreement flag for binding and exits the process on
 * cancel. On next it moves to PPViewModel, which leads on to ICCViewModel or
 * SelectDeviceViewModel.
 */
using System;
using Installer.Common.Log;
using Installer.Core.Extensions;
using MvvmCross.ViewModels;

namespace Installer.Core.ViewModels
{
    public class EULAViewModel : MvxViewModel
    {
        public EULAViewModel()
        {

        }

        bool isUserAgreed;
        public bool IsUserAgreed
        {
            get => isUserAgreed;
            set
            {
                // Raises the change notification only when the value actually changes, so setting
                // the same value again sends no event.
                if (isUserAgreed != value)
                {
                    isUserAgreed = value;
                    RaisePropertyChanged(() => IsUserAgreed);
                }
            }
        }

        InstallerMvxCommand _cancelCommand;

        public InstallerMvxCommand CancelCommand
        {
            get => _cancelCommand ?? (_cancelCommand = new InstallerMvxCommand(async () =>
            {
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.App, "TraceCommand", 1);
                // Exit code 0 follows the awaited log write, so the trace entry is written before
                // shutdown.
                Environment.Exit(0);
            }));
        }

        InstallerMvxCommand nextCommand;
        public InstallerMvxCommand NextCommand
        {
            get => nextCommand ?? (nextCommand = new InstallerMvxCommand(async () =>
            {
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.App, "TraceCommand", 1);
                await this.ShowViewModel(typeof(PPViewModel), null);
            }));
        }


    }
}
