/*
 * Declares the usage-log library's operations: setup through Initialize, proxy, permission, user
 * and device values, then asynchronous log writes and a forced upload.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BfLogger
{
    /// <summary>
    /// Usage-log library: BfPlatformLibrary implements it, and callers reach it through BDI.
    /// </summary>
    public interface IBfPlatformLib
    {
        void Initialize(string clientId, int rotateLines, int remainingHours, string appId, string appVersion, string logVersion, string serverBaseUrl, string logBaseDir);

        void SetProxy(object proxy);

        void SetPermission(bool isPermitted);

        Task WriteLog(Dictionary<string, string> log);

        Task ForceUpload();

        /// <summary>
        /// Any value the caller leaves out takes its default, such as launch mode "normal".
        /// </summary>
        void SetUserValue(string appLaunchMode = "normal", string appUserStatus = "--------", string deviceName = "", string deviceSerialNo = "");

        void SetDeviceValue(string deviceName = "", string deviceSerialNo = "");
    }
}
