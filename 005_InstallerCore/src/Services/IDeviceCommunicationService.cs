using System.Threading;
using Installer.Core.Models;

namespace Installer.Core.Services
{
    /// <summary>
    /// Each method returns a success flag first, followed by the values read.
    /// </summary>
    public interface IDeviceCommunicationService
    {
        (bool, int?, bool, bool, bool, string) GetDeviceInfo(ModelInfoObject deviceInfo);

        (bool, bool) SetBocLogStatus(string ipAddr, bool value);

        (bool, bool) GetBocLogStatus(string ipAddr);

        (bool, bool) GetDeviceInitCompleted(string ipAddress);

        (bool, bool) GetDeviceInitCompleted(ushort vid, ushort pid, string serialNumber, CancellationToken cancelToken);
    }
}
