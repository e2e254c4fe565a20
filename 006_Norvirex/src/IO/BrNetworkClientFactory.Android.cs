/*
 * Factory contract that builds the TCP, UDP, DNS and socket wrappers, so callers get every network
 * object from one interface rather than constructing them directly.
 */
using System;

using Norvirex.Common.DeviceControl;

namespace Norvirex.IO
{
    public interface IBrNetworkClientFactory
    {
        BrTcpClient CreateTcpClient(String hostName, int port);
        BrUdpClient CreateUdpClient(String hostName, int port);
        BrDns CreateDns();
        IBrSocket CreateSocket(BrProtocolType protocol);
        IBrUdpSocket CreateUdpSocket(BrAddressFamily addressFamily, BrSocketType socketType, BrProtocolType protocolType);
    }
}
