/*
 * Turns device records from a USB listing and from network enumeration into ModelInfoObject values
 * for device discovery. USB discovery runs synchronously and returns a list. Network discovery
 * pushes each device to the caller's callback as the enumerator reports it, and it only starts
 * when the OS reports an available network. Both paths copy the model name and serial number. USB
 * entries also carry product and vendor IDs, and network entries carry an IP address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using Norvirex.Connection.Network;
using Norvirex.IO;
using Installer.Core.DiscoveryHelper;
using Installer.Core.Models;
using Installer.Common.Models;

namespace Installer.Mac.Services
{
    public class ADKCoreDiscoveryService : IDiscoverService
    {
        public List<ModelInfoObject> DiscoverUSBDevices()
        {
            var devices = MacBrUSB.GetUSBDevices(null, true, true);

            // With no devices, an empty list comes back rather than null, so callers can iterate
            // without a null check.
            if (!devices.Any())
            {
                return new List<ModelInfoObject>();
            }

            return devices.Select(x => new ModelInfoObject()
            {
                ModelName = x.ProductName,
                SerialNumber = x.SerialNumber,
                ConnectionType = ConnectionType.USB,
                Pid = x.ProductId,
                Vid = x.VendorId
            }).ToList();
        }

        public void DiscoverNetworkDevices(Action<ModelInfoObject> onDeviceFounded, CancellationToken cancelToken, string ipAddr = "")
        {
            // Each device the enumerator reports is mapped and forwarded at once, so callers get
            // results one by one instead of as a finished list.
            BrNetworkDeviceEnumerator.BrNetworkDeviceFoundCallback brNetworkDeviceFoundCallback = delegate (BrNetworkDeviceInfo deviceInfo)
            {
                var device = new ModelInfoObject()
                {
                    ModelName = deviceInfo.ModelName,
                    IpAddress = deviceInfo.IPAddress,
                    ConnectionType = ConnectionType.Network,
                    SerialNumber = deviceInfo.SerialNumber
                };

                onDeviceFounded.Invoke(device);
            };

            if (NetworkInterface.GetIsNetworkAvailable())
            {
                // The enumerator always gets a one-item list built from ipAddr, so the default
                // empty string is passed as an entry too. cancelToken is handed to
                // EnumerateDevices so the caller can stop the search.
                new BrNetworkDeviceEnumerator(new List<string> { ipAddr }, brNetworkDeviceFoundCallback, false).EnumerateDevices(cancelToken);
            }
        }
    }
}
