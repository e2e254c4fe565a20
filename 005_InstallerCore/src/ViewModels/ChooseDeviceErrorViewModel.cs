/*
 * Error sheet shown when choosing a device fails. IsUsbOnly, taken from the navigation bundle,
 * selects between a USB message and a network message. It also decides, together with the macOS
 * major version, whether a link to the local network privacy settings is offered. The close
 * command dismisses the sheet through the injected navigation service, and GetFAQLink builds a
 * support address from the current locale.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Installer.Common.Log;
using Installer.Core.Services;
using Installer.Resources.Strings;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace Installer.Core.ViewModels
{
    public class ChooseDeviceErrorViewModel : MvxViewModel
    {
        private readonly IMvxNavigationService navigationService;
        private ILocaleService localeService = MvvmCross.Mvx.IoCProvider.Resolve<ILocaleService>();

        public void OpenLocalNetworkSetting()
        {
            // Launches the system "open" command on the Security preference pane so the user can
            // grant local network permission.
            Process.Start("open", "/System/Library/PreferencePanes/Security.prefPane");
        }

        private bool isUsbOnly = true;
        public bool IsUsbOnly
        {
            get => isUsbOnly;
            // IsLocalNetworkHidden and MessageContent are computed from the field, so change
            // notifications for both are raised here too. For example, setting false on an OS with
            // major version 15 shows the network message and reveals the link.
            set { isUsbOnly = value; RaisePropertyChanged(() => IsUsbOnly); RaisePropertyChanged(() => IsLocalNetworkHidden); RaisePropertyChanged(() => MessageContent); }
        }

        //  if Network Problem is found and OS is less than 15, hide LocalNetworkPermission Link
        public bool IsLocalNetworkHidden => isUsbOnly || Environment.OSVersion.Version.Major < 15;

        /// <summary>
        /// True selects the USB text and false selects the network text. The default of true means
        /// the USB message appears unless the bundle says otherwise.
        /// </summary>
        public string MessageContent => isUsbOnly ? Resources.Strings.Resources.CHOOES_DEVICE_VIEW_ERROR_USB : Resources.Strings.Resources.CHOOES_DEVICE_VIEW_ERROR_NETWORK;

        private InstallerMvxCommand _closeCommand;
        public InstallerMvxCommand CloseCommand
        {
            get => _closeCommand ?? (_closeCommand = new InstallerMvxCommand(async () =>
            {
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Start, "TraceCommand", 1);

                // The trace is written before the sheet is closed.
                await CloseSheetAsync();
            }));
        }

        InstallerMvxCommand _openNetworkServiceCommand;
        public InstallerMvxCommand OpenNetworkServiceCommand
        {
            get => _openNetworkServiceCommand ?? (_openNetworkServiceCommand = new InstallerMvxCommand(async () =>
            {
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Start, "TraceCommand", 1);

                OpenLocalNetworkSetting();
            }));
        }

        public ChooseDeviceErrorViewModel(IMvxNavigationService navigationService)
        {
            this.navigationService = navigationService;
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            base.InitFromBundle(parameters);

            try
            {
                // Parsed with Convert.ToBoolean, so only "True" or "False" in any case is
                // accepted. Both a missing key and a value such as "0", which throws and is
                // caught, fall back to true, the USB-only case.
                if (parameters.Data.TryGetValue("IsUsbOnly", out var status))
                    IsUsbOnly = Convert.ToBoolean(status);
                else
                    IsUsbOnly = true;
            }
            catch
            {
                IsUsbOnly = true;
            }
        }

        private async Task CloseSheetAsync()
        {
            await navigationService.Close(this);
        }

        public string GetFAQLink()
        {
            // The language and country codes are lowercased and placed as the last two path
            // segments. For example, codes "EN" and "US" produce a link ending in "/en/us/".
            return $"https://support.vendor.example/g/d/c2f2/w/{localeService.GetLanguageCode().ToLower()}/{localeService.GetCountryCode().ToLower()}/";
        }
    }
}
