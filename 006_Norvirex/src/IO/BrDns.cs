/*
 * Abstract DNS lookups: this machine's host name, addresses for a name or literal, and local
 * addresses.
 */
using System.Collections.Generic;

namespace Norvirex.IO
{
    public abstract class BrDns
    {
        public abstract string GetHostName();

        public abstract BrIPAddress[] GetHostAddresses(string HostNameOrAddress);

        public abstract IList<BrIPAddress> GetLocalHostAddresses();
    }
}
