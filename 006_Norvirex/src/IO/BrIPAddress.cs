/*
 * Abstract IP address type whose static factories all wrap System.Net.IPAddress values in
 * BrImplementedIPAddress.
 */
using System;

namespace Norvirex.IO
{
    public abstract class BrIPAddress
    {
        /// <summary>
        /// Runs Parse and reports any exception as false. The finally block sets address to the
        /// parsed value, or to null on failure.
        /// </summary>
        public static bool TryParse(string ip, out BrIPAddress address)
        {
            BrIPAddress temp = null;
            try
            {
                temp = Parse(ip);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                address = temp;
            }
        }

        public static BrIPAddress Parse(string ip)
        {
            return new BrImplementedIPAddress(System.Net.IPAddress.Parse(ip));
        }

        /// <summary>
        /// Each get builds a new wrapper, so compare results with Equals rather than ==.
        /// </summary>
        public static BrIPAddress Any
        {
            get { return new BrImplementedIPAddress(System.Net.IPAddress.Any); }
        }
        public static BrIPAddress LimitedBroadcast
        {
            get { return new BrImplementedIPAddress(System.Net.IPAddress.Broadcast); }
        }
        public static BrIPAddress[] BroadcastAddresses
        {
            get { return BrImplementedIPAddress.GetAllOfBroadcastAddresses(); }
        }
        public abstract bool IsLoopback { get; }

        public abstract bool IsInternetwork { get; }
    }
}
