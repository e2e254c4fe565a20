/*
 * Public entry point implementing IBfPlatformLib. Each member forwards to the static
 * InternalBfPlatformLibrary or SystemValues, so every instance shares one configuration,
 * permission flag, proxy and log file. WriteLog and ForceUpload do nothing until
 * SetPermission(true) has been called, so Initialize and SetPermission come first.
 */
using BfLogger;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BfPlatformLib
{
    public class BfPlatformLibrary : IBfPlatformLib
    {
        public Task ForceUpload()
        {
            return InternalBfPlatformLibrary.ForceUpload();
        }

        public void Initialize(string clientId, int rotateLines, int remainingHours, string appId, string appVersion, string logVersion, string serverBaseUrl, string logBaseDir)
        {
            InternalBfPlatformLibrary.Initialize(clientId, rotateLines, remainingHours, appId, appVersion, logVersion, serverBaseUrl, logBaseDir);
        }

        public void SetPermission(bool isPermitted)
        {
            InternalBfPlatformLibrary.SetPermission(isPermitted);
        }

        public void SetProxy(object proxy)
        {
            // The proxy is typed object here. Anything that is not an IWebProxy, including null,
            // is ignored and leaves the current proxy and HttpClient unchanged.
            if (proxy is System.Net.IWebProxy)
            {
                InternalBfPlatformLibrary.SetProxy((System.Net.IWebProxy)proxy);
            }
        }

        public Task WriteLog(Dictionary<string, string> log)
        {
            return InternalBfPlatformLibrary.WriteLog(log);
        }

        public void SetDeviceValue(string deviceName = "", string deviceSerialNo = "")
        {
            SystemValues.DeviceValueChanger(deviceName, deviceSerialNo);
        }

        public void SetUserValue(string appLaunchMode = "normal", string appUserStatus = "--------", string deviceName = "", string deviceSerialNo = "")
        {
            SystemValues.UserValueInjector(appLaunchMode, appUserStatus, deviceName, deviceSerialNo);
        }
    }
}
