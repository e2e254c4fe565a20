using System;

namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// Base of the clients that talk to a device over one connection, which the subclass makes
    /// (network socket, USB channel). Dispose closes the connection.
    /// </summary>
    public abstract class BrSocketClient : IDisposable
    {
        private IBrConnection mConnection;

        /// <summary>
        /// False when the subclass could not make the connection.
        /// </summary>
        public bool Connect(string hostName)
        {
            mConnection = CreateConnection(hostName);
            return mConnection != null;
        }

        /// <summary>
        /// The connection made by Connect; null before Connect or when it failed.
        /// </summary>
        protected IBrConnection GetConnection()
        {
            return mConnection;
        }

        protected abstract IBrConnection CreateConnection(string hostName);

        /// <summary>
        /// Stops the I/O in progress by shutting the connection down; errors are ignored.
        /// </summary>
        public virtual void Cancel(bool force = false)
        {
            try
            {
                mConnection?.Shutdown(BrConnectionDirection.Both);
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            try
            {
                mConnection?.Close();
            }
            catch (Exception)
            {
            }
            mConnection = null;
        }
    }
}
