/*
 * Final screen of the install flow, reached from InitSetupViewModel or IPSDownloadViewModel.
 * Finish records the time on screen and ends the process. The registration command builds a
 * registration address from the device series, locale, product name and serial number, opens it,
 * and logs whether that succeeded. Opening the page does not navigate away from this screen.
 */
using System;
using Installer.Common.Log;
using Installer.Core.Extensions;
using Installer.Core.Services;
using MvvmCross;

namespace Installer.Core.ViewModels
{
    public class CompletedViewModel : BaseMvxViewModel
    {
        InstallerMvxCommand finishCommand;
        InstallerMvxCommand goToRendatixOnlineCommand;

        public InstallerMvxCommand FinishCommand
        {
            get => finishCommand ?? (finishCommand = new InstallerMvxCommand(async () =>
            {
                LogTimeOnScreen(ScreenResult.Close);
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.App, "TraceCommand", 1);
                // Environment.Exit ends the process with code 0, so it has to come after the
                // awaited log writes.
                Environment.Exit(0);
            }));
        }
        public InstallerMvxCommand GoToRendatixOnlineCommand
        {
            get => goToRendatixOnlineCommand ?? (goToRendatixOnlineCommand = new InstallerMvxCommand(async () =>
            {
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.App, "TraceCommand", 1);
                // Item1 of the tuple is the success flag and Item2 the error detail passed to the
                // error log below. The series comes from the current device information, while
                // product name and serial come from the selected device.
                var result = OpenUrlService.OpenUrl(GetOnlineLink(ApplicationService.Instance.CurrentDeviceInformation.Series));
                logService.LogOpenOnlineRegistrationResult(result.Item1 ? EventResult.Sucess : EventResult.Fail);
                if (!result.Item1)
                {
                    logService.LogErrorInfo(ErrorCode.FAILED_TO_OPEN_ONLINE_REGISTRATION, result.Item2);
                }
            }));
        }


        /// <summary>
        /// Returns an empty string when the series is null or empty, and that empty value is then
        /// handed to OpenUrl. The listed series get the first address form, which carries language,
        /// product and serial; every other series gets the second form, which also adds the country
        /// code.
        /// </summary>
        string GetOnlineLink(string series)
        {
            if (string.IsNullOrEmpty(series))
            {
                return string.Empty;
            }

            var localeService = Mvx.IoCProvider.Resolve<ILocaleService>();
            var languageCode = localeService.GetLanguageCode();
            var countryCode = localeService.GetCountryCode();
            var Prod = GetProductName(ApplicationService.Instance.SelectedDevice.ModelName);
            var Sn = ApplicationService.Instance.SelectedDevice.SerialNumber;
            switch (series)
            {
                case "DL":
                case "EC":
                case "BC4":
                case "ELL":
                case "ECL":
                case "BHBM17":
                case "BH17_X":
                case "BH17_HT":
                case "BHmini17_Low":
                case "BHmini17_HT_Low":
                case "BHmini17_Step":
                case "BHmini17_HT_Step":
                    return $"http://www.vendor.example/product/easyregist/index.cgi?lang={languageCode}&prod={Prod}&sn={Sn}";
                default:
                    return $"https://support.vendor.example/g/s/appinfo/easyregist/redirect.html?c={countryCode}&lang={languageCode}&prod={Prod}&sn={Sn}";
            }

        }

        /// <summary>
        /// Strips a leading "Contoso " and turns spaces into underscores, e.g. "Contoso PX 1000"
        /// becomes "PX_1000".
        /// </summary>
        private string GetProductName(string modelName)
        {
            if (modelName.StartsWith("Contoso "))
            {
                modelName = modelName.Replace("Contoso ", string.Empty);
            }
            return modelName.Replace(" ", "_");
        }
    }
}
