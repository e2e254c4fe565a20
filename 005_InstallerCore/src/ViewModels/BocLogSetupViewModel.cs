/*
 * Screen where the user turns BOC logging on the selected device on or off and then moves on. The
 * initial state comes from the navigation bundle in InitFromBundle. CustomizeCommand asks for
 * confirmation, then SwitchSettingAsync sends the opposite state to the device on a background
 * thread while a progress indicator is shown, and reports failures with alerts. BocStatus and
 * CurrentSetting are kept in step, so the displayed text follows the toggle. NextCommand picks the
 * next screen from the device information, and CancelCommand ends the process.
 */
using MvvmCross.ViewModels;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.IoC;
using Installer.Core.Extensions;
using Installer.Core.Services;
using Installer.Resources.Strings;
using System;
using Installer.Common.Log;
using System.Threading.Tasks;
using System.IO;

namespace Installer.Core.ViewModels
{
    /// ============================================================
    /// <summary>BOC Log setting View Model</summary>
    /// <remarks>Provides functionality of BOC setting</remarks>
    /// ============================================================
    public class BocLogSetupViewModel : BaseMvxViewModel
    {
        /// <summary>
        /// Services are resolved from the IoC container when the instance is created, so they must
        /// be registered before this view model is constructed.
        /// </summary>
        private IDeviceCommunicationService deviceCommunicationService = Mvx.IoCProvider.Resolve<IDeviceCommunicationService>();
        private IAlertService alertService = Mvx.IoCProvider.Resolve<IAlertService>();
        private IMainThreadService mainThreadService = Mvx.IoCProvider.Resolve<IMainThreadService>();
        private ICircleIndicatorService circleIndicatorService = Mvx.IoCProvider.Resolve<ICircleIndicatorService>();

        private IMvxMessenger messenger;

        /// <summary>
        /// Starts with the "not agreed" text, which matches the initial false value of bocStatus.
        /// </summary>
        private string currentSetting = Resources.Strings.Resources.BOC_SETUP_NOT_AGREE;
        public string CurrentSetting
        {
            get => currentSetting;
            set { currentSetting = value; RaisePropertyChanged(() => CurrentSetting); }
        }

        private bool bocStatus = false;

        /// <summary>
        /// The setter raises no change notification of its own. The UI learns of the change through
        /// CurrentSetting, which the setter assigns on every write, true or false.
        /// </summary>
        public bool BocStatus
        {
            get => bocStatus;
            set
            {
                bocStatus = value;
                if (bocStatus)
                    CurrentSetting = Resources.Strings.Resources.BOC_SETUP_AGREED;
                else
                    CurrentSetting = Resources.Strings.Resources.BOC_SETUP_NOT_AGREE;
            }
        }

        private InstallerMvxCommand nextCommand;
        public InstallerMvxCommand NextCommand
        {
            get => nextCommand ?? (nextCommand = new InstallerMvxCommand(async () =>
            {
                LogTimeOnScreen(ScreenResult.Next);
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Start, "TraceCommand", 1);


                // When the device information reports IPS support and the expected application
                // bundle is not present under Applications, the download screen comes next.
                // Otherwise the flow goes straight to the completed screen.
                if (ApplicationService.Instance.CurrentDeviceInformation.IsSupportIPS == true && !Directory.Exists("/Applications/Contoso iPrint&Scan.app"))
                {
                    await this.ShowViewModel(typeof(IPSDownloadViewModel), null);
                }
                else
                {
                    await this.ShowViewModel(typeof(CompletedViewModel), null);
                }

            }));
        }

