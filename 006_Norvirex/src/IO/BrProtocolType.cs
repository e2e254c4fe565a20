namespace Norvirex.IO
{
    /// <summary>
    /// Portable protocol type; BrNetworkClientFactory maps each member to the System.Net.Sockets value of
    /// the same name. The members are numbered apart, since some framework values coincide.
    /// </summary>
    public enum BrProtocolType
    {
        Unknown,
        IP,
        Icmp,
        Igmp,
        Ggp,
        IPv4,
        Tcp,
        Pup,
        Udp,
        Idp,
        IPv6,
        IPv6RoutingHeader,
        IPv6FragmentHeader,
        IPSecEncapsulatingSecurityPayload,
        IPSecAuthenticationHeader,
        IcmpV6,
        IPv6NoNextHeader,
        IPv6DestinationOptions,
        ND,
        Raw,
        Ipx,
        Spx,
        SpxII
    }
}
