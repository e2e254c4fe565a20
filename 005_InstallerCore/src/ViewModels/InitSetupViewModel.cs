/*
 * Checks whether the selected device has finished its initial setup and, if so, routes to the next
 * screen. NextCommand logs the attempt count. CheckInitSetupIsCompletedAsync then shows the busy
 * indicator, queries the device on a worker thread, closes the indicator and alerts on failure.
 * BocStatus, read from the navigation bundle, decides together with the device's capabilities
 * which screen follows.
 */
using System;
using System.IO;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Installer.Common.Log;
using Installer.Core.Extensions;
using Installer.Core.Services;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace Installer.Core.ViewModels
{
    public class InitSetupViewModel : BaseMvxViewModel
    {
        IMvxMessenger messenger;
        IDeviceCommunicationService deviceCommunicationService = Mvx.IoCProvider.Resolve<IDeviceCommunicationService>();
        ICircleIndicatorService circleIndicatorService = Mvx.IoCProvider.Resolve<ICircleIndicatorService>();
        /// <summary>
        /// Counts presses of Next starting at 1; the post-increment passes the current count to the
        /// log, so the first press logs 1 and the second logs 2.
        /// </summary>
        int incompletedTimes = 1;
        public InitSetupViewModel(IMvxMessenger messenger)
        {
            this.messenger = messenger;
        }

        private bool _checkStatus;
        public bool CheckStatus
        {
            get => _checkStatus;
            set
            {
                _checkStatus = value;
                RaisePropertyChanged(() => CheckStatus);
            }
        }

        /// <summary>
        /// Returns true only when the device is reachable and reports setup complete. The
        /// connection error is checked first, so only the not-connected alert is shown even if
        /// isCompleted is also false.
        /// </summary>
        public async Task<bool> CheckInitSetupIsCompletedAsync()
        {
            var alertService = Mvx.IoCProvider.Resolve<IAlertService>();
            bool connectionError = false;
            bool isCompleted = false;
            circleIndicatorService.ShowCircleIndicator(this);
            // The device query blocks, so it runs on the thread pool while the indicator is
            // showing; the tuple is written back to the locals captured by the lambda.
            await Task.Run(() =>
            {
                (connectionError, isCompleted) = GetInitDeviceSetupStatus();
            });
            // Closed before either alert and also on success, so the indicator is dismissed on
            // every path where the query returns.
            circleIndicatorService.CloseCircleIndicator(messenger);
            if (connectionError)
            {
                alertService.ShowAlert(Resources.Strings.Resources.DEVICE_INIT_SETUP_NOTCONNECTED,
                                       Resources.Strings.Resources.DEVICE_INIT_SETUP_NOTCONNECTED_ERROR,
                                       new AlertButton(Resources.Strings.Resources.BTN_OK));
                return false;
            }
            if (!isCompleted)
            {
                alertService.ShowAlert(Resources.Strings.Resources.DEVICE_INIT_SETUP_FAILED,
                                       Resources.Strings.Resources.DEVICE_INIT_SETUP_FAILED_MESSAGE,
                                       new AlertButton(Resources.Strings.Resources.BTN_OK));
                return false;
            }
            return true;
        }

        /// <summary>
        /// USB devices are addressed by vendor id, product id and serial number; any other
        /// connection type is addressed by IP address only.
        /// </summary>
        public (bool connectionError, bool isCompleted) GetInitDeviceSetupStatus()
        {
            if (ApplicationService.Instance.SelectedDevice.ConnectionType == Common.Models.ConnectionType.USB)
            {
                return deviceCommunicationService.GetDeviceInitCompleted(ApplicationService.Instance.SelectedDevice.Vid,
                                                                         ApplicationService.Instance.SelectedDevice.Pid,
                                                                         ApplicationService.Instance.SelectedDevice.SerialNumber);
            }
            else
            {
                return deviceCommunicationService.GetDeviceInitCompleted(ApplicationService.Instance.SelectedDevice.IpAddress);
            }
        }

        InstallerMvxCommand nextCommand;
        public InstallerMvxCommand NextCommand
        {
            get => nextCommand ?? (nextCommand = new InstallerMvxCommand(async () =>
            {
                logService.LogDeviceInitResult(incompletedTimes++);
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.App, "TraceCommand", 1);
                // Stays on this screen when the check fails; the alert has already shown the
                // reason.
                if (! await CheckInitSetupIsCompletedAsync())
                {
                    return;
                }

                // Only one follow-up screen is chosen. BOC log setup comes first when it is
                // supported and not yet done. Next comes the app download page when it is
                // supported and the app folder is absent. Otherwise the completed screen follows,
                // and time on screen is logged only in that case.
                if(ApplicationService.Instance.CurrentDeviceInformation.IsSupportBOCLogSetup
                    && !BocStatus)
                {
                    await this.ShowViewModel(typeof(BocLogSetupViewModel), null);
                }
                else if (ApplicationService.Instance.CurrentDeviceInformation.IsSupportIPS
                         && !Directory.Exists("/Applications/Contoso iPrint&Scan.app"))
                {
                    await this.ShowViewModel(typeof(IPSDownloadViewModel), null);
                }
                else
                {
                    LogTimeOnScreen(ScreenResult.Next);
                    await this.ShowViewModel(typeof(CompletedViewModel), null);
                }
            }));
        }

        private bool bocStatus;
        public bool BocStatus
        {
            get => bocStatus;
            set => bocStatus = value;
        }

        /// <summary>
        /// Reads the BOCStatus string from the bundle. A missing key, a null Data, or a value
        /// Convert.ToBoolean rejects, such as "yes", all leave BocStatus false. "True" or "false"
        /// parse in any letter case.
        /// </summary>
        protected override void InitFromBundle(IMvxBundle parameters)
        {
            base.InitFromBundle(parameters);
            try
            {
                if (parameters.Data.TryGetValue("BOCStatus", out string status))
                {
                    BocStatus = Convert.ToBoolean(status);
                }
                else
                {
                    BocStatus = false;
                }
            }
            catch
            {
                BocStatus = false;
            }
        }

        InstallerMvxCommand cancelCommand;
        public InstallerMvxCommand CancelCommand
        {
            get => cancelCommand ?? (cancelCommand = new InstallerMvxCommand(async () =>
            {
                LogTimeOnScreen(ScreenResult.Cancel);
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.App, "TraceCommand", 1);
                Environment.Exit(0);
            }));
        }

        InstallerMvxCommand openQSGCommand;
        public InstallerMvxCommand OpenQSGCommand
        {
            get => openQSGCommand ?? (openQSGCommand = new InstallerMvxCommand(async () =>
            {
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.App, "TraceCommand", 1);
                var localeService = Mvx.IoCProvider.Resolve<ILocaleService>();
                // The path segments are the device MDL followed by the language and country codes,
                // both lowercased.
                var qsgUrl = $"https://support.vendor.example/g/d/c2m8/{ApplicationService.Instance.CurrentDeviceInformation.MDL}/{localeService.GetLanguageCode().ToLower()}/{localeService.GetCountryCode().ToLower()}";
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Info, $"Open QSG. Url:{qsgUrl}", 4).Wait();
                var isOpened = OpenUrlService.OpenUrl(qsgUrl);
                logService.LogOpenQSGResult(isOpened.Item1 ? EventResult.Sucess : EventResult.Fail);
                if (!isOpened.Item1)
                {
                    logService.LogErrorInfo(ErrorCode.FAILED_TO_OPEN_QSG, isOpened.Item2);
                }
            }));
        }
    }
}
