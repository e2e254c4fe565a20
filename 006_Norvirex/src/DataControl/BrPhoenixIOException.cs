/*
 * Subclass of BrSerioIOException whose three constructors pass message, cause and error code
 * straight to the base, adding no state.
 */
using System;

namespace Norvirex.DataControl
{
    public class BrPhoenixIOException : BrSerioIOException
    {
        public BrPhoenixIOException(String detailMessage) : base(detailMessage)
        {
        }

        public BrPhoenixIOException(String message, Exception cause) : base(message, cause)
        {
        }

        public BrPhoenixIOException(String message, Exception cause, int errorCode) : base(message, cause, errorCode)
        {
        }
    }
}
