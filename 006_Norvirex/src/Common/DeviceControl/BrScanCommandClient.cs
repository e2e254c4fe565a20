using System;

namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// Scan command client: runs scan commands (configuration query, paper source, scan) one after
    /// another over the connection that Connect made.
    /// </summary>
    public abstract class BrScanCommandClient : BrSocketClient
    {
        /// <summary>
        /// The command's state; ErrorScanConnectionFailure without a connection or when the
        /// connection fails.
        /// </summary>
        public BrScanState Commit(BrScanCommand command)
        {
            var connection = GetConnection();
            if (connection == null)
            {
                return BrScanState.ErrorScanConnectionFailure;
            }
            try
            {
                return command.commit(connection);
            }
            catch (Exception)
            {
                return BrScanState.ErrorScanConnectionFailure;
            }
        }
    }
}
