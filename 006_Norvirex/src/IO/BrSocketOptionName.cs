namespace Norvirex.IO
{
    /// <summary>
    /// Portable socket option name; BrSocketOption maps each member to the System.Net.Sockets
    /// value of the same name. The members are numbered apart, since some framework values
    /// coincide.
    /// </summary>
    public enum BrSocketOptionName
    {
        AcceptConnection,
        AddMembership,
        AddSourceMembership,
        BlockSource,
        Broadcast,
        BsdUrgent,
        ChecksumCoverage,
        Debug,
        DontFragment,
        DontLinger,
        DontRoute,
        DropMembership,
        DropSourceMembership,
        Error,
        ExclusiveAddressUse,
        Expedited,
        HeaderIncluded,
        HopLimit,
        IPOptions,
        IpTimeToLive,
        KeepAlive,
        Linger,
        MaxConnections,
        MulticastInterface,
        MulticastLoopback,
        MulticastTimeToLive,
        NoChecksum,
        NoDelay,
        OutOfBandInline,
        PacketInformation,
        ReceiveBuffer,
        ReceiveLowWater,
        ReceiveTimeout,
        ReuseAddress,
        SendBuffer,
        SendLowWater,
        SendTimeout,
        Type,
        TypeOfService,
        UnblockSource,
        UpdateAcceptContext,
        UpdateConnectContext,
        UseLoopback
    }
}
