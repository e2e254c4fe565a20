/*
 * Builds the scan request for the scanner and turns the device's streamed reply into page images
 * that are handed to a callback. XCommand supplies the request bytes through toByteArray and
 * parses received bytes in processReceivedResponseImplementation, using either the pre-2010 or the
 * 2010 block format. Parsed blocks go to ScanImageContainer, which writes each page's data, one
 * stream per colour plane, to cache-directory files through PageStore and Page. At a page end the
 * planes are joined into a BrScanImage and reported. With pre-2010 protocols each page takes its
 * own command round, driven by continueCommand and proceedToNextPage.
 */
namespace Norvirex.Common.DeviceControl
{
    using Norvirex.IO;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;

    /// <summary>
    /// Adapts XCommand to the BrScanCommand hooks. It starts in the device-access phase and reports
    /// the status of the final response. It repeats the command while a pre-2010 reply says another
    /// page follows.
    /// </summary>
    public class BrScanCommandExecuteScan : BrScanCommand
    {

        /// <summary>
        /// The single XCommand reused for every round; its page counter and continuation flag carry
        /// over from one round to the next.
        /// </summary>
        private XCommand mCommand;
        private readonly IBrDirectoryInfo cacheDir;

        public BrScanCommandExecuteScan(BrScanCommandContext context, BrScanCommandCallback callback, IBrDirectoryInfo cacheDir)
        {
            // XCommand validates the context in its constructor, so an unsupported mix of mode,
            // duplex, special mode or protocol throws ArgumentException here.
            this.mCommand = new XCommand(context, callback, cacheDir);
            this.cacheDir = cacheDir;
        }

        protected override BrScanCommand.Command getCommand()
        {
            return this.mCommand;
        }

        protected override PhaseType initializeCommand()
        {
            return PhaseType.NeedDeviceAccess;
        }

        protected override BrScanState terminateCommand(Command.CommandResponse result)
        {
            return result.mStatus;
        }

