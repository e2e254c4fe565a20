/*
 * Captures socket traffic to disk while passing it through unchanged. SocketRecorderFactory wraps
 * each socket from BrNetworkClientFactory in a BrSocketRecorder and hands itself to the TCP and
 * UDP client wrappers it builds. Each recorder numbers a run of consecutive sends with Count and
 * appends the run to Send_{Count}.basedata. The receives that follow go to
 * Receive_{Count}.basedata under the same number, so each recorded reply sits next to the request
 * that caused it.
 */
using System;
using System.Net.Http.Headers;
using Norvirex.Common.DeviceControl;

namespace Norvirex.IO
{
    /// <summary>
    /// Records traffic by wrapping a real socket. Every send or receive is also appended to files
    /// in the socket's own numbered folder under SaveDirectoryBase.
    /// </summary>
    class SocketRecorder
    {
        /// <summary>
        /// Remembers which way the last recorded call went, because a change of direction is what
        /// starts a new file. BrStubSocket reuses this enum for the same purpose.
        /// </summary>
        internal enum SocketDirection
        {
            None,
            Receive,
            Send
        }

        public class SocketRecorderFactory : IBrNetworkClientFactory
        {
            /// <summary>
            /// Source of the real sockets that get wrapped; it is created with the factory and used
            /// for every CreateSocket call.
            /// </summary>
            private IBrNetworkClientFactory super = new BrNetworkClientFactory();

            public IBrSocket CreateSocket(BrProtocolType protocol)
            {
                return new BrSocketRecorder(super.CreateSocket(protocol));
            }

            public BrDns CreateDns()
            {
                return null;
            }

            public BrTcpClient CreateTcpClient(string hostName, int port)
            {
                return new BrSocketTcpClient(this, hostName, port);
            }

            public BrUdpClient CreateUdpClient(string hostName, int port)
            {
                return new BrSocketUdpClient(this, hostName, port);
            }

            public IBrUdpSocket CreateUdpSocket(BrAddressFamily addressFamily,
                                                BrSocketType   socketType,
                                                BrProtocolType protocolType)
            {
                return null;
            }
        }

        public class BrSocketRecorder : IBrSocket, IDisposable
        {
            /// <summary>
            /// Must be set before any recorder is created, otherwise the constructor throws
            /// IOException. Each recorder writes into its own numbered folder there (1, 2, ...).
            /// </summary>
            public static IBrDirectoryInfo SaveDirectoryBase;
            /// <summary>
            /// Shared by all recorders for the life of the process: the first recorder writes to
            /// folder "1", the next to "2", and so on.
            /// </summary>
            private static int _dirNum = 0;

            private IBrSocket _socket;
            private IBrDirectoryInfo SaveDirectory;
            private SocketDirection _direction = SocketDirection.None;
            /// <summary>
            /// Number of the current send run. It stays 0 until the first send, so receives before
            /// any send land in Receive_0.basedata.
            /// </summary>
            private int Count = 0;
            private IBrFileInfo CurrentSendFile = null;
            private IBrFileInfo CurrentReceivedFile = null;

