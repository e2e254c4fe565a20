/*
 * I/O exception for serio requests that carries an optional device or HTTP error code, which
 * defaults to BrSerioControlUtility.INVALID when a constructor is not given one. Every constructor
 * chains to the three-argument form.
 */
using System;

namespace Norvirex.DataControl
{
    public class BrSerioIOException : BrHttpIOException {
        private int errorCode = BrSerioControlUtility.INVALID;

        public BrSerioIOException(string message, Exception cause, int errorCode) : base(message, cause) {
            this.errorCode = errorCode;
        }
        public BrSerioIOException(string message, int errorCode) : this(message, null, errorCode) { }

        public BrSerioIOException(string message, Exception cause) : this(message, cause, BrSerioControlUtility.INVALID) { }
        public BrSerioIOException(string message) : this(message, null, BrSerioControlUtility.INVALID) { }

        public int getErrorCode() {
            return errorCode;
        }

    }
}
