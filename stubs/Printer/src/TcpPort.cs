// Stand-in for the vendor's network printer: the accept loop that its TCP ports share.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Printer
{
    /// <summary>
    /// A TCP port on 127.0.0.1 (0 takes a free port) whose connections each get a thread of their
    /// own, until disposed.
    /// </summary>
    public abstract class TcpPort : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly string _name;

        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        protected TcpPort(int port, string name)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _name = name;
        }

        protected void Run()
        {
            _listener.Start();
            new Thread(Accept) { IsBackground = true, Name = _name }.Start();
        }

        protected abstract void Serve(TcpClient client);

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var client = _listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true, Name = _name + " session" }.Start();
                }
            }
            catch (SocketException)
            {
                // Stopped by Dispose.
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
                // Stopped before the first accept.
            }
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
