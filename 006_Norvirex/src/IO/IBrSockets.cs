/*
 * Splits socket behaviour into two contracts: IBrSocket for connected stream traffic, which
 * BrSocket implements, and IBrUdpSocket for datagram sending and receiving with explicit remote
 * addresses. Both share the option and shutdown signatures, so callers configure either one the
 * same way.
 */
using System;
using System.Net.Sockets;

using Norvirex.Common.DeviceControl;

namespace Norvirex.IO
{
    // SocketなのにTcpとUdpが混在しているのでTCPとUDPに役割を分割して再定義
    public interface IBrSocket : IDisposable
    {
        // abstract Socket TCP methods
        void Connect(string hostName, int port);
        void Connect(byte[] ipAddress, int port);
        int Send(byte[] buffer, int offset, int count);
        int Receive(byte[] buffer, int byteOffset, int byteCount);
        /// <summary>
        /// Receives into the whole buffer; BrSocket reads from offset 0 up to the buffer's length.
        /// </summary>
        int Receive(byte[] buffer);

        // same interface methods
        void Close();
        void Shutdown(BrConnectionDirection connection);
        /// <summary>
        /// Shortcut over SetSocketOption for receive and send timeouts, given in milliseconds.
        /// </summary>
        void SetTimeout(int milisec, BrConnectionDirection connection);
        void SetSocketOption(BrSocketOptionLevel optionLevel, BrSocketOptionName optionName, object optionValue);
        void SetSocketOption(BrSocketOptionLevel optionLevel, BrSocketOptionName optionName, int optionValue);
        void SetSocketOption(BrSocketOptionLevel optionLevel, BrSocketOptionName optionName, byte[] optionValue);
        void SetSocketOption(BrSocketOptionLevel optionLevel, BrSocketOptionName optionName, bool optionValue);
    }

    // SSDP送信用に抽象Socketにて併記
    public interface IBrUdpSocket : IDisposable
    {
        void Bind(string localIP); // Bind 関数 // Ip : 埋め込む IPアドレス
        //   (int)error        : 0以上:送信したバイト数  0未満:エラーコード
        int SendTo(byte[] buffer, string remoteIP, int remotePort);
        /// <summary>
        /// Remote IP and port are passed by ref, so the implementation can write values back to the
        /// caller.
        /// </summary>
        int ReceiveFrom(byte[] buffer, ref string remoetIP, ref int remotePort);
        // same interface methods
        void SetSocketOption(BrSocketOptionLevel optionLevel, BrSocketOptionName optionName, object optionValue);
        void SetSocketOption(BrSocketOptionLevel optionLevel, BrSocketOptionName optionName, int optionValue);
        void SetSocketOption(BrSocketOptionLevel optionLevel, BrSocketOptionName optionName, byte[] optionValue);
        void SetSocketOption(BrSocketOptionLevel optionLevel, BrSocketOptionName optionName, bool optionValue);
        void Shutdown(BrConnectionDirection dir);
    }
}
