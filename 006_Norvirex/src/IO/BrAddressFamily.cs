namespace Norvirex.IO
{
    /// <summary>
    /// Portable address family; BrNetworkClientFactory maps each member to the System.Net.Sockets value of
    /// the same name. The members are numbered apart, since some framework values coincide.
    /// </summary>
    public enum BrAddressFamily
    {
        Unknown,
        Unspecified,
        Unix,
        InterNetwork,
        ImpLink,
        Pup,
        Chaos,
        Ipx,
        NS,
        Osi,
        Iso,
        Ecma,
        DataKit,
        Ccitt,
        Sna,
        DecNet,
        DataLink,
        Lat,
        HyperChannel,
        AppleTalk,
        NetBios,
        VoiceView,
        FireFox,
        Banyan,
        Atm,
        InterNetworkV6,
        Cluster,
        Ieee12844,
        Irda,
        NetworkDesigners,
        Max
    }
}
