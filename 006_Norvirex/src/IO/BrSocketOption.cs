/*
 * Translates the library's own socket option levels and names into the System.Net.Sockets enums.
 * The constructor fills two per-instance dictionaries, and subclasses such as BrUdpSocket look up
 * both keys each time they forward a SetSocketOption call to a real Socket. Lookup goes by key
 * rather than by casting, so the wrapper enums need not share the platform's numeric values. A
 * wrapper value with no entry makes the dictionary indexer throw KeyNotFoundException at the call
 * site.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
namespace Norvirex.IO
{
    /// <summary>
    /// Base class that holds the translation tables; it has no socket of its own and is useful only
    /// through a subclass that reads the protected dictionaries.
    /// </summary>
    public class BrSocketOption
    {
        /// <summary>
        /// Maps each wrapper level to the platform level of the same name. It covers IP, IPv6,
        /// Socket, Tcp and Udp, so any other wrapper level fails on lookup.
        /// </summary>
        protected Dictionary<BrSocketOptionLevel, SocketOptionLevel> socketOptionLevelDic;
        /// <summary>
        /// Keys must be unique: the collection initializer calls Add, so a repeated key would throw
        /// ArgumentException when the object is constructed.
        /// </summary>
        protected Dictionary<BrSocketOptionName, SocketOptionName> socketOptionNameDic;
        public BrSocketOption()
        {
            // Built fresh in every constructor call, so each subclass instance owns its own copy
            // of both tables and a change made through one instance does not reach another.
            socketOptionLevelDic = new Dictionary<BrSocketOptionLevel, SocketOptionLevel>()
            {
                {BrSocketOptionLevel.IP,SocketOptionLevel.IP},
                {BrSocketOptionLevel.IPv6,SocketOptionLevel.IPv6},
                {BrSocketOptionLevel.Socket,SocketOptionLevel.Socket},
                {BrSocketOptionLevel.Tcp,SocketOptionLevel.Tcp},
                {BrSocketOptionLevel.Udp,SocketOptionLevel.Udp},
            };
            // Every entry pairs identical member names. A BrSocketOptionName member must have an
            // entry here, or setting it through a subclass throws KeyNotFoundException.
            socketOptionNameDic = new Dictionary<BrSocketOptionName, SocketOptionName>()
            {
                {BrSocketOptionName.AcceptConnection,SocketOptionName.AcceptConnection},
                {BrSocketOptionName.AddMembership,SocketOptionName.AddMembership},
                {BrSocketOptionName.AddSourceMembership,SocketOptionName.AddSourceMembership},
                {BrSocketOptionName.BlockSource,SocketOptionName.BlockSource},
                {BrSocketOptionName.Broadcast,SocketOptionName.Broadcast},
                {BrSocketOptionName.BsdUrgent, SocketOptionName.BsdUrgent},
                {BrSocketOptionName.ChecksumCoverage,SocketOptionName.ChecksumCoverage},
                {BrSocketOptionName.Debug,SocketOptionName.Debug},
                {BrSocketOptionName.DontFragment,SocketOptionName.DontFragment},
                {BrSocketOptionName.DontLinger,SocketOptionName.DontLinger},
                {BrSocketOptionName.DontRoute,SocketOptionName.DontRoute},
                {BrSocketOptionName.DropMembership,SocketOptionName.DropMembership},
                {BrSocketOptionName.DropSourceMembership,SocketOptionName.DropSourceMembership},
                {BrSocketOptionName.Error,SocketOptionName.Error},
                {BrSocketOptionName.ExclusiveAddressUse,SocketOptionName.ExclusiveAddressUse},
                {BrSocketOptionName.Expedited,SocketOptionName.Expedited},
                {BrSocketOptionName.HeaderIncluded,SocketOptionName.HeaderIncluded},
                {BrSocketOptionName.HopLimit,SocketOptionName.HopLimit},
                {BrSocketOptionName.IPOptions,SocketOptionName.IPOptions},
                {BrSocketOptionName.IpTimeToLive,SocketOptionName.IpTimeToLive},
                {BrSocketOptionName.KeepAlive,SocketOptionName.KeepAlive},
                {BrSocketOptionName.Linger,SocketOptionName.Linger},
                {BrSocketOptionName.MaxConnections,SocketOptionName.MaxConnections},
                {BrSocketOptionName.MulticastInterface,SocketOptionName.MulticastInterface},
                {BrSocketOptionName.MulticastLoopback,SocketOptionName.MulticastLoopback},
                {BrSocketOptionName.MulticastTimeToLive,SocketOptionName.MulticastTimeToLive},
                {BrSocketOptionName.NoChecksum,SocketOptionName.NoChecksum},
                {BrSocketOptionName.NoDelay,SocketOptionName.NoDelay},
                {BrSocketOptionName.OutOfBandInline,SocketOptionName.OutOfBandInline},
                {BrSocketOptionName.PacketInformation,SocketOptionName.PacketInformation},
                {BrSocketOptionName.ReceiveBuffer,SocketOptionName.ReceiveBuffer},
                {BrSocketOptionName.ReceiveLowWater,SocketOptionName.ReceiveLowWater},
                {BrSocketOptionName.ReceiveTimeout,SocketOptionName.ReceiveTimeout},
                {BrSocketOptionName.ReuseAddress,SocketOptionName.ReuseAddress},
                {BrSocketOptionName.SendBuffer,SocketOptionName.SendBuffer},
                {BrSocketOptionName.SendLowWater,SocketOptionName.SendLowWater},
                {BrSocketOptionName.SendTimeout,SocketOptionName.SendTimeout},
                {BrSocketOptionName.Type,SocketOptionName.Type},
                {BrSocketOptionName.TypeOfService,SocketOptionName.TypeOfService},
                {BrSocketOptionName.UnblockSource,SocketOptionName.UnblockSource},
                {BrSocketOptionName.UpdateAcceptContext,SocketOptionName.UpdateAcceptContext},
                {BrSocketOptionName.UpdateConnectContext,SocketOptionName.UpdateConnectContext},
                {BrSocketOptionName.UseLoopback,SocketOptionName.UseLoopback},
            };
        }
    }
}
