/*
 * Exception subclass with four constructors that pass through to Exception; the one taking only an
 * inner exception reuses that exception's Message as its own.
 */
using System;

namespace Norvirex.DataControl
{
    public class BrPhoenixFormatException : Exception
    {
        public BrPhoenixFormatException(String detailMessage) : base(detailMessage)
        {
        }

        public BrPhoenixFormatException(String detailMessage, Exception throwable) : base(detailMessage, throwable)
        {
        }

        public BrPhoenixFormatException(Exception throwable) : base(throwable.Message, throwable)
        {
        }

        public BrPhoenixFormatException()
        {
        }
    }
}
