/*
 * Process-wide socket mode switch; the static field reads None until something assigns it.
 */
using System;

namespace Norvirex.Environment
{
    internal enum SocketMode
    {
        None = 0,
        Stub = 1,
        Record = 2,
    }

    internal static class Stub
    {
        public static SocketMode SOCKET_MODE;
    }
}
