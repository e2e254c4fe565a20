/*
 * Queries and settings on a device, addressed by IP address or by USB identifiers. GetDeviceInfo
 * returns a named tuple covering init state, feature support, log status and firmware; the other
 * members return unnamed bool pairs.
 */
using System.Threading;
using Installer.Core.Models;

namespace Installer.Core.Services
{
    /// <summary>
    /// Only the USB overload of GetDeviceInitCompleted takes a cancellation token, and it defaults
    /// to none.
    /// </summary>
    public interface IDeviceCommunicationService
    {
        (bool IsInitialized, int? IsInitComopleted, bool IsSupportIps, bool IsSupportBocLog, bool BocStatusFlag, string Firmware) GetDeviceInfo(ModelInfoObject deviceInfo);

        (bool, bool) SetBocLogStatus(string ipAddr, bool value);

        (bool, bool) GetBocLogStatus(string ipAddr);

        (bool, bool) GetDeviceInitCompleted(string ipAddress);

        (bool, bool) GetDeviceInitCompleted(ushort vid, ushort pid, string serialNumber, CancellationToken cancelToken = default);
    }
}
