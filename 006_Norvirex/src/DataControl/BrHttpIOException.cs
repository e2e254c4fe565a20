/*
 * An IOException subtype that forwards a message and cause to its base; given only a cause, it
 * reuses that cause's message.
 */
using System;
using System.IO;

namespace Norvirex.DataControl
{
	public class BrHttpIOException : IOException
	{
		public BrHttpIOException(string message, Exception cause) : base(message, cause)
		{
		}

		public BrHttpIOException(string detailMessage) : base(detailMessage)
		{
		}

		public BrHttpIOException(Exception cause) : base(cause.Message, cause)
		{
		}
	}
}
