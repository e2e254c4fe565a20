/*
 * Turns installer milestones into string dictionaries keyed by BFirstConstant and sends each one
 * through LogOutput.LogWriteAsync. The milestones include screen visits, errors, server and device
 * selection, device search, Wi-Fi setup, installation results and opened pages. Each method builds
 * its dictionary, lower-cases enum values with ToLowerInvariant, and blocks until the write
 * finishes. Every method swallows its exceptions, so a logging failure never reaches the caller.
 */
using Installer.Common.Log;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Common.Services
{
    public class LogInformationService
    {
        /// <summary>
        /// The screen entry carries no event name key, only the name, the time exactly as given,
        /// and the lower-cased result.
        /// </summary>
        public void LogScreenDetail(string name, string time, ScreenResult screenResult)
        {
            try
            {
                var log = new Dictionary<string, string>()
                {
                    { BFirstConstant.ScreenName, name },
                    { BFirstConstant.ScreenTime, time },
                    { BFirstConstant.ScreenResult, screenResult.ToString().ToLowerInvariant() }
                };

                // Task.Run starts the async write on the thread pool, so its continuations don't
                // need the blocked caller's context. Wait surfaces any failure as
                // AggregateException, which is caught below.
                Task.Run(() => LogOutput.LogWriteAsync(log)).Wait();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The code is sent as its ToString text without lower-casing, unlike the enum values
        /// elsewhere. The serial number defaults to "-".
        /// </summary>
        public void LogErrorInfo(ErrorCode code, string errorMessage, string serialNumber = "-")
        {
            try
            {

                var log = new Dictionary<string, string>()
                {
                    { BFirstConstant.ErrorCode, code.ToString() },
                    { BFirstConstant.ErrorMessage, errorMessage },
                    { BFirstConstant.SerialNumber, serialNumber},
                };

                Task.Run(() => LogOutput.LogWriteAsync(log)).Wait();
            }
            catch
            {
            }
        }

        public void LogSelectedDeviceInfo(string deviceName)
        {
            try
            {
                // Event names are the enum member name lower-cased, so Select_Device_Ended becomes
                // select_device_ended.
                var eventName = Event.Select_Device_Ended.ToString().ToLowerInvariant();
                var log = new Dictionary<string, string>()
                {
                    { BFirstConstant.EventName, eventName},
                    { BFirstConstant.SelectedDeviceName, deviceName},
                };

                Task.Run(() => LogOutput.LogWriteAsync(log)).Wait();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The response count defaults to 0 and is then sent as "0".
        /// </summary>
        public void LogServerCommunicatedResult(EventResult result, string url, string responseResult, int responseCount = 0)
        {
            try
            {
                var eventName = Event.Select_Server_Communicated.ToString().ToLowerInvariant();
                var log = new Dictionary<string, string>()
                {
                    { BFirstConstant.EventName, eventName},
                    { BFirstConstant.EventResult, result.ToString().ToLowerInvariant() },
                    { BFirstConstant.EZSetupServerUrl, url},
                    { BFirstConstant.EZSetupServerResponse, responseResult},
                    { BFirstConstant.EZSetupServerResponseCount, responseCount.ToString()}
                };

                Task.Run(() => LogOutput.LogWriteAsync(log)).Wait();
            }
            catch
            {
            }
        }

        public void LogXmlFileReadResult(EventResult result, int count)
        {
            try
            {
                var eventName = Event.Select_XML_Read.ToString().ToLowerInvariant();
                var log = new Dictionary<string, string>()
                {
                    { BFirstConstant.EventName, eventName},
                    { BFirstConstant.EventResult, result.ToString().ToLowerInvariant() },
                    { BFirstConstant.DeviceCountInXml, count.ToString()}
                };

                Task.Run(() => LogOutput.LogWriteAsync(log)).Wait();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Most device fields default to "-" or "unknown", so every key is present even when the
        /// device wasn't reached. searchedDeviceCount arrives as text, while
        /// firstDeviceFoundSeconds is converted, for example 5 becomes "5".
        /// </summary>
        public void LogDeviceSearchResult(StartupType type,
                                          int firstDeviceFoundSeconds,
                                          string searchedDeviceName,
                                          string searchedDeviceCount,
                                          string deviceCommunicationErrorMessage = "-",
                                          string serialNumber = "-",
                                          string connectionType = "-",
                                          string firmVersion = "-",
                                          string bocSupport = "unknown",
                                          string bocStatus = "-",
                                          string deviceInitSupport = "unknown",
                                          string initDeviceStatus = "-",
                                          string ipsSupport = "unknown",
                                          string ipsInstall = "unknown")

        {
            try
            {
                var eventName = Event.Search_Device_Ended.ToString().ToLowerInvariant();
                // The collection initializer calls Add, so a repeated key would throw and the
                // entry would be dropped silently. The fifteen keys here are all distinct.
                var log = new Dictionary<string, string>()
                {
                    { BFirstConstant.EventName, eventName},
                    { BFirstConstant.SearchType, type.ToString().ToLowerInvariant()},
                    { BFirstConstant.SearchedDeviceName, searchedDeviceName},
                    { BFirstConstant.SearchedFirstTime, firstDeviceFoundSeconds.ToString()},
                    { BFirstConstant.SearchedDeviceCount, searchedDeviceCount},
                    { BFirstConstant.SerialNumber, serialNumber },
                    { BFirstConstant.ConnectionType, connectionType},
                    { BFirstConstant.FirmVersion, firmVersion},
                    { BFirstConstant.BocLogSupport, bocSupport},
                    { BFirstConstant.BocLogStatus, bocStatus},
                    { BFirstConstant.DeviceInitSupport, deviceInitSupport},
                    { BFirstConstant.DeviceInitStatus, initDeviceStatus},
                    { BFirstConstant.IPSSupport, ipsSupport},
                    { BFirstConstant.IPSInstalled, ipsInstall},
                    { BFirstConstant.ErrorMessage, deviceCommunicationErrorMessage}
                };

                Task.Run(() => LogOutput.LogWriteAsync(log)).Wait();
            }
            catch
            {
            }
        }

        public void LogWlanSetupResult(StartupType type, WifiSetupResult result)
        {
            try
            {
                // Both the startup type and the setup result are sent as lower-cased enum text.
                var eventName = Event.Wifisetup_Execution_Ended.ToString().ToLowerInvariant();
                var log = new Dictionary<string, string>()
                {
                    { BFirstConstant.EventName, eventName},
                    { BFirstConstant.WifiSetupType, type.ToString().ToLowerInvariant()},
                    { BFirstConstant.WifiSetupResult, result.ToString().ToLowerInvariant()},
                };

                Task.Run(() => LogOutput.LogWriteAsync(log)).Wait();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Feature results are added only for supported features. With neither supported, the entry
        /// carries only the event name.
        /// </summary>
        public void LogInstallerResult(bool isSupportPushScan, InstallationResult pushScanResult, bool isSupportHttpOverUsb, InstallationResult httpOverUsbResult)
        {
            try
            {
                var eventName = Event.Installer_Installation_Ended.ToString().ToLowerInvariant();
                var log = new Dictionary<string, string>()
                {
                    { BFirstConstant.EventName, eventName},
                };

                if (isSupportPushScan == true)
                {
                    log.Add(BFirstConstant.PushScanInstalled, pushScanResult.ToString().ToLowerInvariant());
                }

                if(isSupportHttpOverUsb == true)
                {
                    log.Add(BFirstConstant.HttpOverUsbInstalled, httpOverUsbResult.ToString().ToLowerInvariant());
                }

                Task.Run(() => LogOutput.LogWriteAsync(log)).Wait();
            }
            catch
            {
            }
        }

        public void LogDeviceInitResult(int deviceInitIncompleteCount)
        {
            try
            {
                // The incomplete count is sent as decimal text, for example 2 becomes "2".
                var eventName = Event.Initial_Judgement_Ended.ToString().ToLowerInvariant();
                var log = new Dictionary<string, string>()
                {
                    { BFirstConstant.EventName, eventName},
                    { BFirstConstant.DeviceInitIncompleteCount, deviceInitIncompleteCount.ToString()}
                };

                Task.Run(() => LogOutput.LogWriteAsync(log)).Wait();
            }
            catch
            {
            }
        }

        /// <summary>
        /// This method and the following page-open methods differ only in their event name. Each
        /// sends the lower-cased result alongside it.
        /// </summary>
        public void LogOpenQSGResult(EventResult result)
        {
            try
            {
                var eventName = Event.Initial_QSG_Opened.ToString().ToLowerInvariant();
                var log = new Dictionary<string, string>()
                {
                    { BFirstConstant.EventName, eventName},
                    { BFirstConstant.EventResult, result.ToString().ToLowerInvariant() }
                };

                Task.Run(() => LogOutput.LogWriteAsync(log)).Wait();
            }
            catch
            {
            }
        }

        public void LogOpenBocPPPageResult(EventResult result)
        {
            try
            {
                var eventName = Event.Boclog_PP_Opened.ToString().ToLowerInvariant();
                var log = new Dictionary<string, string>()
                {
                    { BFirstConstant.EventName, eventName},
                    { BFirstConstant.EventResult, result.ToString().ToLowerInvariant() }
                };

                Task.Run(() => LogOutput.LogWriteAsync(log)).Wait();
            }
            catch
            {
            }
        }

        public void LogOpenFAQResult(EventResult result)
        {
            try
            {
                var eventName = Event.Faq_Opened.ToString().ToLowerInvariant();
                var log = new Dictionary<string, string>()
                {
                    { BFirstConstant.EventName, eventName},
                    { BFirstConstant.EventResult, result.ToString().ToLowerInvariant() }
                };

                Task.Run(() => LogOutput.LogWriteAsync(log)).Wait();
            }
            catch
            {
            }
        }

        public void LogOpenAppStoreResult(EventResult result)
        {
            try
            {
                var eventName = Event.Appstore_Opened.ToString().ToLowerInvariant();
                var log = new Dictionary<string, string>()
                {
                    { BFirstConstant.EventName, eventName},
                    { BFirstConstant.EventResult, result.ToString().ToLowerInvariant() }
                };

                Task.Run(() => LogOutput.LogWriteAsync(log)).Wait();
            }
            catch
            {
            }
        }

        public void LogOpenOnlineRegistrationResult(EventResult result)
        {
            try
            {
                // Online_Registration_opened becomes online_registration_opened once lower-cased.
                var eventName = Event.Online_Registration_opened.ToString().ToLowerInvariant();
                var log = new Dictionary<string, string>()
                {
                    { BFirstConstant.EventName, eventName},
                    { BFirstConstant.EventResult, result.ToString().ToLowerInvariant() }
                };

                Task.Run(() => LogOutput.LogWriteAsync(log)).Wait();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Unlike LogErrorInfo, the serial number here has no default and is sent exactly as given.
        /// </summary>
        public void LogSetBocResult(string serialNumber, EventResult result)
        {
            try
            {
                var eventName = Event.Boclog_Setting_set.ToString().ToLowerInvariant();
                var log = new Dictionary<string, string>()
                {
                    { BFirstConstant.EventName, eventName},
                    { BFirstConstant.EventResult, result.ToString().ToLowerInvariant() },
                    { BFirstConstant.SerialNumber, serialNumber }
                };

                Task.Run(() => LogOutput.LogWriteAsync(log)).Wait();
            }
            catch
            {
            }
        }
    }
}