        // BOC Log設定に同意します (する/しない) をクリック
        private InstallerMvxCommand customizeCommand;
        public InstallerMvxCommand CustomizeCommand
        {
            get => customizeCommand ?? (customizeCommand = new InstallerMvxCommand(async () =>
            {
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Start, "TraceCommand", 1);

                // The first button's label reflects the current state: when logging is enabled it
                // offers the disable option, otherwise the enable option. The cancel button has no
                // action, so choosing it leaves everything unchanged.
                alertService.ShowAlert(Resources.Strings.Resources.BOC_SETUP_TITLE, Resources.Strings.Resources.BOC_LOG_ENABLE_MESSAGE, new AlertButton[]
                {
                    new  AlertButton(BocStatus ? Resources.Strings.Resources.BOC_LOG_DISABLE_OPTION : Resources.Strings.Resources.BOC_LOG_ENABLE_OPTION) { Action =
                    async () =>
                    {   
                        // Requests the opposite of the current state. On a connection error or an
                        // exception SwitchSettingAsync returns false first, so BocStatus stays as
                        // it was.
                        var (isSuccess, result) = await SwitchSettingAsync(!BocStatus);
                        if(isSuccess)
                        {
                            // The toggle depends only on the first tuple element. The device's own
                            // result in the second element is not checked here. Assigning
                            // BocStatus already sets CurrentSetting through its setter, and the
                            // block below chooses the same text again on the main thread.
                            BocStatus = !BocStatus;
                             mainThreadService.InvokeOnMainThreadSynchronously(() =>
                             {                           
                                  if (!BocStatus)
                                  {
                                      CurrentSetting = Resources.Strings.Resources.BOC_SETUP_NOT_AGREE;
                                  }
                                  else
                                  {
                                      CurrentSetting = Resources.Strings.Resources.BOC_SETUP_AGREED;
                                  }
                                
                            });                        
                        }                        
                    }},
                    new AlertButton(Resources.Strings.Resources.BTN_CANCEL)
                });
            }));
        }

        private InstallerMvxCommand goToPPWebPageCommand;
        public InstallerMvxCommand GoToPPWebPageCommand
        {
            get => goToPPWebPageCommand ?? (goToPPWebPageCommand = new InstallerMvxCommand(async () =>
            {
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Start, "TraceCommand", 1);


                string url = "https://privacy.vendor.example/be/device-research/privacy/html/index.html";

                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Info, $"Open PP web page. Url:" + url, 4);

                var (isSuccess, errMmsg) = OpenUrlService.OpenUrl(url);

                // The browser outcome is logged in either case, and the error code and message are
                // recorded only when opening failed.
                logService.LogOpenBocPPPageResult(isSuccess ? EventResult.Success : EventResult.Failed);
                if (!isSuccess)
                {
                    logService.LogErrorInfo(Installer.Common.Log.ErrorCode.BROWSER, errMmsg, "-");
                }
            }));
        }

        // Cancelボタンをクリック
        private InstallerMvxCommand cancelCommand;
        public InstallerMvxCommand CancelCommand
        {
            get => cancelCommand ?? (cancelCommand = new InstallerMvxCommand(async () =>
            {
                LogTimeOnScreen(ScreenResult.Cancel);
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Start, "TraceCommand", 1);

                // Terminates the whole process with exit code 0 once the screen result and trace
                // are logged. No navigation happens.
                System.Environment.Exit(0);
            }));
        }

        public BocLogSetupViewModel(IMvxMessenger messenger)
        {
             this.messenger = messenger;
        }

        /// <summary>
        /// Returns (reached device, device result). For example, a connection error gives (false,
        /// false), a reachable device that answers false gives (true, false), and any exception
        /// gives (false, false) after the indicator is closed and the exception is logged.
        /// </summary>
        public async Task<(bool, bool)> SwitchSettingAsync(bool value)
        {
            try
            {
                bool isConnectionError = false;
                bool result = false;

                // The indicator is shown before the device call and closed after it; if the call
                // throws, the catch block closes it.
                circleIndicatorService.ShowCircleIndicator(this); 

                // Runs the blocking device call off the calling thread. The captured locals are
                // written inside the lambda and read only after the await finishes.
                await Task.Run(() =>
                {
                    var bocLogResponse = deviceCommunicationService.SetBocLogStatus(ApplicationService.Instance.SelectedDevice.IpAddress, value);
                    isConnectionError = bocLogResponse.Item1;
                    result = bocLogResponse.Item2;
                    // The log marks failure only for a connection error. A reachable device that
                    // returns false is still logged as success.
                    logService.LogSetBocResult(ApplicationService.Instance.SelectedDevice.SerialNumber, isConnectionError ? EventResult.Failed : EventResult.Success);
                });


                // Closed before any alert is raised, on the normal path. The catch block covers
                // the path where an exception is thrown.
                circleIndicatorService.CloseCircleIndicator(messenger);

                if (isConnectionError)
                {
                    InvokeOnMainThread(() =>
                    {
                        alertService.ShowAlert(Resources.Strings.Resources.DEVICE_INIT_SETUP_NOTCONNECTED, Resources.Strings.Resources.DEVICE_INIT_SETUP_NOTCONNECTED_ERROR, new AlertButton[]
                                            {
                                    new AlertButton(Resources.Strings.Resources.BTN_OK)
                                            });
                    }, true);
                    return (false, false);
                }
                else
                {
                    return (true, result);
                }
            }
            catch (Exception ex)
            {
                circleIndicatorService.CloseCircleIndicator(messenger);
                // Waits for the exception log write to finish before returning the failure tuple.
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Exception, $"{ex}", 8, null, LogOutput.oc(ex)).Wait();
                return (false, false);
            }
        }

        /// <summary>
        /// Reads "BOCStatus" from the bundle with Convert.ToBoolean, which accepts only "True" or
        /// "False" in any letter case. For example, "true" gives true, a missing key gives false,
        /// and "1" throws a FormatException that the catch turns into false.
        /// </summary>
        protected override void InitFromBundle(IMvxBundle parameters)
        {
            base.InitFromBundle(parameters);

            try
            {
                if (parameters.Data.TryGetValue("BOCStatus", out var status))
                    BocStatus = Convert.ToBoolean(status);
                else
                    BocStatus = false;
            }
            catch
            {
                BocStatus = false;
            }
        }
    }
}
