/*
 * Shows an about screen with a single OK command that navigates to the license view model. The
 * command is created the first time it is read and the same instance is returned after that.
 */
using System;
using Installer.Common.Log;
using Installer.Core.Extensions;
using Installer.Core.Services;
using Installer.Resources.Strings;
using MvvmCross.IoC;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace Installer.Core.ViewModels
{
    public class AboutViewModel : MvxViewModel
    {
        private InstallerMvxCommand okCommand;
        public InstallerMvxCommand OKCommand
        {
            get => okCommand ?? (okCommand = new InstallerMvxCommand(async () =>
            {
                await this.ShowViewModel(typeof(LicenseViewModel), null);
            }));
        }

        public AboutViewModel()
        {
        }
    }
}
