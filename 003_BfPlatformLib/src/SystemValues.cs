/*
 * Enriches a log dictionary in place with application, terminal and user fields before it is
 * written. AddCommonValue and AddTerminalValue overwrite their keys on every call. AddUserValue
 * adds app.user_status only when a status was registered for the current device. Statuses are kept
 * per device key, which is the device name joined to the serial number. The current device is
 * whatever DeviceValueChanger or UserValueInjector set last.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BfPlatformLib
{
    public class SystemValues
    {
        private static readonly Dictionary<string, (string, string)> UserValueDic = new Dictionary<string, (string, string)>();
        private static string GetCurrentRegionTwoLetterISORegionName(CultureInfo cultureInfo = null)
        {
            try
            {
                // With no culture the current region is used; otherwise a region is built from the
                // culture's LCID. Any exception, for example from a culture with no region, yields
                // an empty country instead.
                return (cultureInfo == null ? RegionInfo.CurrentRegion : new RegionInfo(cultureInfo.LCID))
                    .TwoLetterISORegionName.ToUpper();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public static void UserValueInjector(
            string appLaunchMode = "normal", 
            string appUserStatus = "--------", 
            string deviceName = "", 
            string deviceSerialNo = "")
        {
            DeviceName = deviceName;
            DeviceSerialNo = deviceSerialNo;
            // For example, name "PC" and serial "01" give the key "PC01". A later call with the
            // same pair replaces the stored launch mode and status.
            var deviceKey = DeviceName + DeviceSerialNo;
            if (UserValueDic.ContainsKey(deviceKey))
            {
                UserValueDic[deviceKey] = (appLaunchMode, appUserStatus);
            }
            else
            {
                UserValueDic.Add(deviceKey, (appLaunchMode, appUserStatus));
            }
        }

        public static void AddUserValue(Dictionary<string, string> log)
        {
            var deviceKey = DeviceName + DeviceSerialNo;
            if (UserValueDic.ContainsKey(deviceKey))
            {
                var userStatus = UserValueDic[deviceKey].Item2;
                // An empty stored status adds nothing. Only the status is written here; the launch
                // mode is stored but never read.
                if (!string.IsNullOrEmpty(userStatus))
                {
                    log.Add("app.user_status", userStatus);
                }
            }
        }

        private static string DeviceName { set; get; }
        private static string DeviceSerialNo { set; get; }
        public static void DeviceValueChanger(string deviceName = "", string deviceSerialNo = "")
        {
            DeviceName = deviceName;
            DeviceSerialNo = deviceSerialNo;
        }

        public static void AddTerminalValue(Dictionary<string, string> log)
        {
            log["common.terminal.country"] = GetCurrentRegionTwoLetterISORegionName(null);
            log["common.terminal.language"] = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            log["common.terminal.ipAddress"] = "___IPADDRESS_FOR_REPLACE___";
            log["common.terminal.os"] = Environment.OSVersion.Platform.ToString();
            log["common.terminal.osVersion"] = Environment.OSVersion.Version.ToString();
            log["common.terminal.clientId"] = InternalBfPlatformLibrary.ClientId;
        }
        public static void AddCommonValue(Dictionary<string, string> log)
        {
            log["common.appId"] = InternalBfPlatformLibrary.AppId;
            log["common.appVersion"] = InternalBfPlatformLibrary.AppVersion;
            CultureInfo inv = CultureInfo.InvariantCulture;
            // The invariant culture keeps '/' and ':' as separators in every locale. The time is
            // UTC and carries no zone marker.
            log["common.loggedAt"] = DateTime.UtcNow.ToString("yyyy/MM/dd HH:mm:ss", inv);
            log["common.logVersion"] = InternalBfPlatformLibrary.LogVersion;

            // A trackId supplied by the caller is kept; otherwise each record gets a new GUID.
            if (!log.ContainsKey("common.trackId"))
            {
                log["common.trackId"] = Guid.NewGuid().ToString();
            }
        }
    }
}