            public BrSocketRecorder(IBrSocket socket)
            {
                if (SaveDirectoryBase == null)
                    throw new System.IO.IOException("No Directory");
                _dirNum ++;
                SaveDirectory = SaveDirectoryBase.CreateNewFolder(_dirNum.ToString());
                _socket = socket;
            }
            public void Connect(string hostName, int port) => _socket.Connect(hostName, port);
            public void Connect(byte[] ipAddress, int port) => _socket.Connect(ipAddress, port);
            /// <summary>
            /// For example, the calls Send, Send, Receive, Receive, Send write the two sends to
            /// Send_1.basedata and both replies to Receive_1.basedata, and then start
            /// Send_2.basedata.
            /// </summary>
            public int Send(byte[] buffer, int offset, int count)
            {
                if (_direction != SocketDirection.Send || CurrentSendFile == null)
                {
                    Count ++;
                    _direction = SocketDirection.Send;
                    CurrentSendFile = SaveDirectory.CreateNewFile(String.Format("Send_{0}.basedata", Count));
                }
                bool needNewFile = false;
                // The file is reopened on every call and closed by the using block; seeking to the
                // end makes each write an append.
                using (var savedStream = CurrentSendFile.Open(BrFileMode.Open))
                {
                    if (savedStream.Length != 0)
                    {
                        savedStream.Seek(0, System.IO.SeekOrigin.End);
                    }
                    // Once the file has grown past 100,000,000 bytes, this buffer goes to
                    // Send_{Count}.basedata2 instead, and the run continues there. The check
                    // happens before writing, so a file can exceed the limit by one buffer.
                    if (savedStream.Position > 100000000)
                    {
                        needNewFile = true;
                    }
                    else
                    {
                        savedStream.Write(buffer, offset, count);
                    }
                }
                if (needNewFile)
                {
                    CurrentSendFile = SaveDirectory.CreateNewFile(String.Format("Send_{0}.basedata2", Count));
                    using (var savedStream = CurrentSendFile.Open(BrFileMode.Open))
                    {
                        if (savedStream.Length != 0)
                        {
                            savedStream.Seek(0, System.IO.SeekOrigin.End);                            
                        }
                        savedStream.Write(buffer, offset, count);
                    }

                }
                // Recording happens before forwarding, so a buffer whose real send fails is still
                // in the file.
                return _socket.Send(buffer, offset, count);
            }
            public int Receive(byte[] buffer, int byteOffset, int byteCount)
            {
                // The real receive runs first so that only the bytes actually received are
                // recorded; a negative result is returned without touching the files.
                var receivedCount = _socket.Receive(buffer, byteOffset, byteCount);
                if (receivedCount < 0)
                {
                    return receivedCount;
                }
                if (_direction != SocketDirection.Receive || CurrentReceivedFile == null)
                {
                    _direction = SocketDirection.Receive;
                    // Count is not incremented here, so the replies share the number of the send
                    // run before them.
                    CurrentReceivedFile = SaveDirectory.CreateNewFile(String.Format("Receive_{0}.basedata", Count));
                }
                
                using (var savedStream = CurrentReceivedFile.Open(BrFileMode.Open))
                {
                    if (savedStream.Length != 0)
                    {
                        savedStream.Seek(0, System.IO.SeekOrigin.End);
                        
                    }
                    savedStream.Write(buffer, byteOffset, receivedCount);
                }
                return receivedCount;
            }
            /// <summary>
            /// Follows the same recording rules as the offset overload, with the data taken from
            /// the start of the buffer.
            /// </summary>
            public int Receive(byte[] buffer)
            {
                var receivedCount = _socket.Receive(buffer);
                if (receivedCount < 0)
                {
                    return receivedCount;
                }
                if (_direction != SocketDirection.Receive || CurrentReceivedFile == null)
                {
                    _direction = SocketDirection.Receive;
                    CurrentReceivedFile = SaveDirectory.CreateNewFile(String.Format("Receive_{0}.basedata", Count));
                }

                using (var savedStream = CurrentReceivedFile.Open(BrFileMode.Open))
                {
                    if (savedStream.Length != 0)
                    {
                        savedStream.Seek(0, System.IO.SeekOrigin.End);
                    }
                    savedStream.Write(buffer, 0, receivedCount);
                }
                return receivedCount;
            }
            public void Close() => _socket.Close();
            public void Shutdown(BrConnectionDirection connection) => _socket.Shutdown(connection);
            public void SetTimeout(int milisec, BrConnectionDirection connection) => _socket.SetTimeout(milisec, connection);
            /// <summary>
            /// Only the wrapped socket needs releasing, because the recording files are opened and
            /// closed within each call.
            /// </summary>
            public void Dispose() => _socket.Dispose();

            public void SetSocketOption(BrSocketOptionLevel optionLevel, BrSocketOptionName optionName, Object optionValue)
            {

            }
            public void SetSocketOption(BrSocketOptionLevel optionLevel, BrSocketOptionName optionName, int optionValue)
            {

            }
            public void SetSocketOption(BrSocketOptionLevel optionLevel, BrSocketOptionName optionName, byte[] optionValue)
            {

            }
            public void SetSocketOption(BrSocketOptionLevel optionLevel, BrSocketOptionName optionName, Boolean optionValue)
            {

            }
        }
    }
}
