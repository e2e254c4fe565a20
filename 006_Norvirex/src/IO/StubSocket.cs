/*
 * Provides a socket that never touches the network, for replaying recorded sessions.
 * StubSocketFactory hands out BrStubSocket instances and passes itself to the TCP and UDP client
 * wrappers. Sent bytes are written either to Send_N.created files in SendDataCacheDir or to the
 * DeviceReceivedData stream. Replies are read from Receive_N.basedata files in ReceiveDataSetDir,
 * the names SocketRecorder produces, or else from DeviceSentData. The directories, streams and
 * connection-check switch are static, so they must be set before use and are shared by every stub
 * instance.
 */
using System;
using System.Text;
using System.Net.Http.Headers;
using Norvirex.Common.DeviceControl;
using System.IO;

namespace Norvirex.IO
{
    class StubSocket
    {
        public class StubSocketFactory : IBrNetworkClientFactory
        {
            public IBrSocket CreateSocket(BrProtocolType protocol)
            {
                return new BrStubSocket();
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

        public class BrStubSocket : IBrSocket, IDisposable
        {
            public static IBrDirectoryInfo SendDataCacheDir = null;
            public static IBrDirectoryInfo ReceiveDataSetDir = null;
            /// <summary>
            /// Per-instance count of send runs written to SendDataCacheDir. It picks which
            /// Receive_N.basedata file answers, so the Nth recorded request is answered by the Nth
            /// recorded reply.
            /// </summary>
            private int datacount = 0;
            private SocketRecorder.SocketDirection _direction = SocketRecorder.SocketDirection.None;
            private IBrFileInfo CurrentSendFile = null;

            /// <summary>
            /// When true, the first receive after each Connect returns the three bytes of "+OK"
            /// instead of recorded data.
            /// </summary>
            public static bool NeedCheckingConection = true;
            public static Stream DeviceReceivedData = null;
            public static Stream DeviceSentData = null;


            /// <summary>
            /// Set by either Connect overload and cleared by the next receive, so the "+OK" answer
            /// is given once per connect.
            /// </summary>
            bool ConnectingStart = false;
            public void Connect(string hostName, int port)
            {
                ConnectingStart = true;
            }
            public void Connect(byte[] ipAddress, int port)
            {
                ConnectingStart = true;
            }
            public int Send(byte[] buffer, int offset, int count)
            {
                // Without a cache directory, the bytes go straight to DeviceReceivedData, which
                // must then be set. Neither the direction nor datacount changes on that path, so
                // replay keeps reading the stream opened by the first receive.
                if (SendDataCacheDir != null)
                {
                    if (_direction != SocketRecorder.SocketDirection.Send || CurrentSendFile == null)
                    {
                        datacount++;
                        _direction = SocketRecorder.SocketDirection.Send;
                        // A new file is started on each switch from receiving to sending; the
                        // first send creates Send_1.created.
                        CurrentSendFile = SendDataCacheDir.CreateNewFile(String.Format("Send_{0}.created", datacount));
                    }
                    using (var savedStream = CurrentSendFile.Open(BrFileMode.Open))
                    {
                        if (savedStream.Length != 0)
                        {
                            savedStream.Seek(0, System.IO.SeekOrigin.End);
                        }
                        savedStream.Write(buffer, offset, count);
                    }
                }
                else
                {
                    DeviceReceivedData.Write(buffer, offset, count);
                }
                // Always reports count, as if the whole buffer was sent.
                return count;
            }
            public int Receive(byte[] buffer, int byteOffset, int byteCount)
            {
                if (ConnectingStart && NeedCheckingConection)
                {
                    ConnectingStart = false;
                    string str = "+OK";
                    // GetBytes writes the three UTF-8 bytes of "+OK" at byteOffset and returns 3;
                    // the buffer needs room for three bytes from there, or GetBytes throws
                    // ArgumentException.
                    return System.Text.Encoding.UTF8.GetBytes(str, 0, str.Length, buffer, byteOffset);
                }
                // The first receive after a send disposes the previous stream and opens
                // Receive_{datacount}.basedata; later receives read on in it. Without
                // ReceiveDataSetDir, reads continue from DeviceSentData, which must then be set,
                // and Read returns 0 at its end.
                if (ReceiveDataSetDir != null && _direction != SocketRecorder.SocketDirection.Receive)
                {
                    _direction = SocketRecorder.SocketDirection.Receive;
                    // GetFile returns null when the file is absent, and the Open call below then
                    // throws NullReferenceException.
                    var recFile = ReceiveDataSetDir.GetFile(String.Format("Receive_{0}.basedata", datacount));
                    if (DeviceSentData != null)
                    {
                        // The previous reply stream is closed before the next file replaces it.
                        DeviceSentData.Dispose();
                    }
                    DeviceSentData = recFile.Open(BrFileMode.Open);
                }
                // Read returns at most byteCount bytes, and fewer when the stream has less left.
                return DeviceSentData.Read(buffer, byteOffset, byteCount);
            }
            /// <summary>
            /// Follows the same sequence as the offset overload, reading into the whole buffer from
            /// index 0.
            /// </summary>
            public int Receive(byte[] buffer)
            {
                if (ConnectingStart && NeedCheckingConection)
                {
                    ConnectingStart = false;
                    string str = "+OK";
                    return System.Text.Encoding.UTF8.GetBytes(str, 0, str.Length, buffer, 0);
                }
                if (ReceiveDataSetDir != null && _direction != SocketRecorder.SocketDirection.Receive)
                {
                    _direction = SocketRecorder.SocketDirection.Receive;
                    var recFile = ReceiveDataSetDir.GetFile(String.Format("Receive_{0}.basedata", datacount));
                    if (DeviceSentData != null)
                    {
                        DeviceSentData.Dispose();
                    }
                    DeviceSentData = recFile.Open(BrFileMode.Open);
                }
                return DeviceSentData.Read(buffer, 0, buffer.Length);
            }
            public void Close()
            {

            }
            public void Shutdown(BrConnectionDirection connection)
            {

            }
            public void SetTimeout(int milisec, BrConnectionDirection connection)
            {

            }
            /// <summary>
            /// Closes the static reply stream, which every stub instance shares, not just this
            /// instance's.
            /// </summary>
            public void Dispose()
            {
                if (DeviceSentData != null)
                {
                    DeviceSentData.Dispose();
                }
            }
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
