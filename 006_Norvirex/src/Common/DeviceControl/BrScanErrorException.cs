/*
 * Exception carrying a BrScanState with its message; innerProcessReceivedResponse turns it into a
 * failed CommandResponse through error().
 */
using System;

namespace Norvirex.Common.DeviceControl
{
    public class BrScanErrorException : Exception
    {
        public BrScanState error()
        {
            return mStatus;
        }
        public BrScanErrorException(string message, BrScanState err) : base(message)
        {
            mStatus =  err;
        }

        private BrScanState mStatus;
    }
}
