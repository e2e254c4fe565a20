/*
 * Runs the installer's device-choice screen: it discovers USB and network devices, keeps only
 * those matching the target model IDs passed in on navigation, and lets the user pick one to
 * continue. StartDiscover reads USB devices at once and streams network results into
 * UpdateDeviceList, which adds supported, non-duplicate entries to FoundDeviceList on the main
 * thread. A background loop then stops the indicator, shows the no-device screen, or launches the
 * wireless setup wizard. Picking a device fills ApplicationService's current device information.
 * NextCommand then queries the device, sends agreement records, may run the driver package and
 * picks the next screen. The targetDeviceIDs list filled in InitFromBundle is read by selection,
 * filtering and the wizard; while it is empty, every found device is rejected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Installer.Common.Log;
using Installer.Common.Models;
using Installer.Core.DiscoveryHelper;
using Installer.Core.Extensions;
using Installer.Core.Models;
using Installer.Core.Services;
using Installer.Resources.Strings;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace Installer.Core.ViewModels
{
    public class ChooseDeviceViewModel : BaseMvxViewModel
    {
        /// <summary>
        /// Environment variable names set on this process in RunInstallerAsync. A value of "1"
        /// marks the component as unsupported, and an empty string clears the mark.
        /// </summary>
        public const string NOT_SUPPORT_HTTPOVERUSB_VARIABLE = "NotSupportHttpOverUSB";
        public const string NOT_SUPPORT_PUSHSCAN_TOOL_VARIABLE = "NotSupportPushScanTool";
        /// <summary>
        /// Starts true and is recomputed in InitFromBundle. It is passed to the no-device error
        /// screen as its bundle value.
        /// </summary>
        private bool isUsbOnly = true;
        private IMainThreadService mainThreadService = Mvx.IoCProvider.Resolve<IMainThreadService>();
        private ICircleIndicatorService circleIndicatorService = Mvx.IoCProvider.Resolve<ICircleIndicatorService>();
        /// <summary>
        /// A new source is made on every StartDiscover. StopDiscover cancels only the current one,
        /// which ends network discovery started with its token.
        /// </summary>
        private CancellationTokenSource discoverCancelToken;
        /// <summary>
        /// Restarted at each discovery start and stopped at the first device. Its rounded seconds
        /// feed firstDeviceDiscoverdSpetSeconds for search logging.
        /// </summary>
        private Stopwatch watch = new Stopwatch();
        private IMvxMessenger messenger;
        /// <summary>
        /// Set by BackCommand so a discovery loop still running after leaving the screen skips both
        /// the error screen and the wizard.
        /// </summary>
        private bool hadBeenGoBack;
        private StartupType startupType;
        /// <summary>
        /// Whole seconds from discovery start to the first device, e.g. 2.6 s rounds to 3. It keeps
        /// its old value when nothing is found.
        /// </summary>
        private int firstDeviceDiscoverdSpetSeconds;
        private bool canNext;
        private bool canRefresh;
        private bool notSupportSetupWIFI;
        private bool searchingOnBackground;
        private ModelInfoObject selectedDevice;
        private InstallerMvxCommand _nextCommand;
        private InstallerMvxCommand _backCommand;
        private InstallerMvxCommand _cancelCommand;
        private InstallerMvxCommand _refreshCommand;
        private InstallerMvxCommand _wifiSetupCommand;
        /// <summary>
        /// IDs are kept as strings and compared with DeviceInfoList entries via ID.ToString().
        /// </summary>
        private List<string> targetDeviceIDs = new List<string>();
        private ObservableCollection<ModelInfoObject> foundDeviceList = new ObservableCollection<ModelInfoObject>();
        public bool CanNext
        {
            get
            {
                return canNext;
            }

            set
            {
                canNext = value;
                RaisePropertyChanged(() => CanNext);
            }
        }

        public bool CanRefresh
        {
            get
            {
                return canRefresh;
            }

            set
            {
                canRefresh = value;
                RaisePropertyChanged(() => CanRefresh);
            }
        }

        public bool NotSupportSetupWIFI
        {
            get
            {
                return notSupportSetupWIFI;
            }

            set
            {
                notSupportSetupWIFI = value;
                RaisePropertyChanged(() => NotSupportSetupWIFI);
            }
        }

        public bool SearchingOnBackground
        {
            get
            {
                return searchingOnBackground;
            }

            set
            {
                searchingOnBackground = value;
                RaisePropertyChanged(() => SearchingOnBackground);
            }
        }

        public ObservableCollection<ModelInfoObject> FoundDeviceList
        {
            get
            {
                return foundDeviceList;
            }

            set
            {
                foundDeviceList = value;
                RaisePropertyChanged(() => FoundDeviceList);
            }
        }

        public ModelInfoObject SelectedDevice
        {
            get
            {
                return selectedDevice;
            }

            set
            {
                // Mirrors the choice into ApplicationService, then resolves its device
                // information. Among target-ID entries whose model name is a prefix of the
                // selected name, the longest prefix wins. For example, the selected name "AB 10W"
                // with entries "AB 10" and "AB 10W" resolves to "AB 10W". If no entry matches, the
                // current information becomes null.
                selectedDevice = value;
                ApplicationService.Instance.SelectedDevice = value;
                if (value is not null)
                {
                    var deviceInfo = ApplicationService.Instance.DeviceInfoList
                        .Where(x => selectedDevice.ModelName.StartsWith(x.ModelName) && targetDeviceIDs.Contains(x.ID.ToString()))
                        .OrderByDescending(x => x.ModelName.Length)
                        .FirstOrDefault();
                    ApplicationService.Instance.CurrentDeviceInformation = deviceInfo;
                }
                else
                {
                    ApplicationService.Instance.CurrentDeviceInformation = null;
                }

                // Next is enabled only while a device is selected; StartDiscover also clears
                // CanNext on its own.
                CanNext = selectedDevice != null;
            }
        }

        /// <summary>
        /// Defaults to a no-op so RunInstallerAsync can call it without a null check. The view
        /// hides its window with true and restores it with false while external apps run.
        /// </summary>
        public Action<bool> SetWindowsStatus { get; set; } = isHidden => { };

        /// <summary>
        /// Set by the view and invoked with a null check, so it may stay unset.
        /// </summary>
        public Action StartIndicatorAction { get; set; }

        public Action StopIndicatorAction { get; set; }

        public InstallerMvxCommand NextCommand
        {
            get
            {
                // Created once and reused. It logs the choice, shows the indicator, queries the
                // device and uses the reply to set flags, write logs and navigate.
                _nextCommand = _nextCommand ?? new InstallerMvxCommand(async () =>
                {
                    await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Trace, "TraceCommand");
                    LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, $"Device selected. DeviceName:{SelectedDevice.ModelName}, S/N:{SelectedDevice.SerialNumber}, ConnectionType:{SelectedDevice.ConnectionType}, Ip:{SelectedDevice.IpAddress}").Wait();
                    circleIndicatorService.ShowCircleIndicator(this);
                    // The device query runs on the thread pool so the UI stays responsive while
                    // the circle indicator shows.
                    var result = await Task.Run(() => { return Mvx.IoCProvider.Resolve<IDeviceCommunicationService>().GetDeviceInfo(SelectedDevice); });
                    // A result reporting IsInitialized is logged as "connection error" with
                    // placeholder fields. The not-connected alert is shown and the command ends,
                    // leaving the user on this screen.
                    if (result.IsInitialized)
                    {
                        circleIndicatorService.CloseCircleIndicator(messenger);
                        logService.LogDeviceSearchResult(startupType, firstDeviceDiscoverdSpetSeconds, SelectedDevice.ModelName, FoundDeviceList.Count.ToString(), "connection error", "-", "-", "-", "unknown", "-", "unknown", "-", "unknown", "unknown");
                        Mvx.IoCProvider.Resolve<IAlertService>().ShowAlert(Resources.Strings.Resources.DEVICE_INIT_SETUP_NOTCONNECTED, Resources.Strings.Resources.DEVICE_INIT_SETUP_NOTCONNECTED_ERROR, new AlertButton(Resources.Strings.Resources.BTN_OK));
                        return;
                    }

                    // Agreement records are sent only after the device has answered, since they
                    // are keyed by its serial number.
                    SendLicenseAgreementInfo();

                    circleIndicatorService.CloseCircleIndicator(messenger);
                    LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, $"Device Info. isSupportBocLog:{result.IsSupportBocLog}, bocStatus:{result.BocStatusFlag}, initDeviceCompleted:{result.IsInitComopleted}, isSupportIPS:{result.IsSupportIps}.").Wait();
                    ApplicationService.Instance.CurrentDeviceInformation.IsSupportBOCLogSetup = result.IsSupportBocLog;
                    // Init setup is offered only for models outside the init blacklist whose
                    // device returned a non-null IsInitComopleted.
                    ApplicationService.Instance.CurrentDeviceInformation.IsSupportInitSetup = !ApplicationService.Instance.CurrentDeviceInformation.IsInInitDeviceBlackList && result.IsInitComopleted != null;
                    ApplicationService.Instance.CurrentDeviceInformation.IsSupportIPS = IsSupportIPS(ApplicationService.Instance.CurrentDeviceInformation.ModelName, result.IsSupportIps);
                    // The last field records whether the companion app bundle already exists under
                    // /Applications, which GetNextPageAsync checks again.
                    logService.LogDeviceSearchResult(startupType, firstDeviceDiscoverdSpetSeconds, SelectedDevice.ModelName, FoundDeviceList.Count.ToString(), string.Empty, SelectedDevice.SerialNumber, SelectedDevice.ConnectionType.ToString(), result.Firmware, result.IsSupportBocLog ? "true" : "false", result.BocStatusFlag ? "on" : "off", result.IsInitComopleted is not null ? "true" : "false", result.IsInitComopleted == 1 ? "on" : "off", ApplicationService.Instance.CurrentDeviceInformation.IsSupportIPS ? "true" : "false", Directory.Exists("/Applications/Contoso iPrint&Scan.app") ? "true" : "false");
                    LogTimeOnScreen(ScreenResult.Next);
                    // Only IsInitComopleted == 1 counts as completed, so null or any other value
                    // passes false. GetNextPageAsync may run the driver installer before
                    // returning.
                    var nextPage = await GetNextPageAsync(result.IsInitComopleted == 1, result.BocStatusFlag);
                    await this.ShowViewModel(nextPage.Item1, nextPage.Item2);
                });
                return _nextCommand;
            }
        }

        public InstallerMvxCommand BackCommand
        {
            get
            {
                // Logs screen time and the search with placeholders, then cancels discovery.
                // hadBeenGoBack is set before navigating so pending discovery callbacks skip the
                // error and wizard paths.
                _backCommand = _backCommand ?? new InstallerMvxCommand(async () =>
                {
                    LogTimeOnScreen(ScreenResult.Back);
                    LogSearchResult();
                    await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Trace, "TraceCommand");
                    StopDiscover();
                    hadBeenGoBack = true;
                    await this.ShowViewModel(typeof(SelectDeviceViewModel), null);
                });
                return _backCommand;
            }
        }

        public InstallerMvxCommand CancelCommand
        {
            get
            {
                // Logs, then ends the process with exit code 0; nothing after Environment.Exit
                // runs.
                _cancelCommand = _cancelCommand ?? new InstallerMvxCommand(async () =>
                {
                    LogTimeOnScreen(ScreenResult.Cancel);
                    LogSearchResult();
                    await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Trace, "TraceCommand");
                    Environment.Exit(0);
                });
                return _cancelCommand;
            }
        }

        public InstallerMvxCommand RefreshCommand
        {
            get
            {
                // Records Refresh as the startup type for later search logs. StopDiscover cancels
                // the old token before StartDiscover makes a new one, so old network callbacks
                // end.
                _refreshCommand = _refreshCommand ?? new InstallerMvxCommand(async () =>
                {
                    startupType = StartupType.Refresh;
                    await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Trace, "TraceCommand");
                    StopDiscover();
                    StartDiscover();
                });
                return _refreshCommand;
            }
        }

        public InstallerMvxCommand WifiSetupCommand
        {
            get
            {
                // RunWlanSetup blocks until the wizard exits, so it runs on the thread pool. The
                // false argument is logged as a Refresh start rather than an automatic one.
                _wifiSetupCommand = _wifiSetupCommand ?? new InstallerMvxCommand(async () =>
                {
                    await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Trace, "TraceCommand");
                    await Task.Run(() =>
                    {
                        this.RunWlanSetup(false);
                    });
                });
                return _wifiSetupCommand;
            }
        }

        public ChooseDeviceViewModel(IMvxMessenger messenger)
        {
            // The messenger is only used to close the circle indicator.
            this.messenger = messenger;
        }

        public void LogSearchResult()
        {
            // Used on Back and Cancel, where no device was queried, so most fields are
            // placeholders. SelectedDevice may be null here, which gives a null model name.
            logService.LogDeviceSearchResult(startupType, firstDeviceDiscoverdSpetSeconds, SelectedDevice?.ModelName, FoundDeviceList.Count.ToString(), "-", "-", "-", "-", "unknown", "-", "unknown", "-", "unknown", "unknown");
        }

        /// <summary>
        /// EULA and PP records are sent as OK only when the user agreed. For the Canadian locale an
        /// ICC record is always sent, marked OK or NG by the same agreement flag. The "Qas" server
        /// setting selects isUsingQas for every send.
        /// </summary>
        public void SendLicenseAgreementInfo()
        {
            var manageService = new LicenseAgreementManageService();
            var isUsingQas = ApplicationService.Instance.ExternalSettings.LicenseManageServerConfig == "Qas";
            var isCanada = Mvx.IoCProvider.Resolve<ILocaleService>().IsCanada();
            if (ApplicationService.Instance.IsUserAgreed)
            {
                manageService.SendAsync(SelectedDevice.SerialNumber, string.Empty, AgreementType.EULA, LicenseAgreementManageService.LMSResult.OK, DateTime.UtcNow, SelectedDevice.ModelName, isUsingQas);
                manageService.SendAsync(SelectedDevice.SerialNumber, string.Empty, AgreementType.PP, LicenseAgreementManageService.LMSResult.OK, DateTime.UtcNow, SelectedDevice.ModelName, isUsingQas);
            }

            if (isCanada)
            {
                manageService.SendAsync(SelectedDevice.SerialNumber, string.Empty, AgreementType.ICC, ApplicationService.Instance.IsUserAgreed ? LicenseAgreementManageService.LMSResult.OK : LicenseAgreementManageService.LMSResult.NG, DateTime.UtcNow, SelectedDevice.ModelName, isUsingQas);
            }
        }

        /// <summary>
        /// Precedence runs blacklist, then device table, then the device's own report. A model in
        /// both lists returns false, and a model in neither returns isSupportIps.
        /// </summary>
        public bool IsSupportIPS(string modelName, bool isSupportIps)
        {
            var ipsSupportService = new IPSSupportService();
            if (ipsSupportService.IsInBlackList(modelName))
            {
                return false;
            }

            if (ipsSupportService.IsInDeviceTable(modelName))
            {
                return true;
            }
            return isSupportIps;
        }

        /// <summary>
        /// Runs the driver package first when the device supports HTTP over USB or push scan. The
        /// first matching screen is then returned, in the order init setup, BOC log setup, IPS
        /// download, completed. For example, init supported and not completed gives
        /// InitSetupViewModel even when BOC is off. The first two screens receive the BOC status as
        /// a string bundle.
        /// </summary>
        public async Task<(Type, object)> GetNextPageAsync(bool isInitCompleted, bool bocStatus)
        {
            if (ApplicationService.Instance.CurrentDeviceInformation.IsSupportHttpOverUSB ||
                ApplicationService.Instance.CurrentDeviceInformation.IsSupportPushScan)
            {
                circleIndicatorService.ShowCircleIndicator(this);
                await this.RunInstallerAsync();
                circleIndicatorService.CloseCircleIndicator(messenger);
            }

            if (ApplicationService.Instance.CurrentDeviceInformation.IsSupportInitSetup && !isInitCompleted)
            {
                return (typeof(InitSetupViewModel), new HighLightStringBundle<string>(bocStatus.ToString()));
            }
            else if (ApplicationService.Instance.CurrentDeviceInformation.IsSupportBOCLogSetup && !bocStatus)
            {
                return (typeof(BocLogSetupViewModel), new HighLightStringBundle<string>(bocStatus.ToString()));
            }
            else if (ApplicationService.Instance.CurrentDeviceInformation.IsSupportIPS && !Directory.Exists("/Applications/Contoso iPrint&Scan.app"))
            {
                return (typeof(IPSDownloadViewModel), null);
            }
            else
            {
                return (typeof(CompletedViewModel), null);
            }
        }

        public void StopDiscover()
        {
            // Wait blocks until the log write finishes, so this can be called from the main thread
            // or a background task in sequence.
            LogOutput.GetInstance().WriteAsync(LogOutput.Event.Debug, "Discover Cancelled.").Wait();
            StopIndicatorAction?.Invoke();
            // When no discovery has started yet, the null check skips cancelling. Refresh is
            // re-enabled and the background-search flag cleared in every case.
            discoverCancelToken?.Cancel();
            this.CanRefresh = true;
            this.SearchingOnBackground = false;
        }

        /// <summary>
        /// Phase one polls up to 100 times every 100 ms, about 10 s, for any sign of a device.
        /// Phase two polls up to 600 times, about 60 s, for a supported device in FoundDeviceList.
        /// firstDiscover allows the wizard to start automatically when nothing turns up.
        /// </summary>
        public void StartDiscover(bool firstDiscover = false)
        {
            watch.Restart();
            // UI state is set synchronously on the main thread, so Next and Refresh are disabled
            // before the list is cleared and discovery begins.
            mainThreadService.InvokeOnMainThreadSynchronously(async () =>
            {
                this.CanRefresh = false;
                this.CanNext = false;
                this.StartIndicatorAction?.Invoke();
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Trace, "Start Discover.");
            });

            discoverCancelToken = new CancellationTokenSource();
            mainThreadService.InvokeOnMainThreadSynchronously(() => this.FoundDeviceList.Clear());
            var service = Mvx.IoCProvider.Resolve<IDiscoverService>();
            var isDeviceFound = false;
            // USB devices are read once up front but only added to the list after the first poll
            // sees something.
            var usbDevices = service.DiscoverUSBDevices();
            // Each network callback sets the flag and passes the device to UpdateDeviceList, which
            // may still reject it. A true flag therefore does not mean the list has entries.
            service.DiscoverNetworkDevices(async dev =>
            {
                isDeviceFound = true;
                await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, $"Device Founded. Name:{dev.ModelName}, Ip:{dev.IpAddress}, S/N:{dev.SerialNumber}.");
                this.UpdateDeviceList(dev);
            }, discoverCancelToken.Token, ApplicationService.Instance.ExternalSettings.DiscoveryAddress);
            Task.Run(async () =>
            {
                var isNothingFound = true;
                for (var waitTimeCount = 0; waitTimeCount < 100; waitTimeCount++)
                {
                    await Task.Delay(100);
                    // Any source ends phase one, including unsupported network devices that
                    // UpdateDeviceList rejected.
                    isNothingFound = !isDeviceFound && !FoundDeviceList.Any() && !usbDevices.Any();
                    if (!isNothingFound)
                    {
                        // A USB hit stops the watch here, while a network-only hit is timed in
                        // phase two.
                        if (usbDevices.Any())
                        {
                            this.watch.Stop();
                            this.firstDeviceDiscoverdSpetSeconds = (int)Math.Round(this.watch.Elapsed.TotalSeconds);
                            usbDevices.ForEach(this.UpdateDeviceList);
                        }

                        break;
                    }
                }

                // After about 10 s with no sign of any device, discovery stops. Unless the user
                // went back, the wizard starts on the first discovery for wireless-capable
                // targets; otherwise the error screen opens.
                if (isNothingFound)
                {
                    mainThreadService.InvokeOnMainThreadSynchronously(async () =>
                    {
                        StopDiscover();
                        if (!hadBeenGoBack)
                        {
                            if (firstDiscover && !notSupportSetupWIFI)
                            {
                                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, "Run WlanSetup.").Wait();
                                // Started without awaiting so this main-thread callback returns.
                                // RunWlanSetup restarts discovery itself when the wizard succeeds.
                                Task.Run(() => this.RunWlanSetup(true));
                            }
                            else
                            {
                                await this.ShowNoDeviceFoundError();
                            }

                            LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, "No device founded.").Wait();
                        }
                    });
                    return;
                }

                // Something was seen but the list may be empty because of filtering, so this waits
                // up to 60 s for a supported device. When one appears, the token stays live and
                // discovery keeps adding devices in the background.
                for (var count = 0; count < 600; count++)
                {
                    await Task.Delay(100);
                    if (FoundDeviceList.Any())
                    {
                        mainThreadService.InvokeOnMainThreadSynchronously(() =>
                        {
                            this.watch.Stop();
                            this.firstDeviceDiscoverdSpetSeconds = (int)Math.Round(this.watch.Elapsed.TotalSeconds);
                            this.CanRefresh = true;
                            this.StopIndicatorAction?.Invoke();
                            this.SearchingOnBackground = true;
                        });
                        return;
                    }
                }

                // There is no device been found after 60 seconds
                mainThreadService.InvokeOnMainThreadSynchronously(async () =>
                {
                    StopDiscover();
                    // Same outcome as the phase-one branch, but the log states that no target
                    // device was found.
                    if (!hadBeenGoBack)
                    {
                        if (firstDiscover && !notSupportSetupWIFI)
                        {
                            LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, "Run WlanSetup.").Wait();
                            Task.Run(() => this.RunWlanSetup(true));
                        }
                        else
                        {
                            await this.ShowNoDeviceFoundError();
                        }

                        LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, "No target device founded.").Wait();
                    }
                });
            });
        }

        /// <summary>
        /// Blocks the calling thread. It hides the window, launches the bundled wizard with the
        /// first target model name and waits for it to exit. Exit code 2 is logged as Exit and ends
        /// the installer, and 1 is logged as Error. Any other code, e.g. 0, counts as Completed and
        /// restarts discovery.
        /// </summary>
        public void RunWlanSetup(bool isAutoStart)
        {
            var exitCode = 0;
            try
            {
                mainThreadService.InvokeOnMainThreadSynchronously(() =>
                {
                    circleIndicatorService.ShowCircleIndicator(this);
                    SetWindowsStatus?.Invoke(true);
                });
                // The relative path is resolved against the process's current working directory.
                var appPath = Path.GetFullPath("Contents/Resources/WlanSetupWizard/SetupWizard.app/Contents/MacOS/SetupWizard");
                if (File.Exists(appPath))
                {
                    // Uses the first target entry. With none, the argument is just "-model".
                    var deviceInfo = ApplicationService.Instance.DeviceInfoList
                        .Where(x => targetDeviceIDs.Contains(x.ID.ToString()))
                        .FirstOrDefault();
                    LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, "WlanSetup args: -installer -model\"" + deviceInfo?.ModelName + "\".").Wait();
                    var process = Process.Start(new ProcessStartInfo(appPath)
                    {
                        UseShellExecute = true,
                        ArgumentList = { "-installer", "-model" + deviceInfo?.ModelName },
                    });
                    process.WaitForExit();
                    exitCode = process.ExitCode;
                }
                else
                {
                    LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, "Cannot find wlan app.").Wait();
                    // The finally block still runs after this return, so the window and indicator
                    // are restored.
                    return;
                }

                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, $"WlanSetup exit code: {exitCode}.").Wait();
                logService.LogWlanSetupResult(isAutoStart ? StartupType.NewDeviceDetected : StartupType.Refresh, exitCode == 2 ? WifiSetupResult.Exit : (exitCode == 1 ? WifiSetupResult.Error : WifiSetupResult.Completed));
                if (exitCode == 2)
                {
                    Environment.Exit(0);
                }

                if (exitCode != 1)
                {
                    // Restarts discovery without firstDiscover, so a second empty search shows the
                    // error screen instead of reopening the wizard.
                    this.StartDiscover();
                }
            }
            catch (Exception ex)
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Error, $"{ex}", ex).Wait();
            }
            finally
            {
                // Runs on every path, including exceptions, to restore the window and close the
                // indicator.
                mainThreadService.InvokeOnMainThreadSynchronously(() =>
                {
                    SetWindowsStatus?.Invoke(false);
                    circleIndicatorService.CloseCircleIndicator(messenger);
                });
            }
        }

        /// <summary>
        /// Runs the bundled macOS package through `open` with the system Installer app and waits
        /// for it. Errors are logged and swallowed. The outcome is recorded from installed bundle
        /// paths whether or not the package was found.
        /// </summary>
        public async Task RunInstallerAsync()
        {
            try
            {
                SetWindowsStatus.Invoke(true);
                await Task.Run(async () =>
                {
                    var pkgPath = Path.GetFullPath("Contents/Resources/Installer/ContosoDrivers.pkg");
                    if (File.Exists(pkgPath))
                    {
                        await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Trace, $"Run installer. SupportHttpOverUSB:{ApplicationService.Instance.CurrentDeviceInformation.IsSupportHttpOverUSB}, SupportPushScan:{ApplicationService.Instance.CurrentDeviceInformation.IsSupportPushScan}");
                        // Both variables are reset first so a mark from an earlier run does not
                        // carry over. Then "1" is set for each unsupported component.
                        Environment.SetEnvironmentVariable(NOT_SUPPORT_HTTPOVERUSB_VARIABLE, string.Empty);
                        Environment.SetEnvironmentVariable(NOT_SUPPORT_PUSHSCAN_TOOL_VARIABLE, string.Empty);
                        if (!ApplicationService.Instance.CurrentDeviceInformation.IsSupportHttpOverUSB)
                        {
                            Environment.SetEnvironmentVariable(NOT_SUPPORT_HTTPOVERUSB_VARIABLE, "1");
                        }

                        if (!ApplicationService.Instance.CurrentDeviceInformation.IsSupportPushScan)
                        {
                            Environment.SetEnvironmentVariable(NOT_SUPPORT_PUSHSCAN_TOOL_VARIABLE, "1");
                        }

                        // The -W flag makes open wait until Installer.app quits, so WaitForExit
                        // blocks until installation ends.
                        Process.Start(new ProcessStartInfo("open") { ArgumentList = { "-W", pkgPath, "/System/Library/CoreServices/Installer.app" } }).WaitForExit();

                        await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Debug, "Run installer completed.");
                    }
                });
            }
            catch (Exception ex)
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Error, $"{ex}", ex).Wait();
            }
            finally
            {
                // Success is judged by checking for installed bundle directories, not by any
                // process exit code.
                logService.LogInstallerResult(ApplicationService.Instance.CurrentDeviceInformation.IsSupportPushScan, IsPushScanInstalled() ? InstallationResult.Succeeded : InstallationResult.Failed, ApplicationService.Instance.CurrentDeviceInformation.IsSupportHttpOverUSB, IsHttpOverUsbInstalled() ? InstallationResult.Succeeded : InstallationResult.Failed);
                SetWindowsStatus.Invoke(false);
            }
        }

        public bool IsHttpOverUsbInstalled()
        {
            return Directory.Exists("/Library/Printers/Contoso/Utilities/Server/HttpToUsbBridge.app");
        }

        public bool IsPushScanInstalled()
        {
            // Push scan counts as installed only when all five server bundles exist.
            var usbserver = "/Library/Printers/Contoso/Utilities/Server/USBserver.app";
            var netserver = "/Library/Printers/Contoso/Utilities/Server/NETserver.app";
            var usbAppControl = "/Library/Printers/Contoso/Utilities/Server/USBAppControl.app";
            var workFlowAppControl = "/Library/Printers/Contoso/Utilities/Server/WorkflowAppControl.app";
            var LOGINServer = "/Library/Printers/Contoso/Utilities/Server/LOGINserver.app";
            return Directory.Exists(usbserver) && Directory.Exists(netserver) && Directory.Exists(usbAppControl) &&
                Directory.Exists(workFlowAppControl) && Directory.Exists(LOGINServer);
        }

        public void UpdateDeviceList(ModelInfoObject info)
        {
            mainThreadService.InvokeOnMainThreadSynchronously(() =>
            {
                // Names are normalised with the brand prefix so they compare equal to
                // DeviceInfoList model names.
                if (!info.ModelName.StartsWith("Contoso "))
                {
                    info.ModelName = "Contoso " + info.ModelName;
                }

                var IsSupportedDevice = false;
                var modelNameList = ApplicationService.Instance.DeviceInfoList.Where(x => targetDeviceIDs.Contains(x.ID.ToString())).Select(x => x.ModelName).OrderByDescending(x => x.Length);

                // If the full name equals any DeviceInfoList entry, of any ID, only an exact match
                // with a target model is accepted. Otherwise the longest target name that is a
                // prefix accepts it. For example, a full name listed under a non-target ID is
                // rejected even when a target name is its prefix.
                var isFullNameMatch = ApplicationService.Instance.DeviceInfoList.Any(x => x.ModelName == info.ModelName);
                foreach (string modelName in modelNameList)
                {
                    if (isFullNameMatch)
                    {
                        if (modelName == info.ModelName)
                        {
                            IsSupportedDevice = true;
                            break;
                        }

                        continue;
                    }

                    if (info.ModelName.StartsWith(modelName))
                    {
                        IsSupportedDevice = true;
                        break;
                    }
                }

                if (!IsSupportedDevice)
                {
                    return;
                }

                // Duplicates are judged per connection type: network by IP, CDC HTTP-over-USB by
                // PID, VID and serial number. Other connection types are never treated as
                // duplicates.
                if (FoundDeviceList.Any(x => x.ModelName == info.ModelName &&
                ((x.ConnectionType == ConnectionType.Network && x.IpAddress == info.IpAddress) ||
                (x.ConnectionType == ConnectionType.CdcHttpOverUsb && x.Pid == info.Pid && x.Vid == info.Vid && x.SerialNumber == info.SerialNumber))))
                {
                    return;
                }

                FoundDeviceList.Add(info);
            });
        }

        public async Task<bool> ShowNoDeviceFoundError()
        {
            // Returns the navigation result; the error screen receives isUsbOnly as its boolean
            // bundle.
            return await this.ShowViewModel(typeof(ChooseDeviceErrorViewModel), new BooleanStringBundle<bool>(isUsbOnly));
        }

        protected override void InitFromBundle(IMvxBundle parameters)
        {
            base.InitFromBundle(parameters);
            // A missing or empty TargetDeviceID leaves the ID list as it was and the Wi-Fi and
            // USB-only flags at their previous values.
            parameters.Data.TryGetValue("TargetDeviceID", out string targetDeviceID);
            if (string.IsNullOrEmpty(targetDeviceID))
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, "Invalid param: TargetDeviceID.").Wait();
                return;
            }

            // Splits on commas without trimming. For example, "12,34" gives ["12","34"], but "12,
            // 34" gives " 34", which matches no ID.
            this.targetDeviceIDs = targetDeviceID.Split(",").ToList();
            // All returns true on an empty match. When no IDs match, Wi-Fi setup is marked
            // unsupported and the targets count as USB-only.
            this.notSupportSetupWIFI = ApplicationService.Instance.DeviceInfoList
                .Where(x => targetDeviceIDs.Contains(x.ID.ToString()))
                .All(x => !x.SupportOptionWireless && !x.SupportWireless);
            this.isUsbOnly = ApplicationService.Instance.DeviceInfoList
                .Where(x => targetDeviceIDs.Contains(x.ID.ToString()))
                .All(x => !x.SupportOptionWireless && !x.SupportWireless && !x.SupportLan);
        }
    }
}
