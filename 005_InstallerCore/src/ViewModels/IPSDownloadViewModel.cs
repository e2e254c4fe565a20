/*
 * Offers the app download when the device supports it and the app is not installed. Next records
 * the time on screen, invokes the supplied OpenAppStore action and moves to CompletedViewModel.
 * Cancel records the time and exits.
 */
using System;
using System.Reflection.Metadata;
using Installer.Common.Log;
using Installer.Core.Extensions;
using Installer.Core.Services;
using MvvmCross.ViewModels;

namespace Installer.Core.ViewModels
{
    public class IPSDownloadViewModel : BaseMvxViewModel
    {
        InstallerMvxCommand nextCommand;
        InstallerMvxCommand cancelCommand;
        public readonly string IpsDownloadUrl = "https://apps.apple.com/us/app/rendatix-iprint-scan/id1193539993";
        /// <summary>
        /// When this is left null, Next skips the store step and still moves to CompletedViewModel.
        /// </summary>
        public Action OpenAppStore { get; set; }

        public InstallerMvxCommand NextCommand
        {
            get => nextCommand ?? (nextCommand = new InstallerMvxCommand(async () =>
            {
                LogTimeOnScreen(ScreenResult.Next);
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.App, "TraceCommand", 1);
                OpenAppStore?.Invoke();
                await this.ShowViewModel(typeof(CompletedViewModel), null);
            }));
        }

        public InstallerMvxCommand CancelCommand
        {
            get => cancelCommand ?? (cancelCommand = new InstallerMvxCommand(async () =>
            {
                LogTimeOnScreen(ScreenResult.Cancel);
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.App, "TraceCommand", 1);
                Environment.Exit(0);
            }));
        }
    }
}
