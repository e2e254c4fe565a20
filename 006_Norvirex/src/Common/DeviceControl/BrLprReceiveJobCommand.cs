/*
 * Sends one print job over a connection as an LPR receive-job exchange: a job-start line, then a
 * control file, then a data file. BrLprReceiveJobCommand builds these three sub-commands up front,
 * and Send runs them in order, stopping at the first step that does not succeed. The fixed-size
 * steps wait for a zero acknowledgement byte from the peer after they are written. The data file
 * comes either from a single stream whose length is known, or from a sequence of PDL data blocks
 * whose length is announced as zero. The connection passed to Send is kept so that Cancel can shut
 * it down or send an abort line on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;

namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// Both constructors build the same job-start step, the same control-file step and the same
    /// abort command; they differ only in how the data file is produced.
    /// </summary>
    public class BrLprReceiveJobCommand : BrLprCommand
    {
        /// <summary>
        /// Stream form: the header is built here, so data.GetLength() is read at construction and
        /// must already report the full length.
        /// </summary>
        public BrLprReceiveJobCommand(BrLprClient.LprContext context, IBrReadStream data, IBrProcessCallback callback)
        {
            mCommands = new List<Command>
            {
                new ReceiveJobStart(callback),
                new ReceiveControlFile(context, callback),
                new ReceiveDataFileWithStream(context, data, callback)
            };
            mCancelCommand = new AbortJob(callback);
        }

        /// <summary>
        /// Block form: the data file is announced with length zero and filled from dataBlocks as
        /// GetDataBlock hands them out during Send.
        /// </summary>
        public BrLprReceiveJobCommand(BrLprClient.LprContext context, BrPDLDataBlocks dataBlocks, IBrProcessCallback callback)
        {
            mCommands = new List<Command>
            {
                new ReceiveJobStart(callback),
                new ReceiveControlFile(context, callback),
                new ReceiveDataFileAtAnyTime(context, dataBlocks, callback)
            };
            mCancelCommand = new AbortJob(callback);
        }

        /// <summary>
        /// Runs the sub-commands in list order over one connection. Once a step returns anything
        /// but Success, the later steps are not attempted and that state is returned. If every step
        /// succeeds, the result is Success.
        /// </summary>
        internal override BrPrintState Send(IBrConnection connection)
        {
            // Stored before any sending, so a Cancel issued while Send is running acts on this
            // same connection.
            mConnection = connection;
            BrPrintState state = BrPrintState.Success;
            foreach (var command in mCommands)
            {
                state = command.Send(connection);
                if (state != BrPrintState.Success)
                {
                    break;
                }
            }
            return state;
        }

        /// <summary>
        /// With force, the connection is shut down in both directions. Otherwise the abort line is
        /// written, and Cancel blocks on its acknowledgement like any other step. Before Send has
        /// stored a connection, neither branch does anything.
        /// </summary>
        internal override void Cancel(bool force = false)
        {
            if (force)
            {
                mConnection?.Shutdown(BrConnectionDirection.Both);
            }
            else
            {
                if (mConnection != null)
                {
                    mCancelCommand.Send(mConnection);
                }
            }
        }

        /// <summary>
        /// Set by Send and read by Cancel; it is null until the first Send.
        /// </summary>
        private IBrConnection mConnection;
        /// <summary>
        /// Executed in this order: job start, control file, data file.
        /// </summary>
        private List<Command> mCommands;
        private Command mCancelCommand;

        /// <summary>
        /// Shared base for the protocol steps. It holds the callback and provides the
        /// write-then-acknowledge sequence that the fixed-size steps use.
        /// </summary>
        private abstract class Command
        {
            protected const string UTF8 = "UTF-8";
            protected const string LF = "\n";

            /// <summary>
            /// Number of acknowledgement reads attempted; the same value also sizes the read
            /// buffer.
            /// </summary>
            private const int RETRY_COUNT = 10;
            /// <summary>
            /// Pause in milliseconds after each acknowledgement read that does not succeed.
            /// </summary>
            private const int WAIT_TIME = 200;

            protected IBrProcessCallback mCallback;

            protected Command(IBrProcessCallback callback)
            {
                mCallback = callback;
            }

            internal abstract BrPrintState Send(IBrConnection connection);

            /// <summary>
            /// Reads up to ten bytes and treats a first byte of zero as success. An empty read or a
            /// non-zero first byte leads to another attempt. A socket timeout is also retried,
            /// while any other socket error propagates to the caller. After ten attempts, each
            /// followed by a 200 ms pause, the result is ErrorPrintNoResponse, so a silent peer
            /// costs two seconds plus the read timeouts.
            /// </summary>
            protected BrPrintState checkSendSuccess(IBrConnection connection)
            {
                var buffer = new byte[RETRY_COUNT];
                for (int retry = RETRY_COUNT; retry > 0; retry--)
                {
                    try
                    {
                        if (connection.Read(buffer, 0, buffer.Length) > 0 && buffer[0] == 0)
                        {
                            return BrPrintState.Success;
                        }
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        if (e.SocketErrorCode != System.Net.Sockets.SocketError.TimedOut)
                        {
                            throw;
                        }
                    }
                    System.Threading.Tasks.Task.Delay(WAIT_TIME).Wait();
                }
                return BrPrintState.ErrorPrintNoResponse;
            }

            /// <summary>
            /// Signals liveness, writes the whole array with one Write call and then waits through
            /// checkSendSuccess. Because offset jumps straight to size, the loop body runs once.
            /// </summary>
            protected BrPrintState Send(IBrConnection connection, byte[] data)
            {
                int size = data.Length;
                int offset = 0;
                do
                {
                    mCallback.OnNotifyProcessAlive();
                    connection.Write(data, offset, size);
                    offset += size;
                } while (offset < size);

                return checkSendSuccess(connection);
            }
        }

        /// <summary>
        /// Job-start line: byte 2, the text binary_P1 and a line feed. It is built once in the
        /// constructor and sent unchanged.
        /// </summary>
        private class ReceiveJobStart : Command
        {
            private byte[] mData;

            internal ReceiveJobStart(IBrProcessCallback callback)
                : base(callback)
            {
                using (var memStream = new MemoryStream())
                using (var writer = new BinaryWriter(memStream))
                {
                    writer.Write((byte)2);

                    string data = "binary_P1" + LF;
                    writer.Write(Encoding.UTF8.GetBytes(data));

                    mData = memStream.ToArray();
                }
            }

            internal override BrPrintState Send(IBrConnection connection)
            {
                return base.Send(connection, mData);
            }
        }

        /// <summary>
        /// Abort line: byte 1 followed by a bare line feed. Only Cancel sends it.
        /// </summary>
        private class AbortJob : Command
        {
            private byte[] mData;

            internal AbortJob(IBrProcessCallback callback)
                : base(callback)
            {
                using (var memStream = new MemoryStream())
                using (var writer = new BinaryWriter(memStream))
                {
                    writer.Write((byte)1);

                    string data = LF;
                    writer.Write(Encoding.UTF8.GetBytes(data));

                    mData = memStream.ToArray();
                }
            }

            internal override BrPrintState Send(IBrConnection connection)
            {
                return base.Send(connection, mData);
            }
        }

        /// <summary>
        /// Sends a subcommand header that announces the control file, then the control file itself.
        /// The second write happens only when the header is acknowledged.
        /// </summary>
        private class ReceiveControlFile : Command
        {
            private Header mHeader;
            private byte[] mData;

            internal ReceiveControlFile(BrLprClient.LprContext context, IBrProcessCallback callback)
                : base(callback)
            {
                using (var memStream = new MemoryStream())
                using (var writer = new BinaryWriter(memStream))
                {
                    // Control lines: H for the host and P for the user. These are followed by a
                    // print line naming the data file, U to unlink that file and N for the
                    // document name. The print letter is o when PostScriptPrint is set and p
                    // otherwise, and it joins directly onto the dfA name.
                    string controlFile = "H" + context.HostName + LF;
                    controlFile += "P" + context.User + LF;
                    controlFile += (context.PostScriptPrint ? "o" : "p");
                    // The data-file name is dfA plus the job ID plus the host. It has to match the
                    // name written by the data-file header, because the print and unlink lines
                    // refer to that file.
                    controlFile += "dfA" + context.getJobIDString() + context.HostName + LF;
                    controlFile += "UdfA" + context.getJobIDString() + context.HostName + LF;
                    controlFile += "N" + context.Document + LF;

                    writer.Write(Encoding.UTF8.GetBytes(controlFile));
                    // A zero byte ends the control file; it travels with the text, but the header
                    // count leaves it out.
                    writer.Write((byte)0);

                    mData = memStream.ToArray();

                    // The header is built from the finished byte array, terminator included, so
                    // its count is taken in UTF-8 bytes rather than characters.
                    mHeader = new Header(context, mData);
                }
            }

            internal override BrPrintState Send(IBrConnection connection)
            {
                var state = base.Send(connection, mHeader.mData);
                if (state == BrPrintState.Success)
                {
                    state = base.Send(connection, mData);
                }
                return state;
            }

            internal class Header
            {
                internal byte[] mData;

                internal Header(BrLprClient.LprContext context, byte[] controlFile)
                {
                    using (var memStream = new MemoryStream())
                    using (var writer = new BinaryWriter(memStream))
                    {
                        // Among LPR receive-job subcommands, byte 2 announces a control file.
                        writer.Write((byte)2);

                        // The count is controlFile.Length - 1, which drops the trailing zero byte.
                        // For example, 52 bytes of text plus the terminator give a 53-byte array,
                        // and the header reads 52 cfA followed by the job ID and host.
                        string header = (controlFile.Length - 1) + " cfA" + context.getJobIDString() + context.HostName + LF;
                        writer.Write(Encoding.UTF8.GetBytes(header));

                        mData = memStream.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Data file from a stream: a header that announces the stream length, then the stream
        /// contents in 8 KB pieces, a zero byte, and an acknowledgement.
        /// </summary>
        private class ReceiveDataFileWithStream : Command
        {
            private Header mHeader;
            private IBrReadStream mDataStream;

            internal ReceiveDataFileWithStream(BrLprClient.LprContext context, IBrReadStream dataStream, IBrProcessCallback callback)
                : base(callback)
            {
                mDataStream = dataStream;
                mHeader = new Header(context, mDataStream);
            }

            internal override BrPrintState Send(IBrConnection connection)
            {
                BrPrintState state = base.Send(connection, mHeader.mData);
                if (state == BrPrintState.Success)
                {
                    state = SendData(connection);
                }
                return state;
            }

            /// <summary>
            /// Sends until send reaches the length reported by GetLength, or until Read returns
            /// nothing. Each chunk is written in a loop that advances by the count Write returns,
            /// so partial writes are continued. Progress is 0 at the start, at most 99 while
            /// sending, and 100 only after the acknowledgement.
            /// </summary>
            private BrPrintState SendData(IBrConnection connection)
            {
                const int bufferSize = 8192;
                var buffer = new byte[bufferSize];

                int dataSize = mDataStream.GetLength();

                mCallback?.OnUpdateProcessProgress(0);
                int send = 0;
                do
                {
                    int size = mDataStream.Read(buffer, 0, bufferSize);
                    if (size <= 0)
                    {
                        break;
                    }

                    int offset = 0;
                    do
                    {
                        mCallback.OnNotifyProcessAlive();
                        int wrote = connection.Write(buffer, offset, size - offset);
                        offset += wrote;
                    } while (offset < size);

                    send += size;
                    // The factor of 99 keeps the value below 100. With dataSize 20000, the first
                    // 8192 bytes give 99*8192/20000 = 40, and all bytes give 99.
                    int percent = 99 * send / dataSize;
                    mCallback?.OnUpdateProcessProgress(percent);
                }
                while (send < dataSize);

                // A single zero byte ends the data file; it is written even when the stream ended
                // early.
                buffer[0] = 0;
                connection.Write(buffer, 0, 1);

                // The acknowledgement is waited for only when all data was sent. A short stream or
                // a missing acknowledgement is reported as a failure.
                BrPrintState state = (send >= dataSize) ? checkSendSuccess(connection) : BrPrintState.ErrorPrintCreatePDLFailure;
                if (state != BrPrintState.Success)
                {
                    return state;
                }

                mCallback?.OnUpdateProcessProgress(100);

                return BrPrintState.Success;
            }

            private class Header
            {
                internal byte[] mData;

                internal Header(BrLprClient.LprContext context, IBrReadStream dataStream)
                {
                    using (var memStream = new MemoryStream())
                    using (var writer = new BinaryWriter(memStream))
                    {
                        // Among LPR receive-job subcommands, byte 3 announces a data file.
                        writer.Write((byte)3);

                        // The length is written as decimal text, followed by dfA, the job ID and
                        // the host.
                        string header = dataStream.GetLength() + " dfA" + context.getJobIDString() + context.HostName + LF;
                        writer.Write(Encoding.UTF8.GetBytes(header));

                        mData = memStream.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Data file from PDL data blocks: the header announces zero length, blocks are streamed in
        /// the order GetDataBlock yields them, and EndDataBlock is called after each block.
        /// Progress is reported per page index.
        /// </summary>
        private class ReceiveDataFileAtAnyTime : Command
        {
            internal ReceiveDataFileAtAnyTime(BrLprClient.LprContext context, BrPDLDataBlocks pdlDataBlocks, IBrProcessCallback callback)
                : base(callback)
            {
                _header = new Header(context);
                _pdlDataBlocks = pdlDataBlocks;
            }

            internal override BrPrintState Send(IBrConnection connection)
            {
                BrPrintState state = base.Send(connection, _header.mData);
                if (state == BrPrintState.Success)
                {
                    state = SendData(connection);
                }
                return state;
            }

            /// <summary>
            /// Job blocks are counted but report no progress, while page blocks report progress
            /// against the current page index. The loop ends when GetDataBlock returns null; after
            /// that, the collection's State decides whether the run failed or was cancelled.
            /// </summary>
            private BrPrintState SendData(IBrConnection connection)
            {
                const int bufferSize = 8192;
                var buffer = new byte[bufferSize];

                int page = 0;
                int jobBlockCount = 0;

                try
                {
                    BrPDLDataBlock dataBlock;
                    int pageDataBlockCount = 0;
                    while ((dataBlock = _pdlDataBlocks.GetDataBlock()) != null)
                    {
                        bool isPrintDataBlock = false;
                        dataBlock.Reset();
                        if (dataBlock.IsJobBlock())
                        {
                            ++jobBlockCount;
                        }
                        else
                        {
                            // The counter is zero at the start of each page because it is cleared
                            // once the page's last block has been sent.
                            if(pageDataBlockCount == 0)
                            {
                                // Start of the page, progress 0%
                                mCallback?.OnUpdateProcessProgress(0, page);
                            }
                            isPrintDataBlock = true;
                            ++pageDataBlockCount;
                        }

                        int send = 0;
                        // Reading stops when send reaches this length or when Read returns
                        // nothing.
                        int dataSize = dataBlock.GetLength();
                        do
                        {
                            int size = dataBlock.Read(buffer, 0, bufferSize);
                            if (size <= 0)
                            {
                                break;
                            }

                            int offset = 0;
                            do
                            {
                                mCallback.OnNotifyProcessAlive();
                                // Partial writes are continued from the returned count until the
                                // whole chunk is out.
                                int wrote = connection.Write(buffer, offset, size - offset);
                                offset += wrote;
                            } while (offset < size);

                            send += size;

                            if (isPrintDataBlock)
                            {
                                int percent;

                                if (dataBlock is BrPDLDataBlockFile || dataBlock is BrPDLDataBlockBuffer)
                                {
                                    // File size can't be grasped, progress does not reach 100% until all data blocks are sent.
                                    if (pageDataBlockCount == 1 && dataBlock.IsLastBlockForPage())
                                    {
                                        // There is only one data block in the page, progress follows the sent size.
                                        percent = Convert.ToInt32(100.0 * Convert.ToDouble(send) / dataSize);
                                    }
                                    else
                                    {
                                        // Each preceding data block counts as 10%, capped at 99%.
                                        percent = 10 * (pageDataBlockCount - 1) + 10 * send / dataSize;
                                        // For example, the third block of a page, half sent, gives
                                        // 20 + 5 = 25. From the tenth block's completion onward,
                                        // the value stays at 99.
                                        percent = Math.Min(percent, 99);
                                    }
                                }
                                else
                                {
                                    // Progress reaches 100% when last data block in the page is sent.
                                    percent = Convert.ToInt32(100.0 * Convert.ToDouble(send) / dataSize);
                                }

                                mCallback?.OnUpdateProcessProgress(percent, page);
                            }
                        }
                        while (send < dataSize);

                        if (dataBlock.IsLastBlockForPage())
                        {
                            // FIN of the page (document)
                            mCallback?.OnUpdateProcessProgress(100, page);
                            // Clears the per-page block count and moves to the next page index, so
                            // the next page block reports progress 0 again.
                            pageDataBlockCount = 0;
                            ++page;
                        }
                        // Called for every block, job or page, once its bytes are written.
                        _pdlDataBlocks.EndDataBlock(dataBlock);
                    }

                    // Checked only after the last block: Undefined and the two error states become
                    // ErrorPrintCreatePDLFailure, Cancelled becomes ErrorPrintCancelJob, and any
                    // other state continues to the job-block test.
                    switch (_pdlDataBlocks.State)
                    {
                    case BrPDLDataBlocksErrorState.Undefined:
                    case BrPDLDataBlocksErrorState.ErrorByLowMemory:
                    case BrPDLDataBlocksErrorState.ErrorByInvalidArgument:
                        return BrPrintState.ErrorPrintCreatePDLFailure;
                    case BrPDLDataBlocksErrorState.Cancelled:
                        return BrPrintState.ErrorPrintCancelJob;
                    default:
                        break;
                    }
                }
                catch (System.Net.Sockets.SocketException)
                {
                    // A socket error during any write or during the state check is reported as a
                    // connection failure.
                    return BrPrintState.ErrorPrintConnectionFailure;
                }
                catch (Exception)
                {
                    // Any other exception, including one raised by the data blocks, is reported as
                    // a PDL creation failure.
                    return BrPrintState.ErrorPrintCreatePDLFailure;
                }

                // With more than one job block, output is shut down and the printer's
                // acknowledgement is the result.
                if (jobBlockCount > 1)
                {
                    connection.Shutdown(BrConnectionDirection.Output);
                    return checkSendSuccess(connection);
                }

                // With one job block or none, Success is returned without reading an
                // acknowledgement; no terminating zero byte is written in this path either.
                return BrPrintState.Success;
            }

            private class Header
            {
                internal byte[] mData;

                internal Header(BrLprClient.LprContext context)
                {
                    using (var memStream = new MemoryStream())
                    using (var writer = new BinaryWriter(memStream))
                    {
                        // The length is fixed at zero, so the header reads 0 dfA followed by the
                        // job ID and host.
                        long dataSize = 0;
                        writer.Write((byte)3);

                        string header = dataSize.ToString() + " dfA" + context.getJobIDString() + context.HostName + LF;
                        writer.Write(Encoding.UTF8.GetBytes(header));

                        mData = memStream.ToArray();
                    }
                }
            }

            private Header _header;
            private BrPDLDataBlocks _pdlDataBlocks;
        }
    }
}
