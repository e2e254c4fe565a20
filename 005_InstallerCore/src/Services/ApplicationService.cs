/*
 * Keeps installer-wide state in one shared instance that is created lazily: the local device list,
 * the selected model, server data, the current device, external settings, the current step and the
 * agreement flag. Other code reads and writes this state through Instance.
 */
using Installer.Core.Models;
using System.Collections.Generic;

namespace Installer.Core.Services
{
    public class ApplicationService
    {
        private static ApplicationService? instance;
        public List<DeviceInformation> DeviceInfoList { get; set; } = new List<DeviceInformation>();

        public ModelInfoObject? SelectedDevice { get; set; }

        public ServerData ServerData { get; set; } = new ServerData();

        public DeviceInformation CurrentDeviceInformation { get; set; } = new DeviceInformation();

        public ExternalSetting ExternalSettings { get; set; } = new ExternalSetting();

        public Step CurrentStep { get; set; }

        /// <summary>
        /// The agreement flag starts out set.
        /// </summary>
        public bool IsUserAgreed { get; set; } = true;

        public static ApplicationService Instance
        {
            get
            {
                // The object is created on the first read of Instance, and every later read
                // returns that same object.
                instance = instance == null ? new ApplicationService() : instance;
                return instance;
            }
        }
    }

    /// <summary>
    /// Holds the device names from the server and a map from each name to its model names.
    /// </summary>
    public class ServerData
    {
        public List<string> RemoteDeviceList { get; set; } = new List<string>();

        public Dictionary<string, List<string>> DeviceMap { get; set; } = new Dictionary<string, List<string>>();
    }
}
