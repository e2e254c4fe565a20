/*
 * Concrete BrIPAddress holding one non-null System.Net.IPAddress, with value equality, hashing and
 * text all taken from it. Its static broadcast routine walks the network interfaces. For each IPv4
 * non-loopback unicast address on an interface that reports DHCP servers, it derives the subnet
 * broadcast address by setting every host bit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Norvirex.IO
{
    class BrImplementedIPAddress : BrIPAddress
    {
        System.Net.IPAddress _sourceAddress = null;

        public BrImplementedIPAddress(System.Net.IPAddress address)
        {
            // A null address throws InvalidProgramException, so every instance has a non-null
            // _sourceAddress for the members below.
            if (address == null)
            {
                throw new System.InvalidProgramException();
            }
            this._sourceAddress = address;
        }

        public override bool IsLoopback => IPAddress.IsLoopback(this._sourceAddress);

        public override bool IsInternetwork => this._sourceAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork;

        public override bool Equals(object obj)
        {
            // Requires the exact same runtime type, so the cast below cannot yield null. Two
            // wrappers are equal when their addresses are equal.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            if (obj == this)
                return true;
            var o = obj as BrImplementedIPAddress;
            return this._sourceAddress.Equals(o._sourceAddress);
        }
        public override int GetHashCode()
        {
            return this._sourceAddress.GetHashCode();
        }

        public override string ToString()
        {
            return this._sourceAddress.ToString();
        }

        /// <summary>
        /// Get all the network Interface broadcast addresses
        /// </summary>
        /// <returns></returns>
        public static BrIPAddress[] GetAllOfBroadcastAddresses()
        {
            var returnAddresses = new List<BrIPAddress>();
            // On macOS the result is always an empty array.
            if (OperatingSystem.IsMacOS())
            {
                return returnAddresses.ToArray();
            }
            // Any exception during the walk is swallowed, so the array holds whatever was
            // collected before the failure.
            try
            {
                var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

                foreach (var networkInterface in networkInterfaces)
                {
                    var properties = networkInterface.GetIPProperties();
                    if (properties != null)
                    {
                        // Only interfaces that list at least one DHCP server contribute addresses.
                        if (properties.DhcpServerAddresses != null && properties.DhcpServerAddresses.Count > 0)
                        {
                            foreach (var unicastIPAddress in properties.UnicastAddresses)
                            {
                                if (unicastIPAddress.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork &&
                                    !IPAddress.IsLoopback(unicastIPAddress.Address))
                                {
                                    // A length mismatch thrown by the helper ends the whole walk
                                    // through the catch below.
                                    IPAddress currentAddress = GetIPAddressMaskedWithSubnetMask(unicastIPAddress.Address, unicastIPAddress.IPv4Mask);
                                    returnAddresses.Add(new BrImplementedIPAddress(currentAddress));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return returnAddresses.ToArray();
        }

        /// <summary>
        /// Broadcast address of ipAddress within the subnet given by subnetMask
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="subnetMask"></param>
        /// <returns></returns>
        private static IPAddress GetIPAddressMaskedWithSubnetMask(IPAddress ipAddress, IPAddress subnetMask)
        {
            Byte[] ipAdressBytes = ipAddress.GetAddressBytes();
            Byte[] subnetMaskBytes = subnetMask.GetAddressBytes();

            if (ipAdressBytes.Length != subnetMaskBytes.Length)
                throw new ArgumentException("Length of ip address and subnet mask dont match");

            Byte[] broadcastAddress = new Byte[ipAdressBytes.Length];
            for (int i = 0; i < ipAdressBytes.Length; i++)
            {
                broadcastAddress[i] = (Byte)(ipAdressBytes[i] | ((Byte)(subnetMaskBytes[i] ^ 255)));
            }

            return new IPAddress(broadcastAddress);
        }
    }
}
