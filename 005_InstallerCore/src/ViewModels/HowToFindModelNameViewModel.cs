/*
 * Dialog screen whose only command writes a trace entry and then closes this view model through
 * the injected navigation service.
 */
using System;
using Installer.Common.Log;
using MvvmCross.ViewModels;
using MvvmCross.Navigation;
using Installer.Core.Extensions;

namespace Installer.Core.ViewModels
{
    public class HowToFindModelNameViewModel : MvxViewModel
    {
        readonly IMvxNavigationService navigationService;
        public HowToFindModelNameViewModel(IMvxNavigationService navigationService)
        {
            this.navigationService = navigationService;
        }

        /// <summary>
        /// Created on first access and reused afterwards, like the other lazily built commands.
        /// </summary>
        InstallerMvxCommand _okCommand;
        public InstallerMvxCommand OkCommand
        {
            get => _okCommand ?? (_okCommand = new InstallerMvxCommand(async () =>
            {
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.App, "TraceCommand", 1);
                await navigationService.Close(this);
            }));
        }
    }
}
