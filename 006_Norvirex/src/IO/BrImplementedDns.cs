/*
 * Implements BrDns over System.Net.Dns and NetworkInterface, wrapping each result in
 * BrImplementedIPAddress. Name resolution goes through Dns, while local addresses come from
 * walking the network interfaces directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;

namespace Norvirex.IO
{
    class BrImplementedDns : BrDns
    {
        public override string GetHostName() => Dns.GetHostName();

        /// <summary>
        /// Any resolution failure is swallowed and yields an empty array, so an empty result can
        /// mean either no addresses or an error.
        /// </summary>
        public override BrIPAddress[] GetHostAddresses(string HostNameOrAddress)
        {
            var returnAddresses = new List<BrIPAddress>();

            try
            {
                foreach (IPAddress address in Dns.GetHostAddresses(HostNameOrAddress))
                {
                    returnAddresses.Add(new BrImplementedIPAddress(address));
                }
            }
            catch (Exception)
            {
            }

            return returnAddresses.ToArray();
        }

        /// <summary>
        /// Get IPAddress assigned to local machine
        /// can't use Dns.GetHostAddresses when UWP because reserved or unknown IP protocol is not supported.            
        /// </summary>
        /// <returns></returns>
        public override IList<BrIPAddress> GetLocalHostAddresses()
        {
            var returnAddresses = new List<BrIPAddress>();

            // There is no try/catch here, so an exception from enumerating interfaces reaches the
            // caller.
            var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

            foreach (var networkInterface in networkInterfaces)
            {
                // Interfaces that are not Up are skipped, so a disconnected adapter contributes
                // nothing.
                if (networkInterface.OperationalStatus != OperationalStatus.Up)
                {
                    continue;
                }

                var ipProperties = networkInterface.GetIPProperties();
                var unicastAddresses = ipProperties?.UnicastAddresses;

                if (unicastAddresses != null)
                {
                    foreach (var unicastIPAddress in unicastAddresses)
                    {
                        if (unicastIPAddress.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork &&
                            !IPAddress.IsLoopback(unicastIPAddress.Address))
                        {
                            returnAddresses.Add(new BrImplementedIPAddress(unicastIPAddress.Address));
                        }
                    }
                }
            }

            return returnAddresses;
        }
    }
}
