/*
 * USB discovery returns a list at once, while network discovery reports each device through a
 * callback until the token is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Installer.Core.Models;

namespace Installer.Core.DiscoveryHelper
{
    public interface IDiscoverService
    {
        List<ModelInfoObject> DiscoverUSBDevices();

        void DiscoverNetworkDevices(Action<ModelInfoObject> onDeviceFound, CancellationToken cancelToken, string ipAddr = "");
    }
}
