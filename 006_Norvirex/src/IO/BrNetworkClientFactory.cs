/*
 * Creates TCP and UDP clients, sockets and the DNS service behind IBrNetworkClientFactory. The
 * constructor fills three lookup tables that translate the library's address family, protocol and
 * socket type enums into their System.Net.Sockets equivalents. CreateSocket and CreateUdpSocket
 * read those tables, which are set once and not changed afterwards. A value missing from a table
 * makes the indexer throw KeyNotFoundException.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using Norvirex.IO;
namespace Norvirex.IO
{
    internal class BrNetworkClientFactory : IBrNetworkClientFactory
    {
        /// <summary>
        /// Translates BrAddressFamily values for CreateUdpSocket; filled once in the constructor.
        /// </summary>
        private Dictionary<BrAddressFamily, AddressFamily> AddressFamilyDic;

        /// <summary>
        /// Maps BrProtocolType to ProtocolType; read by CreateSocket and CreateUdpSocket.
        /// </summary>
        private Dictionary<BrProtocolType, ProtocolType> ProtocolTypeDic;

        /// <summary>
        /// Maps BrSocketType to SocketType; read only by CreateUdpSocket.
        /// </summary>
        private Dictionary<BrSocketType, SocketType> SocketTypeDic;

        /// <summary>
        /// Each call builds a new client, and the factory keeps no reference to it.
        /// </summary>
        public BrTcpClient CreateTcpClient(string hostName, int port)
        {
            return new BrImplementedTcpClient(hostName, port);
        }

        public BrUdpClient CreateUdpClient(string hostName, int port)
        {
            return new BrImplementedUdpClient(hostName, port);
        }

        /// <summary>
        /// Always uses IPv4 (InterNetwork). The socket type is Dgram when the protocol maps to Udp
        /// and Stream otherwise. For example, Tcp gives Stream/Tcp, Udp gives Dgram/Udp, and any
        /// other protocol, such as Icmp, gets Stream.
        /// </summary>
        public IBrSocket CreateSocket(BrProtocolType protocol)
        {
            ProtocolType type;
            SocketType socketType = SocketType.Stream;
            // An unmapped value throws KeyNotFoundException before any socket is created.
            type = this.ProtocolTypeDic[protocol];
            if (type == ProtocolType.Udp)
            {
                socketType = SocketType.Dgram;
            }
            return new BrSocket(new Socket(AddressFamily.InterNetwork, socketType, type));
        }

        /// <summary>
        /// Unlike CreateSocket, the caller picks the family, socket type and protocol. Each is
        /// translated through its table and passed on to BrUdpSocket, and no combination is checked
        /// here.
        /// </summary>
        public IBrUdpSocket CreateUdpSocket(BrAddressFamily addressFamily, BrSocketType socketType, BrProtocolType protocolType)
        {
            ProtocolType type = this.ProtocolTypeDic[protocolType];
            SocketType type2 = this.SocketTypeDic[socketType];
            return new BrUdpSocket(this.AddressFamilyDic[addressFamily], type2, type);
        }

        /// <summary>
        /// Returns a fresh BrImplementedDns on each call; it holds no fields, so instances are
        /// interchangeable.
        /// </summary>
        public BrDns CreateDns()
        {
            return new BrImplementedDns();
        }


        /// <summary>
        /// Builds the three tables. Dictionary.Add throws ArgumentException on a duplicate key, so
        /// each library enum value may appear only once per table.
        /// </summary>
        public BrNetworkClientFactory()
        {
            Dictionary<BrAddressFamily, AddressFamily> dictionary = new Dictionary<BrAddressFamily, AddressFamily>();
            dictionary.Add(BrAddressFamily.Unknown, AddressFamily.Unknown);
            dictionary.Add(BrAddressFamily.Unspecified, AddressFamily.Unspecified);
            dictionary.Add(BrAddressFamily.Unix, AddressFamily.Unix);
            dictionary.Add(BrAddressFamily.InterNetwork, AddressFamily.InterNetwork);
            dictionary.Add(BrAddressFamily.ImpLink, AddressFamily.ImpLink);
            dictionary.Add(BrAddressFamily.Pup, AddressFamily.Pup);
            dictionary.Add(BrAddressFamily.Chaos, AddressFamily.Chaos);
            dictionary.Add(BrAddressFamily.Ipx, AddressFamily.Ipx);
            dictionary.Add(BrAddressFamily.NS, AddressFamily.NS);
            dictionary.Add(BrAddressFamily.Osi, AddressFamily.Osi);
            // Iso is stored against AddressFamily.Osi, so Osi and Iso both translate to the same
            // family.
            dictionary.Add(BrAddressFamily.Iso, AddressFamily.Osi);
            dictionary.Add(BrAddressFamily.Ecma, AddressFamily.Ecma);
            dictionary.Add(BrAddressFamily.DataKit, AddressFamily.DataKit);
            dictionary.Add(BrAddressFamily.Ccitt, AddressFamily.Ccitt);
            dictionary.Add(BrAddressFamily.Sna, AddressFamily.Sna);
            dictionary.Add(BrAddressFamily.DecNet, AddressFamily.DecNet);
            dictionary.Add(BrAddressFamily.DataLink, AddressFamily.DataLink);
            dictionary.Add(BrAddressFamily.Lat, AddressFamily.Lat);
            dictionary.Add(BrAddressFamily.HyperChannel, AddressFamily.HyperChannel);
            dictionary.Add(BrAddressFamily.AppleTalk, AddressFamily.AppleTalk);
            dictionary.Add(BrAddressFamily.NetBios, AddressFamily.NetBios);
            dictionary.Add(BrAddressFamily.VoiceView, AddressFamily.VoiceView);
            dictionary.Add(BrAddressFamily.FireFox, AddressFamily.FireFox);
            dictionary.Add(BrAddressFamily.Banyan, AddressFamily.Banyan);
            dictionary.Add(BrAddressFamily.Atm, AddressFamily.Atm);
            dictionary.Add(BrAddressFamily.InterNetworkV6, AddressFamily.InterNetworkV6);
            dictionary.Add(BrAddressFamily.Cluster, AddressFamily.Cluster);
            dictionary.Add(BrAddressFamily.Ieee12844, AddressFamily.Ieee12844);
            dictionary.Add(BrAddressFamily.Irda, AddressFamily.Irda);
            dictionary.Add(BrAddressFamily.NetworkDesigners, AddressFamily.NetworkDesigners);
            dictionary.Add(BrAddressFamily.Max, AddressFamily.Max);
            // The local copies below are plain aliases; each field ends up pointing at the
            // dictionary just filled.
            Dictionary<BrAddressFamily, AddressFamily> dictionay = dictionary;
            AddressFamilyDic = dictionay;
            // Protocol table: each entry maps to the System.Net.Sockets value of the same name.
            Dictionary<BrProtocolType, ProtocolType> dictionary2 = new Dictionary<BrProtocolType, ProtocolType>();
            dictionary2.Add(BrProtocolType.Unknown, ProtocolType.Unknown);
            dictionary2.Add(BrProtocolType.IP, ProtocolType.IP);
            dictionary2.Add(BrProtocolType.Icmp, ProtocolType.Icmp);
            dictionary2.Add(BrProtocolType.Igmp, ProtocolType.Igmp);
            dictionary2.Add(BrProtocolType.Ggp, ProtocolType.Ggp);
            dictionary2.Add(BrProtocolType.IPv4, ProtocolType.IPv4);
            dictionary2.Add(BrProtocolType.Tcp, ProtocolType.Tcp);
            dictionary2.Add(BrProtocolType.Pup, ProtocolType.Pup);
            dictionary2.Add(BrProtocolType.Udp, ProtocolType.Udp);
            dictionary2.Add(BrProtocolType.Idp, ProtocolType.Idp);
            dictionary2.Add(BrProtocolType.IPv6, ProtocolType.IPv6);
            dictionary2.Add(BrProtocolType.IPv6RoutingHeader, ProtocolType.IPv6RoutingHeader);
            dictionary2.Add(BrProtocolType.IPv6FragmentHeader, ProtocolType.IPv6FragmentHeader);
            dictionary2.Add(BrProtocolType.IPSecEncapsulatingSecurityPayload, ProtocolType.IPSecEncapsulatingSecurityPayload);
            dictionary2.Add(BrProtocolType.IPSecAuthenticationHeader, ProtocolType.IPSecAuthenticationHeader);
            dictionary2.Add(BrProtocolType.IcmpV6, ProtocolType.IcmpV6);
            dictionary2.Add(BrProtocolType.IPv6NoNextHeader, ProtocolType.IPv6NoNextHeader);
            dictionary2.Add(BrProtocolType.IPv6DestinationOptions, ProtocolType.IPv6DestinationOptions);
            dictionary2.Add(BrProtocolType.ND, ProtocolType.ND);
            dictionary2.Add(BrProtocolType.Raw, ProtocolType.Raw);
            dictionary2.Add(BrProtocolType.Ipx, ProtocolType.Ipx);
            dictionary2.Add(BrProtocolType.Spx, ProtocolType.Spx);
            dictionary2.Add(BrProtocolType.SpxII, ProtocolType.SpxII);
            Dictionary<BrProtocolType, ProtocolType> dictionary3 = dictionary2;
            ProtocolTypeDic = dictionary3;
            // Socket type table: six entries, each mapped to the value of the same name; any other
            // BrSocketType fails lookup in CreateUdpSocket.
            Dictionary<BrSocketType, SocketType> dictionary4 = new Dictionary<BrSocketType, SocketType>();
            dictionary4.Add(BrSocketType.Unknown, SocketType.Unknown);
            dictionary4.Add(BrSocketType.Stream, SocketType.Stream);
            dictionary4.Add(BrSocketType.Dgram, SocketType.Dgram);
            dictionary4.Add(BrSocketType.Raw, SocketType.Raw);
            dictionary4.Add(BrSocketType.Rdm, SocketType.Rdm);
            dictionary4.Add(BrSocketType.Seqpacket, SocketType.Seqpacket);
            Dictionary<BrSocketType, SocketType> dictionary5 = dictionary4;
            SocketTypeDic = dictionary5;
        }
    }
}
