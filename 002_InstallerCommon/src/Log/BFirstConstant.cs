/*
 * Fixed key strings for the log dictionaries that LogInformationService builds and hands to
 * LogOutput.LogWriteAsync, plus a few numeric settings values. Each key is a dotted name that
 * groups its field by area: event, screen, error, device, select, search, wifisetup, installer or
 * initial.
 */
namespace Installer.Common.Log
{
    public class BFirstConstant
    {
        public static readonly string AppID = "YOUR_APP_ID";
        public static readonly int StoreCount = 1;
        public static readonly int StoreHour = 72;
        /// <summary>
        /// EventName and EventResult appear together in most entries. The name is a lower-cased
        /// enum member name, and the result is lower-cased enum text.
        /// </summary>
        public static readonly string EventName = "event.name";
        public static readonly string EventResult = "event.result";
        public static readonly string ScreenName = "screen.name";
        public static readonly string ScreenResult = "screen.result";
        public static readonly string ScreenTime = "screen.time";
        /// <summary>
        /// ErrorMessage is also reused by the device search entry, where it carries the device
        /// communication error text.
        /// </summary>
        public static readonly string ErrorCode = "error.code";
        public static readonly string ErrorMessage = "error.message";
        /// <summary>
        /// SerialNumber is shared by the error, device search and BOC setting entries. Callers pass
        /// "-" when no device is known.
        /// </summary>
        public static readonly string SerialNumber = "device.serial_no";
        public static readonly string ConnectionType = "device.connection_type";
        public static readonly string FirmVersion = "device.firm_version.main";
        public static readonly string BocLogSupport = "device.boc_log.support";
        public static readonly string BocLogStatus = "device.boc_log.status";
        public static readonly string DeviceInitSupport = "device.initial.support";
        public static readonly string DeviceInitStatus = "device.initial.status";
        public static readonly string IPSSupport = "device.ips.support";
        public static readonly string IPSInstalled = "device.ips.install";
        /// <summary>
        /// The select.server keys record one server exchange. The response count is written as
        /// decimal text, for example 3 becomes "3".
        /// </summary>
        public static readonly string EZSetupServerUrl = "select.server.url";
        public static readonly string EZSetupServerResponse = "select.server.response_result";
        public static readonly string EZSetupServerResponseCount = "select.server.response_count";
        public static readonly string DeviceCountInXml = "select.xml.read_count";
        public static readonly string SelectedDeviceName = "select.device.name";
        public static readonly string SearchType = "search.type";
        public static readonly string SearchedFirstTime = "search.first_time";
        public static readonly string SearchedDeviceName = "search.device.name";
        public static readonly string SearchedDeviceCount = "search.device.count";
        public static readonly string WifiSetupType = "wifisetup.type";
        public static readonly string WifiSetupResult = "wifisetup.result";
        /// <summary>
        /// The installer.result keys are added only for features reported as supported, so an
        /// installation entry may contain neither of them.
        /// </summary>
        public static readonly string PushScanInstalled = "installer.result.push_scan";
        public static readonly string HttpOverUsbInstalled = "installer.result.http_over_usb";
        public static readonly string DeviceInitIncompleteCount = "initial.incomplete_count";
    }
}
