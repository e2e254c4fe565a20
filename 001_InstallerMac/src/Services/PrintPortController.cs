using System;
using System.Linq;
using System.Threading;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Installer.Common.Log;

using Norvirex.IO;
using Norvirex.Common.DeviceControl;

using Installer.Common.Services;

namespace Installer.Mac.Services
{
    /// <summary>
    /// Owns one printer connection opened by Connect; Read/Write never throw and report failure as
    /// -1, so callers must check the return value.
    /// </summary>
    class PrintPortController : IDisposable
    {
        const int READ_TIMEOUT_MSEC  = 100;

        /// <summary>
        /// ReadTimeout and WriteTimeout are in milliseconds; nothing in this class applies them to
        /// the connection.
        /// </summary>
        public int ReadTimeout { get; set;  } = READ_TIMEOUT_MSEC;
        public int WriteTimeout { get; set; } = 100;


        /// <summary>
        /// Checked before every read and write, so a cancelled token turns each later I/O call into
        /// -1 without touching the device.
        /// </summary>
        CancellationToken _cancelToken;

        /// <summary>
        /// Null until Connect succeeds; Read/Write before that hit a null reference, which the
        /// catch turns into -1.
        /// </summary>
        IBrConnection _connection = null;


		/// <summary>
		/// Initializes a new instance of the <see cref="PrintPortController"/> class.
		/// </summary>
		/// <remarks>
		/// This constructor is not used to open the connection. It is only used to initialize the class.
		/// You must call the appropriate open method to open the connection.
		/// </remarks>
		/// <param name="token">Used to cancel the connection if Printer is turned off.</param>
        public PrintPortController(CancellationToken token)
        {
            // Only intialize class, does not open connection
            _cancelToken = token;
        }

        /// <summary>
        /// opens connection to MacOSX usb device
        /// </summary>
        /// <param name="vid"></param>
        /// <param name="pid"></param>
        /// <param name="serialNumber"></param>
        /// <returns>Returns true if open it successful</returns>
        public bool Connect(ushort vid, ushort pid, string serialNumber)
        {
                // Any failure while finding or opening the device is swallowed and reported only
                // as false.
                try
                {
                    // A null result means no matching device was found, so Connect returns false
                    // and _connection stays unchanged.
                    MacBrUSB usb = MacBrUSB.GetUSBDevice(vid, pid, serialNumber, true, true);
                    if (usb != null)
                    {
                    _connection = MacBrUSB.CreatePrintConnection(usb);
                        return true;
                    }
                }
                catch (Exception)
                {
                }

            // Reached on a null device or any exception.
            return false;
        }

        /// <summary>
        /// Writes data to the printer
        /// </summary>
        /// <param name="data"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <returns>actual size of data sent, -1 on error</returns>
        public int WriteData(byte[] data, int offset, int length)
        {
            try
            {
                // Cancellation is raised as an exception so the shared catch below maps it to -1
                // like any other error.
                _cancelToken.ThrowIfCancellationRequested();

                // The result is the library's count; it may be less than length.
                return _connection.Write(data, offset, length);

            }
            catch (Exception)
            {
                return -1;
            }
        }
          
         /// <summary>
        /// Reads data from the printer
        /// </summary>
        /// <param name="data"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <returns>The actual size of the data received, -1 on error</returns>
        public int ReadData(byte[] data, int offset, int length)
        {
            try
            {
                _cancelToken.ThrowIfCancellationRequested();
                
                // May return 0 or fewer bytes than requested; only -1 signals an error here.
                return _connection.Read(data, offset, length);
            }
            catch (Exception)
            {
                return -1;
            }
        }

        #region IDisose implementation
        bool mDisposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Standard dispose pattern: the connection is a managed object, so it is closed only on
        /// the explicit path, never from the finalizer.
        /// </summary>
        void Dispose(bool isDisposing)
        {
            if (!mDisposed)
            {
                if (isDisposing)
                {
                    if (_connection != null)
                    {
                        _connection.Close();
                        // Cleared so a second Dispose cannot close it twice, and later Read/Write
                        // return -1.
                        _connection = null;
                    }

                    // This body runs when someone explicitly calls Dispose()
                }

                // Set even when called from the finalizer, so later calls do nothing.
                mDisposed = true;
            }
        }


        ~PrintPortController()
        {
            Dispose(false);
        }
        #endregion

        /// <summary>
        /// IBrConnection over a plain socket; timeouts become a return of 0 while other socket
        /// errors propagate.
        /// </summary>
        class BrNetworkConnection : IBrConnection
        {
            Socket _socket;

            ManualResetEvent _readEvent = new ManualResetEvent(false);

            public BrNetworkConnection(Socket sock)
            {
                if (sock == null)
                {
                    // Rejected up front so Close, Read and Write can use _socket without null
                    // checks.
                    throw new ArgumentNullException();
                }

                _socket = sock;
            }


            public void Close()
            {
                _socket.Close();
            }

			/// <summary>
			/// Set Receive and Send Timeout
			/// </summary>
			/// <param name="milisec">Timeout time in milliseconds</param>
			/// <param name="connection">Connection direction</param>
			public void SetTimeout(int milisec, BrConnectionDirection connection)            
            {
                // Any sets both directions; an unlisted direction value changes nothing.
                switch (connection)
                {
                    case BrConnectionDirection.Any:
                        _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, milisec);
                        _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, milisec);
                        break;
                    case BrConnectionDirection.ReadOnly:
                        _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, milisec);
                        break;
                    case BrConnectionDirection.WriteOnly:
                        _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, milisec);
                        break;
                    default:
                        break;
                }

            }

			/// <summary>
			/// Shutdown I/O operation
			/// </summary>
			/// <param name="connection">Connection direction</param>
			public void Shutdown(BrConnectionDirection connection)
            {
                // Maps the direction onto the matching socket shutdown; unknown values are
                // ignored.
                switch (connection)
                {
                    case BrConnectionDirection.Any:
                        _socket.Shutdown(SocketShutdown.Both);
                        break;
                    case BrConnectionDirection.ReadOnly:
                        _socket.Shutdown(SocketShutdown.Receive);
                        break;
                    case BrConnectionDirection.WriteOnly:
                        _socket.Shutdown(SocketShutdown.Send);
                        break;
                    default:
                        break;
                }
            }

            public int Read(byte[] buffer, int offset, int length)
            {
                try
                {
                    return _socket.Receive(buffer, offset, length, SocketFlags.None);
                }
                catch (SocketException ex)
                {
                    // A receive timeout is reported as zero bytes so callers can poll instead of
                    // catching.
                    if (ex.SocketErrorCode == SocketError.TimedOut)
                    {
                        return 0;
                    }
                    // Ohter read error
                    throw;
                }
            }

            public int Write(byte[] buffer, int offset, int length)
            {
                try
                {
                    return _socket.Send(buffer, offset, length, SocketFlags.None);
                }
                catch (SocketException ex)
                {
                    // A send timeout likewise returns zero bytes written.
                    if (ex.SocketErrorCode == SocketError.TimedOut)
                    {
                        return 0;
                    }
                    // Other write error
                    throw;
                }
            }
        }
    }
}
