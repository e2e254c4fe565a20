using System;
using System.IO;

namespace Norvirex.IO
{
    /// <summary>
    /// A TCP client over a socket from the given factory, so that the Record and Stub socket
    /// modes keep and replay its traffic like any socket's. It connects when made.
    /// </summary>
    class BrSocketTcpClient : BrTcpClient
    {
        private readonly IBrSocket _socket;

        internal BrSocketTcpClient(IBrNetworkClientFactory factory, string hostName, int port)
            : base(hostName, port)
        {
            _socket = factory.CreateSocket(BrProtocolType.Tcp);
            _socket.Connect(hostName, port);
        }

        public override Stream GetStream()
        {
            return new SocketStream(_socket);
        }

        public override void Close()
        {
            _socket.Close();
        }

        /// <summary>
        /// Reads are the socket's receives and writes its sends; no seeking.
        /// </summary>
        private class SocketStream : Stream
        {
            private readonly IBrSocket _socket;

            internal SocketStream(IBrSocket socket)
            {
                _socket = socket;
            }

            public override bool CanRead => true;
            public override bool CanSeek => false;
            public override bool CanWrite => true;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

            public override int Read(byte[] buffer, int offset, int count)
            {
                return _socket.Receive(buffer, offset, count);
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                while (count > 0)
                {
                    var sent = _socket.Send(buffer, offset, count);
                    offset += sent;
                    count -= sent;
                }
            }

            public override void Flush() { }
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
        }
    }

    /// <summary>
    /// A UDP client over a socket from the given factory, sending to the endpoint it was made for.
    /// </summary>
    class BrSocketUdpClient : BrUdpClient
    {
        private readonly IBrSocket _socket;

        internal BrSocketUdpClient(IBrNetworkClientFactory factory, string hostName, int port)
            : base(hostName, port)
        {
            _socket = factory.CreateSocket(BrProtocolType.Udp);
            _socket.Connect(hostName, port);
        }

        internal override int Send(byte[] dgram, int bytes)
        {
            return _socket.Send(dgram, 0, bytes);
        }
    }
}