        protected override bool continueCommand(Command.CommandResponse result)
        {
            // PageContinued is set only on the pre-2010 path, after a ThisPageEnd block, so 2010
            // and later protocols always finish in a single round.
            if (result.mSuccess && ((XCommand.XCommandResponse)result).PageContinued)
            {
                // Advances the page index and sets the continuation flag, so the next toByteArray
                // call yields the short continuation request.
                mCommand.proceedToNextPage();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Execute scan commnad.
        /// </summary>
        public class XCommand : Command
        {
            /// <summary>
            /// Progress values reported at the start and at the end of each page; values in between
            /// come from the container's BrValueCoordinator.
            /// </summary>
            private const int PROGRESS_PAGE_START = 0;
            private const int PROGRESS_PAGE_END = 100;

            private const byte X = 0x58;    // 'X'

            /// <summary>
            /// Command parameter.
            /// </summary>
            private BrScanCommandContext    mContext;

            /// <summary>
            /// Receives progress updates, each finished page image and the end-of-job notice from
            /// ScanImageContainer.
            /// </summary>
            private BrScanCommandCallback   mCallback;

            /// <summary>
            /// Set on the first parse of a round and cleared when the round's data ends.
            /// </summary>
            private bool                    mCommandStarted = false;

            /// <summary>
            /// True for ScanProtocol_2010 and every later generation; it selects the block format
            /// and the JPEG progress measure.
            /// </summary>
            private bool                    mProtocolOver2010;

            /// <summary>
            /// One-based page number for pre-2010 protocols, whose blocks carry no page number; it
            /// grows by one per continuation round.
            /// </summary>
            private int                     PageIndexForBefore2010;

            /// <summary>
            /// False for the first round, so the full parameter list is sent; true after
            /// proceedToNextPage, when the request shrinks to escape, 'X' and the end byte.
            /// </summary>
            private bool                    ADFContinue;

            /// <summary>
            /// Collects blocks across calls, because one page's data can be split over several
            /// received chunks.
            /// </summary>
            private ScanImageContainer      mImageContainer;

            public XCommand(BrScanCommandContext context, BrScanCommandCallback callback, IBrDirectoryInfo cacheDir)
            {
                this.mContext    = context;
                this.mCallback   = callback;
                this.ADFContinue = false;
                this.PageIndexForBefore2010 = 1;
                // CompareTo on the enum makes ScanProtocol_2010 itself count as 2010 or later.
                this.mProtocolOver2010 = mContext.scanProtocol.CompareTo(BrScanCommandParameters.BrScanProtocolGeneration.ScanProtocol_2010) >= 0;
                // Must come after mContext and mProtocolOver2010 are set, because the container's
                // constructor reads both to size its progress calculator.
                this.mImageContainer = new ScanImageContainer(this, cacheDir);

                // Validate parameters
                if (context.Mode == BrScanCommandParameters.BrScanMode.C256)
                {
                    throw new System.ArgumentException("This library does not support C256 mode.");
                }

                if (context.scanProtocol < BrScanCommandParameters.BrScanProtocolGeneration.ScanProtocol_2005
                    && context.duplex != Norvirex.Common.Device.BrDuplex.Simplex)
                {
                    throw new System.ArgumentException("The scan protocol before 2005 does not support Duplex Scan.");
                }

                if (context.scanProtocol < BrScanCommandParameters.BrScanProtocolGeneration.ScanProtocol_2009
                    && context.Special != BrScanCommandParameters.BrScanSpecialMode.SpecialNormal)
                {
                    throw new System.ArgumentException("The scan protocol before 2005 does not support Special Mode Scan.");
                }

                if (context.scanProtocol < BrScanCommandParameters.BrScanProtocolGeneration.ScanProtocol_2009)
                {
                    if (context.groundColorCorrectionLevel >= 0)
                    {
                        throw new System.ArgumentException("The scan protocol before 2009 does not support Ground Color Correction.");
                    }

                    // Before 2009 an error-detect list passes only when it is null, empty, or
                    // exactly one entry that is NoDetect; for example {NoDetect} passes, but
                    // {NoDetect, any other value} throws.
                    if (context.detectErrors != null && context.detectErrors.Count > 0)
                    {
                        if (context.detectErrors.Count != 1
                            || !context.detectErrors.Contains(BrScanCommandParameters.BrScanErrorDetect.NoDetect))
                        {
                            throw new System.ArgumentException("The scan protocol before 2009 does not support Error Detect Scan.");

                        }
                    }

                }

            }

            /// <summary>
            /// Called from continueCommand after a page ends and more pages are to come.
            /// </summary>
            internal void proceedToNextPage()
            {
                PageIndexForBefore2010++;
                ADFContinue = true;
            }

            /// <summary>
            /// Command to byte array (command token).
            /// </summary>
            /// <returns>Sending data to device.</returns>
            public override byte[] toByteArray()
            {
                byte[] ret = null;
                try
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // Every request starts with the escape byte and 'X'; only the first round
                        // adds the line feed and the parameter lines.
                        ms.WriteByte(Escape);
                        ms.WriteByte(X);

                        if (!ADFContinue)
                        {
                            ms.WriteByte(LF);

                            // Each parameter is one ASCII line of the form key=value ending in a
                            // newline; a 300 by 600 resolution, for example, writes "R=300,600".
                            string param = string.Format("R={0:D},{1:D}", this.mContext.resolution.Width, this.mContext.resolution.Height) + "\n";
                            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(param);
                            ms.Write(bytes, 0, bytes.Length);

                            // The M line is left out when the mode is AUTO. Mode, compression,
                            // JPEG setting and special mode are written as their enum member
                            // names.
                            if (this.mContext.Mode != BrScanCommandParameters.BrScanMode.AUTO)
                            {
                                param = string.Format("M={0}", this.mContext.Mode.ToString()) + "\n";
                                bytes = System.Text.Encoding.UTF8.GetBytes(param);
                                ms.Write(bytes, 0, bytes.Length);
                            }
                            param = string.Format("C={0}", this.mContext.Compression.ToString()) + "\n";
                            bytes = System.Text.Encoding.UTF8.GetBytes(param);
                            ms.Write(bytes, 0, bytes.Length);

                            // The J line is sent only together with JPEG compression.
                            if (this.mContext.Compression == BrScanCommandParameters.BrScanDataCompression.JPEG)
                            {
                                param = string.Format("J={0}", this.mContext.Jpeg.ToString()) + "\n";
                                bytes = System.Text.Encoding.UTF8.GetBytes(param);
                                ms.Write(bytes, 0, bytes.Length);
                            }

                            param = string.Format("B={0:D}", this.mContext.brightness) + "\n";
                            bytes = System.Text.Encoding.UTF8.GetBytes(param);
                            ms.Write(bytes, 0, bytes.Length);

                            param = string.Format("N={0:D}", this.mContext.contrast) + "\n";
                            bytes = System.Text.Encoding.UTF8.GetBytes(param);
                            ms.Write(bytes, 0, bytes.Length);

                            // Area corners are sent as XStart,YStart,XEnd,YEnd, the same fields
                            // the container subtracts to get image width and height.
                            param = string.Format("A={0:D},{1:D},{2:D},{3:D}", this.mContext.Area.XStart, this.mContext.Area.YStart, this.mContext.Area.XEnd, this.mContext.Area.YEnd) + "\n";
                            bytes = System.Text.Encoding.UTF8.GetBytes(param);
                            ms.Write(bytes, 0, bytes.Length);

                            // The duplex setting is written in the form convertDuplexType returns.
                            param = string.Format("D={0}", convertDuplexType(this.mContext.duplex)) + "\n";
                            bytes = System.Text.Encoding.UTF8.GetBytes(param);
                            ms.Write(bytes, 0, bytes.Length);

                            if (this.mContext.Special != BrScanCommandParameters.BrScanSpecialMode.SpecialNormal)
                            {
                                param = string.Format("S={0}", this.mContext.Special.ToString()) + "\n";
                                bytes = System.Text.Encoding.UTF8.GetBytes(param);
                                ms.Write(bytes, 0, bytes.Length);
                            }

                            // E, G and L lines are written only for protocol 2012 and later.
                            if (this.mContext.scanProtocol >= BrScanCommandParameters.BrScanProtocolGeneration.ScanProtocol_2012)
                            {
                                // A null list sends no E line; otherwise CalculateSum reduces the
                                // whole list to one number.
                                if (this.mContext.detectErrors != null)
                                {
                                    param = String.Format("E={0:D}", BrScanCommandParameters.CalculateSum(this.mContext.detectErrors)) + "\n";
                                    bytes = System.Text.Encoding.UTF8.GetBytes(param);
                                    ms.Write(bytes, 0, bytes.Length);
                                }
                                // A negative level is sent as G=0 with L=0; a level of 3, for
                                // example, sends G=1 and then L=3.
                                if (this.mContext.groundColorCorrectionLevel >= 0)
                                {
                                    param = string.Format("G=1") + "\n";
                                    bytes = System.Text.Encoding.UTF8.GetBytes(param);
                                    ms.Write(bytes, 0, bytes.Length);
                                    param = string.Format("L={0:D}", this.mContext.groundColorCorrectionLevel) + "\n";
                                    bytes = System.Text.Encoding.UTF8.GetBytes(param);
                                    ms.Write(bytes, 0, bytes.Length);
                                }
                                else
                                {
                                    param = string.Format("G=0") + "\n";
                                    bytes = System.Text.Encoding.UTF8.GetBytes(param);
                                    ms.Write(bytes, 0, bytes.Length);
                                    param = string.Format("L=0") + "\n";
                                    bytes = System.Text.Encoding.UTF8.GetBytes(param);
                                    ms.Write(bytes, 0, bytes.Length);
                                }
                            }
                        }
                        // Both the full request and the continuation request end with this byte.
                        ms.WriteByte((byte)0x80);

                        ret = ms.ToArray();
                    }
                }
                catch (Exception ex)
                {
                    string t = ex.Message;
                }

                return ret;
            }

            /// <summary>
            /// When command execute success, this method will be called in order to decode result. 
            /// </summary>
            /// <param name="responseStream">Received response from device.</param>
            /// <returns>Result class .</returns>
            protected override Command.CommandResponse processReceivedResponseImplementation(MemoryStream responseStream)
            {
                if (!this.mCommandStarted)
                {
                    // This block is done only when command started.
                    this.mCommandStarted = true;
                }

                // Start of the block being parsed. It moves forward after each complete block; on
                // a partial block the stream is moved back to it, so those bytes are left unread.
                long initPosition = responseStream.Position;

                // Pre-2010 replies are parsed here; once this loop has consumed everything, the
                // 2010 loop below finds no bytes left and does not run.
                if (!mProtocolOver2010)
                {
                    while (initPosition < responseStream.Length)
                    {
                        ScannedBlockBefore2010 scannedBlockBefore2010;
                        // TryCreate returns false when the stream ends inside a block, and it
                        // throws when the header byte is an error code.
                        if (!ScannedBlockBefore2010.TryCreate(responseStream, out scannedBlockBefore2010))
                        {
                            responseStream.Seek(initPosition, SeekOrigin.Begin);
                            return null;
                        }

                        initPosition = responseStream.Position;
                        // Add may deliver a page and set DataEnded, so a page can finish within
                        // this call.
                        this.mImageContainer.Add(scannedBlockBefore2010);
                    }
                }

                while (initPosition < responseStream.Length)
                {
                    ScannedBlock2010 scannedBlock2010;
                    if (!ScannedBlock2010.TryCreate(responseStream, out scannedBlock2010))
                    {
                        responseStream.Seek(initPosition, SeekOrigin.Begin);
                        return null;
                    }

                    initPosition = responseStream.Position;
                    this.mImageContainer.Add(scannedBlock2010);
                }

                // Until an end marker arrives, no response object is produced. 2010 replies end
                // only at AllPagesEnd; pre-2010 replies end at every page end.
                if (!mImageContainer.DataEnded)
                {
                    return null;
                }

                mCommandStarted = false;

                // continueCommand reads PageContinued to decide whether to start another round.
                return new XCommandResponse()
                {
                    PageContinued = this.mImageContainer.PageContinued,
                };
            }

            /// <summary>
            /// One parsed block: its header, the payload length and the payload bytes; BlockData is
            /// null for full-white and marker blocks.
            /// </summary>
            [Serializable]
            private class ScannedBlock : IDisposable
            {
                internal readonly BlockHeader Header;

                /// <summary>
                /// The byte count read from the stream; for 2010 run-length blocks this is the
                /// packed size, while BlockData holds the unpacked bytes.
                /// </summary>
                internal int Length;

                internal byte[] BlockData;

                protected ScannedBlock(BlockHeader header, int length, byte[] blockData)
                {
                    this.Header = header;
                    this.Length = length;
                    this.BlockData = blockData;
                }

                /// <summary>
                /// Reads one header byte and returns false only at end of stream; BlockHeader
                /// throws on error codes, so parsing stops there with an exception.
                /// </summary>
                protected static bool TryCreateBlockHeader(Stream stream, out BlockHeader result)
                {
                    int b = stream.ReadByte();

                    if (b == -1)
                    {
                        result = null;
                        return false;
                    }

                    result = new BlockHeader(b);
                    return true;
                }

                /// <summary>
                /// Reads a little-endian unsigned value of byteLength bytes after first checking
                /// that all of them are present, so nothing is read on failure; bytes 0x34, 0x12
                /// give 0x1234 = 4660.
                /// </summary>
                protected static bool TryReadInteger(Stream stream, int byteLength, out int result)
                {
                    result = 0;
                    if (stream.Length - stream.Position < byteLength)
                        return false;

                    int cofficient = 1;

                    for (int i = 0; i < byteLength; i++)
                    {
                        int t = (stream.ReadByte() & 0xFF) * cofficient;
                        result += t;

                        cofficient *= 0x100;
                    }
                    return true;
                }

                /// <summary>
                /// Reads exactly length bytes when that many remain; otherwise it reads nothing and
                /// returns false.
                /// </summary>
                protected static bool TryReadDataBlock(Stream stream, int length, out byte[] result)
                {
                    if (stream.Length - stream.Position < length)
                    {
                        result = null;
                        return false;
                    }
                    result = new byte[length];
                    stream.Read(result, 0, length);
                    return true;
                }

                /// <summary>
                /// Drops the payload once its bytes have been written to a page stream; Header,
                /// Length and Extra stay readable.
                /// </summary>
                public void Dispose()
                {
                    BlockData = null;
                }

                [Serializable]
                internal class BlockHeader
                {
                    internal bool FullWhite;

                    internal BrScanCommandParameters.BrScanDataCompression Compression;

                    internal ColorType Color;

                    internal HeaderType Type;

                    internal BrScanState Status;

                    /// <summary>
                    /// Bit 7 clear marks a data block. With bit 5 clear, bits 0-1 give the
                    /// compression, bits 2-4 give the colour, and a clear bit 6 means full white:
                    /// 0x44 gives compression value 0, colour R (1) and FullWhite false. With bit 5
                    /// set the block is JPEG, the colour is bits 2-4 plus 8, and it is never full
                    /// white: 0x24 gives Color24bits (9).
                    /// </summary>
                    internal BlockHeader(int headerByte)
                    {
                        if ((headerByte & 0x80) == 0x00)
                        {
                            int bit0_1 = (headerByte >> 0) & 0x03;
                            int bit2_4 = (headerByte >> 2) & 0x07;
                            int bit6_7 = (headerByte >> 6) & 0x03;

                            if (((headerByte >> 5) & 0x01) == 0)
                            {
                                this.Compression = (BrScanCommandParameters.BrScanDataCompression)bit0_1;
                                this.Color = (ColorType)bit2_4;
                                this.FullWhite = (bit6_7 & 0x01) == 0;
                            }
                            else
                            {
                                this.Compression = BrScanCommandParameters.BrScanDataCompression.JPEG;
                                this.Color = (ColorType)(bit2_4 + 8);
                                this.FullWhite = false;
                            }
                            this.Type = HeaderType.BlockDataHeader;
                            return;
                        }

                        // Bytes with bit 7 set are markers. Any byte not listed, such as 0x83 or
                        // 0x86, goes to analyzeError and is raised as BrScanErrorException with
                        // the resulting state.
                        switch(headerByte)
                        {
                            case 0x80:
                                this.Type = HeaderType.AllPagesEnd;
                                break;

                            case 0x81:
                            case 0x82:
                                this.Type = HeaderType.ThisPageEnd;
                                break;

                            case 0x84:
                                this.Type = HeaderType.NormalOrderBlockPage;
                                break;

                            case 0x85:
                                this.Type = HeaderType.ReverseOrderBlockPage;
                                break;

                            case 0x87:
                                this.Type = HeaderType.EdgeInformation;
                                break;
                            default:
                                {
                                    Status = analyzeError(headerByte);

                                    throw new BrScanErrorException("Error occurred in scanning.", Status);
                                }
                        }
                    }
                }
            }

            /// <summary>
            /// Pre-2010 block layout: a header byte, then, for non-white data blocks only, a
            /// two-byte length and that many payload bytes; markers and full-white blocks have no
            /// payload.
            /// </summary>
            private class ScannedBlockBefore2010 : ScannedBlock
            {
                internal static bool TryCreate(Stream stream, out ScannedBlockBefore2010 result)
                {
                    result = null;
                    BlockHeader resultHeader;

                    if (!TryCreateBlockHeader(stream, out resultHeader))
                    {
                        return false;
                    }

                    int resultLength;
                    byte[] resultData;

                    if (resultHeader.Type == HeaderType.BlockDataHeader
                        && !resultHeader.FullWhite)
                    {
                        if (!TryReadInteger(stream, 2, out resultLength))
                        {
                            return false;
                        }

                        if (resultHeader.Compression == BrScanCommandParameters.BrScanDataCompression.JPEG
                            || resultHeader.Compression == BrScanCommandParameters.BrScanDataCompression.DECOMPRESSED)
                        {
                            if (!TryReadDataBlock(stream, resultLength, out resultData))
                            {
                                return false;
                            }
                        }
                        else if (resultHeader.Compression == BrScanCommandParameters.BrScanDataCompression.RLENGTH)
                        {
                            if (!TryReadDataBlock(stream, resultLength, out resultData))
                                return false;
                        }
                        else
                        {
                            // Any other compression value is treated as a protocol error.
                            throw new BrScanErrorException("Unexpected data format was received.", BrScanState.ErrorScanUnknown);
                        }
                    }
                    else
                    {
                        resultLength = 0;
                        resultData = null;
                    }

                    result = new ScannedBlockBefore2010(resultHeader, resultLength, resultData);
                    return true;
                }

                private ScannedBlockBefore2010(BlockHeader header, int length, byte[] blockData)
                    : base(header, length, blockData)
                {
                }
            }

            /// <summary>
            /// 2010 block layout: a header byte; data, page-end and edge blocks then carry an extra
            /// header; non-white data blocks and edge blocks follow it with a two-byte length and
            /// the payload.
            /// </summary>
            private class ScannedBlock2010 : ScannedBlock
            {
                /// <summary>
                /// Null for AllPagesEnd and for the page-order markers.
                /// </summary>
                internal readonly ExtraHeader Extra;

                internal static bool TryCreate(Stream stream, out ScannedBlock2010 result)
                {
                    result = null;
                    BlockHeader resultHeader;

                    if (!TryCreateBlockHeader(stream, out resultHeader))
                    {
                        return false;
                    }

                    ExtraHeader resultExtra;
                    int resultLength;
                    byte[] resultData;

                    if (resultHeader.Type == HeaderType.BlockDataHeader)
                    {
                        if (!ExtraHeader.TryCreate(stream, out resultExtra))
                        {
                            return false;
                        }

                        if (!resultHeader.FullWhite)
                        {
                            if (!TryReadInteger(stream, 2, out resultLength))
                            {
                                return false;
                            }

                            if (resultHeader.Compression == BrScanCommandParameters.BrScanDataCompression.JPEG
                                || resultHeader.Compression == BrScanCommandParameters.BrScanDataCompression.DECOMPRESSED)
                            {
                                if (!TryReadDataBlock(stream, resultLength, out resultData))
                                {
                                    return false;
                                }
                            }
                            else if (resultHeader.Compression == BrScanCommandParameters.BrScanDataCompression.RLENGTH)
                            {
                                byte[] packedBits;
                                if (!TryReadDataBlock(stream, resultLength, out packedBits))
                                    return false;
                                // Run-length payloads are unpacked by readPackbits here, so
                                // BlockData holds raw image bytes while Length keeps the packed
                                // size that is used for progress.
                                resultData = readPackbits(packedBits);
                            }
                            else
                            {
                                throw new BrScanErrorException("Unexpected data format was received.", BrScanState.ErrorScanUnknown);
                            }
                        }
                        else
                        {
                            resultLength = 0;
                            resultData = null;
                        }
                    }
                    else if (resultHeader.Type == HeaderType.ThisPageEnd)
                    {
                        if (!ExtraHeader.TryCreate(stream, out resultExtra))
                        {
                            return false;
                        }

                        resultLength = 0;
                        resultData = null;
                    }
                    else if (resultHeader.Type == HeaderType.EdgeInformation)
                    {
                        if (!ExtraHeader.TryCreate(stream, out resultExtra))
                        {
                            return false;
                        }

                        if (!TryReadInteger(stream, 2, out resultLength))
                        {
                            return false;
                        }

                        if (!TryReadDataBlock(stream, resultLength, out resultData))
                        {
                            return false;
                        }
                    }
                    else
                    {
                        resultExtra = null;
                        resultLength = 0;
                        resultData = null;
                    }

                    result = new ScannedBlock2010(resultHeader, resultLength, resultData, resultExtra);
                    return true;
                }

                private ScannedBlock2010(BlockHeader header, int length, byte[] blockData, ExtraHeader extraHeader)
                    : base(header, length, blockData)
                {
                    this.Extra = extraHeader;
                }

                /// <summary>
                /// A variable-length header whose first two bytes say how many bytes follow. A
                /// length above 1 adds a two-byte page number, above 2 a status byte, and above 3 a
                /// line count in the remaining bytes. With length 5 the header takes 7 bytes:
                /// length, page, status and a two-byte line count. Fields that are not covered stay
                /// 0.
                /// </summary>
                internal class ExtraHeader
                {
                    internal readonly int Length;
                    internal readonly int PageNumber;
                    internal readonly int StatusCode;
                    internal readonly int LineCounts;
                    private const int ReverseOrderValue = 0x85;

                    public bool ReverseOrder
                    {
                        get
                        {
                            // 0x85 is also the header byte that marks a reverse-order page.
                            return this.StatusCode == ReverseOrderValue;
                        }
                    }

                    internal static bool TryCreate(Stream stream, out ExtraHeader result)
                    {
                        result = null;
                        int resultLength = 0;

                        if (!TryReadInteger(stream, 2, out resultLength))
                        {
                            return false;
                        }

                        int resultPageNumber = 0;
                        int resultStatusCode = 0;
                        int resultLineCount = 0;

                        if (resultLength > 1)
                        {
                            if (!TryReadInteger(stream, 2, out resultPageNumber))
                            {
                                return false;
                            }

                            if (resultLength > 2)
                            {
                                if (!TryReadInteger(stream, 1, out resultStatusCode))
                                    return false;

                                if (resultLength > 3)
                                {
                                    if (!TryReadInteger(stream, (resultLength - 3), out resultLineCount))
                                        return false;
                                }
                                else
                                {
                                    resultLineCount = 0;
                                }
                            }
                        }

                        result = new ExtraHeader(resultLength,
                                                    resultPageNumber,
                                                    resultStatusCode,
                                                    resultLineCount);
                        return true;
                    }

                    private ExtraHeader(int length, int pageNumber, int statusCode, int lineCounts)
                    {
                        this.Length = length;
                        this.PageNumber = pageNumber;
                        this.StatusCode = statusCode;
                        this.LineCounts = lineCounts;
                    }
                }
            }

            /// <summary>
            /// オブジェクト生成数を最小限に抑えたProgress処理
            /// メタとなる値(ToTal)とそれが存在するPage番号を用いて0～精度までのprogressを返す
            /// </summary>
            private class ProgressContainer
            {
                private const int START_VALUE = 0;
                private const int END_VALUE = 100;
                private Dictionary<int, int> mProgress = new Dictionary<int, int>();
                internal ProgressContainer()
                {

                }

                /// <summary>
                /// With add set, the value is added to the page's stored value; without it, only a
                /// larger value replaces the stored one, so a page's value never decreases. With
                /// add, 100 then 50 stores 150; without add, 100 then 80 keeps 100.
                /// </summary>
                internal void updateProgress(int pageIndex, int currentValue, bool add)
                {
                    if (mProgress.ContainsKey(pageIndex) && add)
                    {
                        currentValue += mProgress[pageIndex];
                    }
                    if (!mProgress.ContainsKey(pageIndex))
                    {
                        mProgress.Add(pageIndex, currentValue);
                    }
                    else if (currentValue > mProgress[pageIndex])
                    {
                        mProgress[pageIndex] = currentValue;
                    }
                }
                /// <summary>
                /// Removes a finished page so that later pages no longer pick up its value.
                /// </summary>
                internal void popProgress(int pageIndex)
                {
                    if (mProgress.ContainsKey(pageIndex))
                    {
                        mProgress.Remove(pageIndex);
                    }
                }

                /// <summary>
                /// Walks the keys in the dictionary's enumeration order and uses the first page
                /// number lower than pageIndex; if there is none, it uses the page's own value, or
                /// 0 if that is absent. With pages 1 and 2 both stored, a query for page 2 returns
                /// page 1's value until page 1 is popped.
                /// </summary>
                internal int getCurrentProgress(int pageIndex)
                {
                    int key = pageIndex;
                    foreach (int pagenum in mProgress.Keys)
                    {
                        if (pagenum < pageIndex)
                        {
                            key = pagenum;
                            break;
                        }
                    }
                    if (mProgress.ContainsKey(key))
                    {
                        return mProgress[key];
                    }
                    return START_VALUE;
                }

            }

            /// <summary>
            /// Minimal stream surface shared by in-memory and file-backed storage for one colour
            /// plane.
            /// </summary>
            private interface IMyStream : IDisposable
            {
                void Write(byte[] bytes, int offset, int length);

                long Length { get; }

                void CopyTo(Stream destination);

                void Seek(long offset, SeekOrigin origin);
            }

            /// <summary>
            /// Keeps a plane in memory behind a 4096-byte buffer.
            /// </summary>
            private class MyMemoryStream : IMyStream
            {
                private const int BufferSize = 4096;

                private readonly Stream stream =
                    new BufferedStream(new MemoryStream(), BufferSize);

                public long Length { get { return stream.Length; } }

                public void CopyTo(Stream destination)
                {
                    stream.CopyTo(destination);
                }

                public void Dispose()
                {
                    stream.Dispose();
                }

                public void Seek(long offset, SeekOrigin origin)
                {
                    stream.Seek(offset, origin);
                }

                public void Write(byte[] bytes, int offset, int length)
                {
                    stream.Write(bytes, offset, length);
                }
            }

            /// <summary>
            /// Keeps a plane in a cache file that is deleted when this object is disposed.
            /// </summary>
            private class MyFileStream : IMyStream
            {
                private const int BufferSize = 4096;
                private readonly IBrFileInfo fileInfo;
                private readonly Stream fileStream;
                private bool disposedValue;

                public MyFileStream(IBrFileInfo fileInfo)
                {
                    this.fileInfo = fileInfo;
                    // OpenOrCreate opens an existing file at that path if there is one; Page
                    // passes a file from CreateNewFile with a random name.
                    this.fileStream = new BufferedStream(fileInfo.Open(BrFileMode.OpenOrCreate), BufferSize);
                }

                public void Write(byte[] bytes, int offset, int length)
                {
                    this.fileStream.Write(bytes, 0, bytes.Length);
                }

                public long Length { get { return fileStream.Length; } }

                public void CopyTo(Stream destination)
                {
                    this.fileStream.CopyTo(destination);
                }

                public void Seek(long offset, SeekOrigin origin)
                {
                    this.fileStream.Seek(offset, origin);
                }

                /// <summary>
                /// Flushes, closes and deletes the cache file once; errors from these steps are
                /// ignored, and later calls do nothing.
                /// </summary>
                protected virtual void Dispose(bool disposing)
                {
                    if (!disposedValue)
                    {
                        if (disposing)
                        {
                            try
                            {
                                this.fileStream.Flush();
                                this.fileStream.Dispose();
                                this.fileInfo.Delete();
                            }
                            catch { }
                        }

                        disposedValue = true;
                    }
                }

                public void Dispose()
                {
                    Dispose(true);
                }
            }

            /// <summary>
            /// Accumulates one page: one stream per colour plane, plus the stride, format and line
            /// count learned from its blocks.
            /// </summary>
            private class Page : IDisposable
            {
                private readonly BrScanCommandParameters.BrScanMode scanMode;

                private readonly IBrDirectoryInfo cacheDir;

                public int BlockCount { get; private set; }

                public int LineCount { get; private set; }

                public bool JpegCompression { get; private set; }

                public int Stride { get; private set; }

                private byte[] fullWhiteBytes;

                /// <summary>
                /// A row of 0xFF bytes, Stride long, rebuilt only when Stride changes; it stands in
                /// for full-white blocks and is empty while Stride is still 0.
                /// </summary>
                private byte[] FullWhiteBytes
                {
                    get
                    {
                        if (fullWhiteBytes == null || fullWhiteBytes.Length != Stride)
                        {
                            fullWhiteBytes = new byte[Stride];

                            byte white = (byte)0xFF;

                            for (var i = 0; i < fullWhiteBytes.Length; i++)
                            {
                                fullWhiteBytes[i] = white;
                            }
                        }

                        return fullWhiteBytes;
                    }
                }

                public BrScanCommandParameters.BrScanImageDataFormat Format { get; private set; }


                /// <summary>
                /// Blocks sent as R, G and B planes land in three streams; every other colour uses
                /// one stream.
                /// </summary>
                private readonly Dictionary<ColorType, IMyStream> streamDict =
                    new Dictionary<ColorType, IMyStream>();

                private bool disposedValue;

                public Page(BrScanCommandParameters.BrScanMode scanMode,
                    IBrDirectoryInfo cacheDir)
                {
                    this.scanMode = scanMode;
                    this.cacheDir = cacheDir;
                }

                /// <summary>
                /// Holds the page lock while updating the streams and counters.
                /// </summary>
                public void Add(ScannedBlock block)
                {
                    lock (this)
                    {
                        // The first block with payload fixes Stride to its length and chooses the
                        // format; later blocks change neither. A full-white block that arrives
                        // before this writes nothing, because FullWhiteBytes is empty until Stride
                        // is set.
                        if (block.BlockData != null && block.BlockData.Length != 0 && Stride == 0)
                        {
                            JpegCompression = block.Header.Compression == BrScanCommandParameters.BrScanDataCompression.JPEG;
                            Stride = block.BlockData.Length;

                            if (JpegCompression)
                            {
                                Format = BrScanCommandParameters.BrScanImageDataFormat.Jpeg;
                            }
                            else
                            {
                                // R, G and B planes map to Bitmap_R_G_B_24; BGR asks the converter
                                // for its true variant, and every other colour for its false
                                // variant.
                                switch (block.Header.Color)
                                {
                                    case ColorType.R:
                                    case ColorType.G:
                                    case ColorType.B:
                                        Format = BrScanCommandParameters.BrScanImageDataFormat.Bitmap_R_G_B_24;
                                        break;
                                    case ColorType.BGR:
                                        Format = BrScanCommandParameters.ConvertScanModeToScanImageDataFormat(scanMode, true);
                                        break;
                                    default:
                                        Format = BrScanCommandParameters.ConvertScanModeToScanImageDataFormat(scanMode, false);
                                        break;
                                }
                            }
                        }

                        if (!streamDict.TryGetValue(block.Header.Color, out var stream))
                        {
                            stream = CreateStream();
                            streamDict[block.Header.Color] = stream;
                        }

                        // A full-white block writes one row of white in place of a payload.
                        byte[] writeBytes = block.Header.FullWhite ? FullWhiteBytes : block.BlockData;

                        stream.Write(writeBytes, 0, writeBytes.Length);

                        // LineCount ends up as the line count of the last 2010 block added;
                        // pre-2010 blocks leave it at 0.
                        if (block is ScannedBlock2010)
                        {
                            LineCount = (block as ScannedBlock2010).Extra.LineCounts;
                        }

                        BlockCount++;
                    }
                }

                /// <summary>
                /// Each plane gets its own file in the cache directory, with a random name.
                /// </summary>
                private IMyStream CreateStream()
                {
                    return new MyFileStream(this.cacheDir.CreateNewFile(Path.GetRandomFileName()));
                }

                /// <summary>
                /// Joins the planes into one array. A single plane is copied as it is; otherwise R,
                /// G and B must all exist with equal lengths and are appended R, then G, then B.
                /// Anything else, including no planes at all, throws. The streams are disposed,
                /// which deletes their files, and the map is cleared, so a second call throws.
                /// </summary>
                public byte[] CreateBuffer()
                {
                    byte[] buffer = null;

                    using (var ms = new MemoryStream())
                    {
                        if (streamDict.Count == 1)
                        {
                            var kv = streamDict.First();
                            using (var stream = kv.Value)
                            {
                                stream.Seek(0, SeekOrigin.Begin);
                                stream.CopyTo(ms);
                            }
                        }
                        else if (streamDict.TryGetValue(ColorType.R, out var r)
                        && streamDict.TryGetValue(ColorType.G, out var g)
                        && streamDict.TryGetValue(ColorType.B, out var b)
                        && r.Length == g.Length && g.Length == b.Length)
                        {
                            using (r)
                            using (g)
                            using (b)
                            {
                                r.Seek(0, SeekOrigin.Begin);
                                r.CopyTo(ms);
                                g.Seek(0, SeekOrigin.Begin);
                                g.CopyTo(ms);
                                b.Seek(0, SeekOrigin.Begin);
                                b.CopyTo(ms);
                            }
                        }
                        else
                        {
                            throw new BrScanErrorException("Error occurred in scanning.", BrScanState.ErrorScanUnknown);
                        }

                        ms.Seek(0, SeekOrigin.Begin);

                        buffer = ms.ToArray();

                        streamDict.Clear();
                    }

                    GC.Collect();

                    return buffer;
                }
                /// <summary>
                /// Disposes any plane streams that CreateBuffer has not already consumed; repeated
                /// calls do nothing.
                /// </summary>
                protected virtual void Dispose(bool disposing)
                {
                    if (!disposedValue)
                    {
                        if (disposing)
                        {
                            foreach (var stream in streamDict.Values)
                            {
                                stream.Dispose();
                            }
                        }

                        this.disposedValue = true;
                    }
                }
                public void Dispose()
                {
                    Dispose(true);
                }
            }

            /// <summary>
            /// Maps page numbers to Page objects, creating each on first use, so blocks for several
            /// page numbers can be open at once.
            /// </summary>
            private class PageStore : IDisposable
            {
                private readonly Dictionary<int, Page> pageDict =
                   new Dictionary<int, Page>();

                private readonly BrScanCommandParameters.BrScanMode scanMode;

                private readonly IBrDirectoryInfo cacheDir;

                private bool disposedValue;

                public PageStore(BrScanCommandParameters.BrScanMode scanMode,
                    IBrDirectoryInfo cacheDir)
                {
                    this.scanMode = scanMode;
                    this.cacheDir = cacheDir;
                }

                public void Add(int pageNum, ScannedBlock block)
                {
                    lock (this)
                    {
                        if (!pageDict.TryGetValue(pageNum, out var page))
                        {
                            page = new Page(scanMode, cacheDir);
                            pageDict[pageNum] = page;
                        }

                        page.Add(block);
                    }
                }

                /// <summary>
                /// Used to detect the first data block of a page.
                /// </summary>
                public bool HasPage(int pageNum)
                {
                    return pageDict.Keys.Contains(pageNum);
                }

                /// <summary>
                /// Returns null for a page that never received a data block.
                /// </summary>
                public Page GetPage(int pageNum)
                {
                    if (!pageDict.ContainsKey(pageNum))
                    {
                        // illigal number
                        return null;
                    }
                    return pageDict[pageNum];
                }

                /// <summary>
                /// Disposes every page still held; pages already disposed at their page end ignore
                /// the second call.
                /// </summary>
                protected virtual void Dispose(bool disposing)
                {
                    if (!disposedValue)
                    {
                        if (disposing)
                        {
                            foreach (var page in pageDict.Values)
                            {
                                page.Dispose();
                            }
                        }

                        this.disposedValue = true;
                    }
                }
                public void Dispose()
                {
                    Dispose(true);
                }
            }

            /// <summary>
            /// Turns parsed blocks into progress reports and finished page images. The 2010
            /// overload takes page numbers from each block's extra header and ends only at
            /// AllPagesEnd. The pre-2010 overload uses the command's page counter and treats every
            /// page end as the end of a round.
            /// </summary>
            private class ScanImageContainer : IDisposable
            {
                /// <summary>
                /// Range given to BrValueCoordinator for progress within a page; the value 100 is
                /// sent separately when a page ends.
                /// </summary>
                private const int PROGRESS_RANGE = 99;

                private readonly PageStore store;

                private readonly Norvirex.Common.Util.BrValueCoordinator mProgressCalculator;

                private readonly ProgressContainer mProgressContainer;

                private readonly IBrDirectoryInfo cacheDir;

                /// <summary>
                /// Read by processReceivedResponseImplementation to decide whether a response is
                /// ready.
                /// </summary>
                internal bool DataEnded = false;

                /// <summary>
                /// Set only by the pre-2010 overload: true after ThisPageEnd and false after
                /// AllPagesEnd.
                /// </summary>
                internal bool PageContinued = false;

                /// <summary>
                /// Corner data per page number, filled by edge blocks and attached when that page
                /// ends; a page without an entry gets null.
                /// </summary>
                internal Dictionary<int, BrScanImage.ImageCornerInfo> EdgeCoordinates = new Dictionary<int, BrScanImage.ImageCornerInfo>();

                /// <summary>
                /// Set by a pre-2010 ReverseOrderBlockPage marker and cleared when a new round
                /// starts.
                /// </summary>
                private bool ContainerReverseOrder;

                /// <summary>
                /// Running byte count of the current pre-2010 page.
                /// </summary>
                private int mCurrentValue;

                private XCommand mParent;
                /// <summary>
                /// Pages delivered on the 2010 path; the count is passed to OnScanAllPagesEnd.
                /// </summary>
                private int totalPages;
                private bool disposedValue;

                internal ScanImageContainer(XCommand parent, IBrDirectoryInfo cacheDir)
                {
                    this.mParent = parent;
                    this.DataEnded = false;
                    this.PageContinued = false;
                    this.totalPages = 0;
                    mProgressCalculator = CreateProgressCalculator();
                    mProgressContainer = new ProgressContainer();
                    store = new PageStore(mParent.mContext.Mode, cacheDir);
                    this.cacheDir = cacheDir;
                }

                /// <summary>
                /// Sets the size that BrValueCoordinator maps onto PROGRESS_RANGE. Non-JPEG uses
                /// width*height/8 of the area: an area of 0..800 by 0..1000 gives 100000, set
                /// against summed block lengths. JPEG uses the area height on 2010 and later, set
                /// against line counts, and width*height before 2010.
                /// </summary>
                private Util.BrValueCoordinator CreateProgressCalculator()
                {
                    int width = mParent.mContext.Area.XEnd - mParent.mContext.Area.XStart;
                    int height = mParent.mContext.Area.YEnd - mParent.mContext.Area.YStart;
                    int maxdata;
                    if (mParent.mContext.Compression != BrScanCommandParameters.BrScanDataCompression.JPEG)
                    {
                        maxdata = width * height / 8;
                    }
                    else
                    {
                        if (mParent.mProtocolOver2010)
                        {
                            maxdata = this.getHeight();
                        }
                        else
                        {
                            maxdata = width * height;
                        }
                    }
                    return new Util.BrValueCoordinator(maxdata, PROGRESS_RANGE);
                }

                /// <summary>
                /// Handles one 2010 block. Data blocks update progress; ThisPageEnd builds and
                /// reports the image; AllPagesEnd reports the total and sets DataEnded; edge blocks
                /// store corner data. Order markers are ignored.
                /// </summary>
                internal void Add(ScannedBlock2010 blockData)
                {
                    if (blockData.Header.Type == HeaderType.BlockDataHeader)
                    {
                        var currentPageNumber = blockData.Extra.PageNumber;
                        // The first data block of a page reports progress 0 for that page.
                        if (!this.store.HasPage(currentPageNumber))
                        {
                            mParent.mCallback.OnUpdateProcessProgress(PROGRESS_PAGE_START, currentPageNumber);
                        }

                        this.store.Add(currentPageNumber, blockData);

                        // store.Add has already written the payload to the page stream; Length and
                        // Extra are still read below.
                        blockData.Dispose();

                        // JPEG progress follows the highest line count seen so far; other modes
                        // add up payload lengths.
                        if (this.mParent.mContext.Compression == BrScanCommandParameters.BrScanDataCompression.JPEG)
                        {
                            mProgressContainer.updateProgress(currentPageNumber, blockData.Extra.LineCounts, false);
                        }
                        else
                        {
                            mProgressContainer.updateProgress(currentPageNumber, blockData.Length, true);
                        }

                        mParent.mCallback.OnUpdateProcessProgress(mProgressCalculator.coordinateValueInRange(mProgressContainer.getCurrentProgress(currentPageNumber)), currentPageNumber);
                    }
                    else if (blockData.Header.Type == HeaderType.ThisPageEnd)
                    {
                        var currentPageNumber = blockData.Extra.PageNumber;

                        Page page = this.store.GetPage(currentPageNumber);
                        // Joins the planes and deletes their files before the image is built.
                        byte[] buffer = page.CreateBuffer();
                        // Edge data must arrive before this page end to be attached.
                        BrScanImage.ImageCornerInfo coord = EdgeCoordinates.ContainsKey(currentPageNumber) ? EdgeCoordinates[currentPageNumber] : null;

                        BrScanImage scanImage = new BrScanImage();
                        scanImage.LineCount = page.LineCount;
                        scanImage.PageIndex = currentPageNumber;
                        scanImage.ReverseOrder = blockData.Extra.ReverseOrder;
                        scanImage.Width = this.getWidth();
                        scanImage.Height = this.getHeight();
                        scanImage.Stride = page.Stride;
                        scanImage.Format = page.Format;
                        scanImage.Data = buffer;
                        scanImage.documentSize = mParent.mContext.documentSize;
                        scanImage.RealScanWidth = mParent.mContext.realScanSize.Width;
                        scanImage.RealScanHeight = mParent.mContext.realScanSize.Height;
                        scanImage.CornerInfo = coord;

                        // Closes any remaining plane streams; the page object stays in the store.
                        page.Dispose();

                        mParent.mCallback.OnUpdateProcessProgress(PROGRESS_PAGE_END, currentPageNumber);
                        mParent.mCallback.OnScanImageRead(scanImage);
                        // Dropping this entry stops getCurrentProgress for later pages from
                        // picking up this page's value.
                        mProgressContainer.popProgress(currentPageNumber);
                        totalPages++;

                    }
                    else if (blockData.Header.Type == HeaderType.AllPagesEnd)
                    {
                        // totalPages counts the pages delivered in this job; DataEnded then lets
                        // processReceivedResponseImplementation return its response.
                        mParent.mCallback.OnScanAllPagesEnd(totalPages);
                        this.DataEnded = true;
                    }
                    else if (blockData.Header.Type == HeaderType.EdgeInformation)
                    {
                        try
                        {
                            // The payload holds eight four-byte values, 32 bytes in all, read in
                            // order: left-top, right-top, left-bottom, right-bottom, with x before
                            // y.
                            using (MemoryStream ms_edge = new MemoryStream(blockData.BlockData))
                            {
                                BrScanImage.ImageCornerInfo imageCorner = new BrScanImage.ImageCornerInfo();
                                imageCorner.LeftTopX = readInteger(ms_edge, 4);
                                imageCorner.LeftTopY = readInteger(ms_edge, 4);
                                imageCorner.RightTopX = readInteger(ms_edge, 4);
                                imageCorner.RightTopY = readInteger(ms_edge, 4);
                                imageCorner.LeftBottomX = readInteger(ms_edge, 4);
                                imageCorner.LeftBottomY = readInteger(ms_edge, 4);
                                imageCorner.RightBottomX = readInteger(ms_edge, 4);
                                imageCorner.RightBottomY = readInteger(ms_edge, 4);

                                // Dictionary.Add throws on a second edge block for the same page;
                                // that and any other exception here are rethrown as
                                // BrScanErrorException with ErrorScanUnknown.
                                EdgeCoordinates.Add(blockData.Extra.PageNumber, imageCorner);
                            }
                        }
                        catch (Exception edgeException)
                        {
                            throw new BrScanErrorException(edgeException.Message, BrScanState.ErrorScanUnknown);
                        }
                    }
                }

                /// <summary>
                /// Handles one pre-2010 block; the page number comes from PageIndexForBefore2010
                /// because these blocks carry none.
                /// </summary>
                internal void Add(ScannedBlockBefore2010 blockData)
                {
                    // If DataEnded is still set from the previous page end, this block starts a
                    // new round, so page state is reset and the page start is reported. The very
                    // first round skips this, since DataEnded starts false.
                    if (DataEnded)
                    {
                        this.DataEnded = false;
                        this.mParent.mCallback.OnUpdateProcessProgress(PROGRESS_PAGE_START, this.mParent.PageIndexForBefore2010);
                        this.ContainerReverseOrder = false;
                        this.mCurrentValue = 0;
                    }

                    var currentPageNumber = this.mParent.PageIndexForBefore2010;

                    if (blockData.Header.Type == HeaderType.BlockDataHeader)
                    {
                        this.store.Add(currentPageNumber, blockData);
                        // Full-white blocks add nothing here, because their BlockData is null.
                        this.mCurrentValue += blockData.BlockData != null ? blockData.BlockData.Length : 0;
                        // The running total is passed without add, so the stored value rises along
                        // with it.
                        this.mProgressContainer.updateProgress(this.mParent.PageIndexForBefore2010, this.mCurrentValue, false);
                        this.mParent.mCallback.OnUpdateProcessProgress(mProgressCalculator.coordinateValueInRange(this.mProgressContainer.getCurrentProgress(this.mParent.PageIndexForBefore2010)), this.mParent.PageIndexForBefore2010);
                    }
                    else if (blockData.Header.Type == HeaderType.ThisPageEnd || blockData.Header.Type == HeaderType.AllPagesEnd)
                    {
                        Page page = this.store.GetPage(currentPageNumber);
                        byte[] buffer = page.CreateBuffer();

                        BrScanImage scanImage = new BrScanImage();
                        // Pre-2010 blocks carry no line count, so -1 is reported; no corner data
                        // exists on this path.
                        scanImage.LineCount = -1;
                        scanImage.PageIndex = this.mParent.PageIndexForBefore2010;
                        scanImage.ReverseOrder = ContainerReverseOrder;
                        scanImage.Width = this.getWidth();
                        scanImage.Height = this.getHeight();
                        scanImage.Stride = page.Stride;
                        scanImage.Format = page.Format;
                        scanImage.Data = buffer;
                        scanImage.documentSize = mParent.mContext.documentSize;
                        scanImage.RealScanWidth = mParent.mContext.realScanSize.Width;
                        scanImage.RealScanHeight = mParent.mContext.realScanSize.Height;
                        scanImage.CornerInfo = null;

                        page.Dispose();

                        this.mParent.mCallback.OnUpdateProcessProgress(PROGRESS_PAGE_END, this.mParent.PageIndexForBefore2010);
                        this.mParent.mCallback.OnScanImageRead(scanImage);

                        if (blockData.Header.Type == HeaderType.AllPagesEnd)
                        {
                            // Reports the current one-based page index as the number of pages.
                            this.mParent.mCallback.OnScanAllPagesEnd(scanImage.PageIndex);
                        }

                        this.DataEnded = true;
                        // PageContinued tells continueCommand to start another round; the next
                        // page's progress is reported as starting at 0 right away.
                        this.PageContinued = blockData.Header.Type == HeaderType.ThisPageEnd;
                        if (this.PageContinued)
                        {
                            this.mProgressContainer.popProgress(this.mParent.PageIndexForBefore2010);
                            this.mParent.mCallback.OnUpdateProcessProgress(PROGRESS_PAGE_START, this.mParent.PageIndexForBefore2010 + 1);
                        }
                    }
                    else if (blockData.Header.Type == HeaderType.ReverseOrderBlockPage)
                    {
                        this.ContainerReverseOrder = true;
                    }
                }

                /// <summary>
                /// Width and height come from the requested area rather than from the received
                /// data; XStart 100 and XEnd 2580, for example, give 2480.
                /// </summary>
                private int getWidth()
                {
                    return mParent.mContext.Area.XEnd - mParent.mContext.Area.XStart;
                }

                private int getHeight()
                {
                    return mParent.mContext.Area.YEnd - mParent.mContext.Area.YStart;
                }
                /// <summary>
                /// Disposes the store once, ignoring any errors.
                /// </summary>
                protected virtual void Dispose(bool disposing)
                {
                    if (!disposedValue)
                    {
                        if (disposing)
                        {
                            try
                            {
                                store.Dispose();
                            }
                            catch { }
                        }

                        disposedValue = true;
                    }
                }
                public void Dispose()
                {
                    Dispose(true);
                }
            }

            /// <summary>
            /// Keeps blocks out of memory by serialising each one with DataContractSerializer to
            /// its own file in the system temp folder, named "ScannedBlock_" plus a random name.
            /// Reading back by index or by enumeration deserialises a new object each time.
            /// </summary>
            private class BrScannedBlockStoredList<T> : IEnumerable where T : ScannedBlock
            {
                /// <summary>
                /// Appends the file path to the list; the return value is always 0.
                /// </summary>
                public int Store(T obj)
                {
                    string path = Serialize(obj, nameof(ScannedBlock));
                    storedFileList.Add(path);
                    return 0;
                }

                public IEnumerator GetEnumerator()
                {
                    foreach (var path in storedFileList)
                    {
                        yield return Deserialize(path);
                    }
                }

                private List<String> storedFileList = new List<String>();

                public int Count => storedFileList.Count;

                public T this[int key]
                {
                    get
                    {
                        return Deserialize(storedFileList[key]);
                    }
                }

                /// <summary>
                /// Deletes every stored file, ignoring failures, then forgets the paths.
                /// </summary>
                public void Clear()
                {
                    foreach (var path in storedFileList)
                    {
                        try
                        {
                            File.Delete(path);
                        }
                        catch { }
                    }

                    storedFileList.Clear();
                }

                private static T Deserialize(string filepath)
                {
                    using (var fileStream = new FileStream(filepath, FileMode.Open, FileAccess.Read))
                    {
                        var serializer = new DataContractSerializer(typeof(T));
                        var obj = serializer.ReadObject(fileStream) as T;
                        return obj;
                    }
                }

                private static string Serialize(T obj, string namebody = nameof(ScannedBlock))
                {
                    // CreateNew makes the write fail rather than overwrite an existing file of the
                    // same name.
                    string path = Path.Combine(Path.GetTempPath(), namebody + "_" + Path.GetRandomFileName());

                    using (var fileStream = new FileStream(path, FileMode.CreateNew, FileAccess.ReadWrite))
                    {
                        var serializer = new DataContractSerializer(typeof(T));

                        serializer.WriteObject(fileStream, obj);
                    }

                    return path;

                }
            }

            /// <summary>
            /// Values 0-7 come straight from bits 2-4 of a non-JPEG data header; JPEG headers add 8
            /// to those bits, and only 8 and 9 have names here.
            /// </summary>
            private enum ColorType : int
            {
                Monochrome = 0,
                R = 1,
                G = 2,
                B = 3,
                RGB = 4,
                BGR = 5,
                ColorIndices16 = 6,
                ColorIndices256 = 7,

                TrueGray8bits = 8,
                Color24bits = 9,
            };

            /// <summary>
            /// Kind of block as decoded by BlockHeader; ThisPageEnd covers both 0x81 and 0x82.
            /// </summary>
            private enum HeaderType : int
            {
                BlockDataHeader = 0,
                AllPagesEnd = 1,
                ThisPageEnd = 2,
                NormalOrderBlockPage = 3,
                ReverseOrderBlockPage = 4,
                StatusCode = 5,
                EdgeInformation = 6,
            };

            /// <summary>
            /// Result of one XCommand round; PageContinued is true only when a pre-2010 round ended
            /// with ThisPageEnd.
            /// </summary>
            public class XCommandResponse : CommandResponse
            {
                public bool PageContinued;
            }
        }
    }
}
