using System;
using System.Threading;

namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// LPR (RFC 1179) client: runs its command over the connection that Connect made.
    /// </summary>
    public abstract class BrLprClient : BrSocketClient
    {
        private readonly BrLprCommand mCommand;

        private bool mCancel;

        protected BrLprClient(BrLprCommand command)
        {
            mCommand = command;
        }

        /// <summary>
        /// The command's state; ErrorPrintConnectionFailure without a connection, ErrorPrintCancelJob
        /// after Cancel, ErrorPrint when the connection fails otherwise.
        /// </summary>
        public BrPrintState Send()
        {
            var connection = GetConnection();
            if (connection == null)
            {
                return BrPrintState.ErrorPrintConnectionFailure;
            }
            try
            {
                var state = mCommand.Send(connection);
                return mCancel ? BrPrintState.ErrorPrintCancelJob : state;
            }
            catch (Exception)
            {
                return mCancel ? BrPrintState.ErrorPrintCancelJob : BrPrintState.ErrorPrint;
            }
        }

        /// <summary>
        /// A forced cancel shuts the connection down; otherwise the command sends its abort.
        /// </summary>
        public override void Cancel(bool force = false)
        {
            mCancel = true;
            mCommand.Cancel(force);
        }

        /// <summary>
        /// The names a job carries in its control file. The job number (three digits, RFC 1179)
        /// is taken in turn when the context is made.
        /// </summary>
        public class LprContext
        {
            private static int sLastJobID = -1;

            private readonly int mJobID = Interlocked.Increment(ref sLastJobID) % 1000;

            public string HostName { get; set; }

            public string User { get; set; }

            public string Document { get; set; }

            /// <summary>
            /// Prints the data file as PostScript ("o") rather than through pr ("p").
            /// </summary>
            public bool PostScriptPrint { get; set; }

            public string getJobIDString()
            {
                return mJobID.ToString("000");
            }
        }
    }
}
