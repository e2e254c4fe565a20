/*
 * Drives one request and response exchange with a scanner over a connection. commit asks the
 * subclass whether device access is needed. If it is, commit writes the command bytes, then keeps
 * reading and feeding each read to the Command until a response object appears or empty reads run
 * out. It repeats these rounds while continueCommand agrees and finally lets terminateCommand
 * produce the state. A Command keeps the unparsed tail of the received bytes as residue and
 * prepends it to the next read, so a response split across reads is parsed once it is complete. A
 * parser signals incomplete data by throwing InsufficientResponseException, which can carry a
 * rollback position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// A subclass decides whether device access is needed, which Command to send, when to send it
    /// again and how the last response maps to a final state; commit and Command hold the transport
    /// and buffering logic.
    /// </summary>
    public abstract class BrScanCommand
    {
        /// <summary>
        /// 読み込みのリトライ上限。
        /// </summary>
        private const int READ_RETRY_COUNT = 180;

        /// <summary>
        /// 読み込みのリトライ間隔（ミリ秒単位）。
        /// </summary>
        private const int READ_TIME_WAIT = 500;


        /// <summary>
        /// Get command.
        /// </summary>
        /// <returns>コマンド。</returns>
        protected abstract Command getCommand();

        /// <summary>
        /// Prepare for accessing to device.
        /// </summary>
        /// <returns>デバイスアクセス準備の状態</returns>
        protected abstract PhaseType initializeCommand();

        /// <summary>
        /// 終了処理を行う。
        /// </summary>
        /// <param name="result">実行結果。</param>
        /// <returns>最終状態。</returns>
        protected abstract BrScanState terminateCommand(Command.CommandResponse result);

        /// <summary>
        /// プロトコルがワーク領域を持っている場合は、commit() ループの終了を判定に用いられる。
        /// <para>true を返すと ループ継続</para>
        /// </summary>
        /// <param name="result">実行結果。</param>
        /// <returns>継続の場合 true。</returns>
        protected abstract bool continueCommand(Command.CommandResponse result);

        /// <summary>
        /// Protocol State Type
        /// </summary>
        protected enum PhaseType
        {
            /// <summary>
            /// まだコンテキストに貯めるだけの状態
            /// <para>デバイスへのリクエストは送らない・送れない状態</para>
            /// </summary>
            ProcessJustContext,
            /// <summary>
            /// デバイスへリクエストを送る状態
            /// </summary>
            NeedDeviceAccess
        }

        /// <summary>
        /// Control command class.
        /// </summary>
        public abstract class Command
        {
            #region MEMBER VARIABLES ///////////////////////////////////////////////////
            /// <summary>
            /// charset.
            /// </summary>
            protected const string UTF8 = "UTF-8";

            /// <summary>
            /// Escape.
            /// </summary>
            protected const byte Escape = 0x1B;

            /// <summary>
            /// Terminate mark In OTPR command.          
            /// </summary>
            protected const byte Terminator = 0x80;

            /// <summary>
            /// LF.
            /// </summary>
            protected const byte LF = 0x0A;

            /// <summary>
            /// 未処理の受信データ。
            /// </summary>
            private System.IO.MemoryStream mResidueBuffer;
            #endregion /////////////////////////////////////////////////// MEMBER VARIABLES

            #region MEMBER FUNCTIONS ///////////////////////////////////////////////////

            /// <summary>
            /// Convert to byte array.
            /// </summary>
            /// <returns>Command byte array.</returns>
            public abstract byte[] toByteArray();

            /// <summary>
            /// メモリ領域に格納されたデータ列を解析し、適切なレスポンスを応答する。
            /// </summary>
            /// <param name="responseStream">受信ストリーム。</param>
            /// <returns>コマンドの応答。データ受信が未完了の場合はnullを返す。</returns>
            protected abstract CommandResponse processReceivedResponseImplementation(System.IO.MemoryStream responseStream);

            /// <summary>
            /// コンストラクタ。
            /// </summary>
            protected Command()
            {
                // Residue starts empty, so the first received chunk is parsed on its own.
                mResidueBuffer = new System.IO.MemoryStream();
            }

            /// <summary>
            /// Disposeパターン実装用メソッド。
            /// </summary>
            private void dispose()
            {
                // Drops any held residue after an error response, so bytes from a failed exchange
                // are not prepended to the next one.
                disposeUnprocessedBuffer();
            }

            /// <summary>
            /// 受信ストリームから受信したデータを解析し、適切なレスポンスを応答する。
            /// </summary>
            /// <param name="stream">受信した内容が格納されているストリーム。</param>
            /// <returns>コマンドの応答。データ受信が未完了の場合はnullを返す。</returns>
            internal CommandResponse processReceivedResponse(System.IO.Stream stream)
            {
                // The stream is copied from its current position to its end, placed after any
                // residue.
                return this.innerProcessReceivedResponse(() => { return this.createCurrentResponseStream(stream); });
            }

            /// <summary>
            /// バイト配列から受信したデータを解析し、適切なレスポンスを応答する。
            /// </summary>
            /// <param name="buffer">受信した内容が格納されているバイト配列。</param>
            /// <param name="bufferOffset">受信した内容が記録されているbufferオフセット値。</param>
            /// <param name="bufferCount">受信した内容が記録されているbuffer要素数。</param>
            /// <returns>コマンドの応答。データ受信が未完了の場合はnullを返す。</returns>
            internal CommandResponse processReceivedResponse(byte[] buffer, int bufferOffset, int bufferCount)
            {
                // Only bufferCount bytes from bufferOffset are taken; commit passes the raw read
                // count, which can be zero.
                return this.innerProcessReceivedResponse(() => { return this.createCurrentResponseStream(buffer, bufferOffset, bufferCount); });
            }

            /// <summary>
            /// 受信ストリームから受信したデータを解析し、適切なレスポンスを応答する。
            /// <para>ストリームを入力して返す関数はその後実行されるコレクション操作上でDisposeされることは予期していない。</para>
            /// </summary>
            /// <param name="createStreamFunc">受信した内容が格納されているストリームの入力関数。</param>
            /// <returns>コマンドの応答。データ受信が未完了の場合はnullを返す。</returns>
            private CommandResponse innerProcessReceivedResponse(Func<System.IO.MemoryStream> createStreamFunc)
            {
                System.IO.MemoryStream receiveStream = null;
                try
                {
                    // Building the stream consumes and clears the previous residue, so from here
                    // on mResidueBuffer is null until it is set again below.
                    receiveStream = createStreamFunc();
                    var result = processReceivedResponseImplementation(receiveStream);
                    // Bytes the parser left unread are kept by storing this stream itself,
                    // position included, so the next call resumes where parsing stopped. This
                    // happens whether or not a response was produced.
                    if (receiveStream.Length - receiveStream.Position > 0)
                    {
                        storeUnprocessedBuffer(receiveStream);
                    }
                    if (result != null)
                    {
                        return result;
                    }
                    else
                    {
                        // 処理完了に必要なデータが受信できていない。
                        return null;
                    }
                }
                catch (InsufficientResponseException exception)
                {
                    // データの切れ目など
                    var streamArray = receiveStream.ToArray();

                    // 未処理部分いずれかが存在した場合は保存する。
                    // ロールバック位置以降であれば有効なバッファを抽出する必要がある。
                    if (receiveStream.Length > exception.mRollbackPosition)
                    {
                        // Only bytes from the rollback position on are kept, copied into a fresh
                        // stream. With the default position 0, all received data, earlier residue
                        // included, is parsed again from its start next time. For example, with 10
                        // bytes and a rollback at 4, six bytes are kept; with a rollback at or
                        // past the end, nothing is kept.
                        storeUnprocessedBuffer(streamArray, exception.mRollbackPosition, streamArray.Length - exception.mRollbackPosition);
                    }

                    // レスポンスがまだ必要とされる状態で終了する
                    return null;
                }
                catch (BrScanErrorException e)
                {
                    // A device-reported error becomes a failed response carrying the exception's
                    // message and state; because it is non-null, commit stops reading.
                    CommandResponse result = new CommandResponse();
                    result.mSuccess = false;
                    result.mErrorMessage = e.Message;
                    result.mStatus = e.error();
                    dispose();
                    return result;
                }
                catch (Exception e)
                {
                    // その他例外。
                    // 主に通信断絶など起こりえる。
                    CommandResponse result = new CommandResponse();
                    // Any other failure maps to ErrorScanUnknown with the exception message.
                    result.mSuccess = false;
                    result.mErrorMessage = e.Message;
                    result.mStatus = BrScanState.ErrorScanUnknown;
                    dispose();
                    return result;
                }
            }

            /// <summary>
            /// Dispose Residue Buffer.
            /// </summary>
            private void disposeUnprocessedBuffer()
            {
                storeUnprocessedBuffer(null);
            }

            /// <summary>
            /// 未処理ストリーム(参照)している保留データの置き換え処理。
            /// </summary>
            /// <param name="memoryStream">残存内容が格納されているストリーム。</param>
            private void storeUnprocessedBuffer(System.IO.MemoryStream memoryStream)
            {
                // The old residue is disposed before it is replaced, and passing null simply
                // clears it.
                mResidueBuffer?.Dispose();
                mResidueBuffer = memoryStream;
            }

            /// <summary>
            /// 未処理ストリーム(コピー)の保留データの置き換え処理。
            /// </summary>
            /// <param name="residueBuffer">残存内容が格納されているバイト配列。</param>
            /// <param name="bufferOffset">残存内容が記録されているbufferオフセット値。</param>
            /// <param name="bufferCount">残存内容が記録されているbuffer要素数。</param>
            private void storeUnprocessedBuffer(byte[] residueBuffer, int bufferOffset, int bufferCount)
            {
                // At its only call site the residue is already null, cleared by
                // createCurrentResponseStream. The copy is rewound to 0 so that parsing starts at
                // its first byte.
                mResidueBuffer = new System.IO.MemoryStream();
                mResidueBuffer.Write(residueBuffer, bufferOffset, bufferCount);
                mResidueBuffer.Seek(0, SeekOrigin.Begin);
            }

            /// <summary>
            /// 前回未処理バッファと受信した制御コードからストリームを作成する処理。
            /// </summary>
            /// <param name="responseBuffer">制御コードが格納されているバイト配列。</param>
            /// <param name="bufferOffset">制御コードが記録されているbufferオフセット値。</param>
            /// <param name="bufferCount">制御コードが記録されているbuffer要素数。</param>
            /// <returns>メモリ上に格納されたストリーム。</returns>
            private System.IO.MemoryStream createCurrentResponseStream(byte[] responseBuffer, int bufferOffset, int bufferCount)
            {
                // The capacity uses the residue's full Length, but CopyTo copies only from its
                // current position. A residue stored mid-parse therefore contributes just its
                // unread bytes.
                int prevResidueLength = (int)(mResidueBuffer?.Length ?? 0);
                var stream = new System.IO.MemoryStream(prevResidueLength + bufferCount);
                if (prevResidueLength > 0)
                {
                    // 前回残存情報を保存している場合、そのまま内容をカレントバッファに流し込む。
                    mResidueBuffer.CopyTo(stream);
                }

                // The residue is disposed after its bytes are copied, so each residue byte is
                // parsed into at most one combined stream.
                disposeUnprocessedBuffer();

                // 受信したのデータをカレントバッファに流し込む。
                stream.Write(responseBuffer, bufferOffset, bufferCount);
                // Rewound so the parser reads the residue bytes first, then the new bytes.
                stream.Seek(0, SeekOrigin.Begin);

                return stream;
            }

            /// <summary>
            /// 前回未処理バッファと受信した制御コードからストリームを作成する処理。
            /// </summary>
            /// <param name="stream">制御コードが格納されているストリーム。</param>
            /// <returns>メモリ上に格納されたストリーム。</returns>
            private System.IO.MemoryStream createCurrentResponseStream(System.IO.Stream stream)
            {
                // Here the capacity counts only unread residue bytes and unread input bytes; the
                // input stream has to support Length and Position.
                int prevResidueLength = (mResidueBuffer != null) ? (int)(mResidueBuffer.Length - mResidueBuffer.Position) : 0;
                var memstream = new System.IO.MemoryStream(prevResidueLength + (int)(stream.Length - stream.Position));
                if (prevResidueLength > 0)
                {
                    // 前回残存情報を保存している場合、そのまま内容をカレントバッファに流し込む。
                    mResidueBuffer.CopyTo(memstream);
                }

                disposeUnprocessedBuffer();

                // 受信したのデータをカレントバッファに流し込む。
                stream.CopyTo(memstream);
                memstream.Seek(0, SeekOrigin.Begin);

                return memstream;
            }

            /// <summary>
            /// Parse scanner error data to ScanState.
            /// </summary>
            /// <param name="data">Error data.</param>
            /// <returns>Error state.</returns>
            protected static BrScanState analyzeError(int data)
            {
                // Maps a device error code to a scan state. Several codes share one state; for
                // example, 0xC4 and 0xC7 both give ErrorScanCoverOpen. Any unlisted code,
                // including 0, yields ErrorScanUnknown.
                BrScanState state = BrScanState.ErrorScanUnknown;
                switch (data)
                {
                    case 0xC3:
                        state = BrScanState.ErrorScanDocumentJam;
                        break;
                    case 0xC4:
                    case 0xC7:
                        state = BrScanState.ErrorScanCoverOpen;
                        break;
                    case 0xC5:
                        state = BrScanState.ErrorScanScannerBusy;
                        break;
                    case 0xC6:
                        state = BrScanState.ErrorScanDeviceMemoryFull;
                        break;
                    case 0xC9:
                        state = BrScanState.ErrorScanSecureLock;
                        break;
                    case 0xE8:
                        state = BrScanState.ErrorScanADFCoverOpen;
                        break;
                    case 0xC8:
                        state = BrScanState.ErrorScanDuplexSizeTooLarge;
                        break;
                    case 0xEA:
                        state = BrScanState.ErrorScanMultiFeed;
                        break;
                    case 0xCA:
                        state = BrScanState.ErrorScanFBCoverOpen;
                        break;
                    case 0xCB:
                    case 0xCD:
                        state = BrScanState.ErrorScanCardTrayOpen;
                        break;
                    case 0xCC:
                    case 0xCE:
                        state = BrScanState.ErrorScanCardTrayClose;
                        break;
                    case 0xC2:
                        state = BrScanState.ErrorScanNoPaper;
                        break;
                    case 0x83:
                        state = BrScanState.ErrorScanCancelAcknowledged;
                        break;
                    case 0x86:
                        state = BrScanState.ErrorScanStopKeyPressed;
                        break;
                    case 0xD0:
                        state = BrScanState.ErrorScanInvalidCommand;
                        break;
                    case 0xD1:
                        state = BrScanState.ErrorScanLongPaperUnavailable;
                        break;
                    case 0xD2:
                        state = BrScanState.ErrorScanInvalidSelector;
                        break;
                    case 0xD3:
                        state = BrScanState.ErrorScanBothADFandCardSlotHaveDocuments;
                        break;
                    case 0xD4:
                        state = BrScanState.ErrorScanFunctionUnavaliableByDeviceMode;
                        break;
                    case 0xE5:
                    case 0xE6:
                    case 0xE7:
                        state = BrScanState.ErrorScanSensorErr;
                        break;
                    case 0xEB:
                        state = BrScanState.ErrorScanTopCoverOpenDuringCardSlotScanning;
                        break;
                    case 0xEC:
                        state = BrScanState.ErrorScanTopCoverOpenBeforeCardSlotScanning;
                        break;
                    case 0xED:
                        state = BrScanState.ErrorScanCardInsertDuringADFScanning;
                        break;
                    case 0xEE:
                        state = BrScanState.ErrorScanNoCardInCardSlot;
                        break;
                    case 0xEF:
                        state = BrScanState.ErrorScanJamInCardSlot;
                        break;
                    default:
                        state = BrScanState.ErrorScanUnknown;
                        break;
                }
                return state;
            }

            /// <summary>
            /// ストリームから符号なし整数値を読み取る。
            /// <para>リトルエンディアンとして読み取る</para>
            /// <para>32bit以下を想定する</para>
            /// </summary>
            /// <param name="stream">読み込みストリーム。</param>
            /// <param name="byteLength">読み込むバイト値を指定する。</param>
            /// <returns>読み込んだ整数値。</returns>
            protected static int readInteger(System.IO.MemoryStream stream, int byteLength)
            {
                // The check happens before anything is consumed and throws with rollback 0, so the
                // whole buffered response is kept and parsed again once more bytes arrive.
                if (stream.Length - stream.Position < byteLength)
                {
                    throw new InsufficientResponseException();
                }

                int value = 0;
                int radix = 1;
                // リトルエンディアン
                for (int i = 0; i < byteLength; i++)
                {
                    // Bytes are little-endian: 0x34 then 0x12 gives 0x34 + 0x12*0x100 = 4660. With
                    // four bytes and a last byte of 0x80 or more, the int wraps to a negative
                    // value.
                    int i1 = stream.ReadByte() & 0xff;
                    value += i1 * radix;
                    radix *= 0x100;
                }
                return value;
            }

            /// <summary>
            /// ストリームから指定されたバイト数のデータを読み取る。
            /// </summary>
            /// <param name="stream">読み込みストリーム。</param>
            /// <param name="length">読み込むバイト数。</param>
            /// <returns>読み込んだブロックデータ</returns>
            protected static byte[] readDataBlock(System.IO.MemoryStream stream, int length)
            {
                // As with readInteger, a short stream throws with rollback 0 before any byte is
                // taken.
                if (stream.Length - stream.Position < length)
                {
                    throw new InsufficientResponseException();
                }

                byte[] block = new byte[length];
                // After the availability check, a MemoryStream returns all length bytes in this
                // one Read.
                stream.Read(block, 0, length);
                return block;
            }


            /// <summary>
            /// ビットマップの段ごと繰り返しをwindows標準形式に変換する。
            /// </summary>
            /// <param name="packbits">packbits 圧縮されたビットマップデータ。</param>
            /// <returns>変換されたビットマップデータ。</returns>
            protected static byte[] readPackbits(byte[] packbits)
            {
                using (var memStream = new MemoryStream())
                {
                    int offset = 0;
                    while (offset < packbits.Length)
                    {
                        int seriesCount = 0;
                        int value = packbits[offset++] & 0xff;
                        // A header below 0x80 copies the next value+1 bytes literally; for
                        // example, header 0x02 copies three bytes. A literal count that reaches
                        // past the array end makes Write throw.
                        if (value < 0x80)
                        {
                            seriesCount = value + 1;
                            memStream.Write(packbits, offset, seriesCount);
                            offset += seriesCount;
                        }
                        else
                        {
                            // Otherwise the next byte is repeated (0xFF - value) + 2 times: 0xFF
                            // repeats it twice, 0xFE three times and 0x80 129 times. A repeat
                            // header with no data byte after it throws IndexOutOfRangeException.
                            seriesCount = (0xff - value) + 2;
                            var data = packbits[offset++];
                            for (int i = 0; i < seriesCount; ++i)
                            {
                                memStream.WriteByte(data);
                            }
                        }
                    }
                    return memStream.ToArray();
                }
            }

            protected static string convertDuplexType(Norvirex.Common.Device.BrDuplex type)
            {
                string duplex = "SIN";
                // Every duplex value other than Simplex becomes DUP.
                if (type != Norvirex.Common.Device.BrDuplex.Simplex)
                {
                    duplex = "DUP";
                }
                return duplex;
            }

            /// <summary>
            /// byteの配列に格納されている値を読み取る。
            /// リトルエンディアンとして読み取る
            /// 32bit以下を想定する
            /// </summary>
            /// <param name="data">byteの配列に格納されている値</param>
            /// <param name="offset">読み取る開始位置</param>
            /// <param name="length">16進数の場合は1byteの倍数</param>
            /// <returns>読み込んだ整数値。</returns>
            protected static int readByteBlockToInteger(byte[] data, int offset, int length)
            {
                // Array counterpart of readInteger, with no length check. For example, bytes 0x10
                // and 0x27 give 0x10 + 0x27*0x100 = 10000. Reading past the array throws
                // IndexOutOfRangeException instead of InsufficientResponseException.
                int value = 0;

                for (int i = 0; i < length; i++)
                {
                    int i1 = data[i + offset];
                    int radix = (int)Math.Pow(0x100, (i));
                    value += i1 * radix;
                }

                return value;
            }
            #endregion /////////////////////////////////////////////////// MEMBER FUNCTIONS

            /// <summary>
            /// Command complete state container.
            /// </summary>
            public class CommandResponse
            {
                /// <summary>
                /// Success flag.
                /// </summary>
                public bool mSuccess { get; set; }

                /// <summary>
                /// Error message.
                /// </summary>
                public string mErrorMessage { get; set; }

                /// <summary>
                /// Command state.
                /// </summary>
                public BrScanState mStatus { get; set; }

                /// <summary>
                /// Constructor.
                /// </summary>
                public CommandResponse()
                {
                    // A bare new CommandResponse reports success; the error paths override all
                    // three fields.
                    mSuccess = true;
                    mErrorMessage = "";
                    mStatus = BrScanState.Success;
                }
            }



            /// <summary>
            /// 処理が完了する最低限のデータが受信できていないことを知らせるための例外クラス。
            /// </summary>
            protected class InsufficientResponseException : Exception
            {
                /// <summary>
                /// ストリームロールバック位置。
                /// </summary>
                internal int mRollbackPosition;


                /// <summary>
                /// 最低限のデータが受信できていないことを知らせるための例外クラス。
                /// </summary>
                internal InsufficientResponseException()
                {
                    // Rollback 0 means everything received so far is kept and parsed again.
                    mRollbackPosition = 0;
                }

                /// <summary>
                /// ロールバック位置を指定して、最低限のデータが受信できていないことを知らせるための例外クラスのインスタンスを初期化する。
                /// </summary>
                /// <param name="pos">ロールバック位置。</param>
                internal InsufficientResponseException(int pos)
                {
                    // pos is a byte offset into the combined residue-plus-new stream; bytes before
                    // it count as consumed and are dropped.
                    mRollbackPosition = pos;
                }
            }
        }

        /// <summary>
        /// Command commit.
        /// </summary>
        /// <param name="sock">Socket.</param>
        /// <returns>State.</returns>
        public virtual BrScanState commit(IBrConnection sock)
        {
            // Stays null when initializeCommand returns ProcessJustContext, so terminateCommand
            // receives null in that case.
            Command.CommandResponse res = null;

            // コンテキスト処理のみなら送信操作を行う必要はない
            if (initializeCommand() == PhaseType.NeedDeviceAccess)
            {
                // The same Command object serves every round, so its residue carries across
                // rounds. Rounds repeat while continueCommand(res) returns true.
                Command cmd = getCommand();
                do
                {
                    // The request bytes are rebuilt and written in full at the start of each
                    // round.
                    var buffer = cmd.toByteArray();
                    sock.Write(buffer, 0, buffer.Length);

                    // We don't require particular size of the response.
                    // Processing afterwards has to be separated (like cover close).
                    int count = 0;
                    int retry_count = 0;
                    // A new 64 KB buffer for each round; each read's count bytes go to the
                    // Command, which joins them with its residue.
                    byte[] readBuffer = new byte[65535];
                    // The loop ends on a non-null response, on retry exhaustion, or when Read
                    // returns a negative count. In that last case res keeps the value it already
                    // had, which is null in the first round.
                    while ((count = sock.Read(readBuffer, 0, readBuffer.Length)) >= 0)
                    {
                        // Zero-byte reads are passed on too, so held residue is parsed again on
                        // every empty poll.
                        res = cmd.processReceivedResponse(readBuffer, 0, count);
                        if (res != null)
                        {
                            break;
                        }

                        // ソケットよりデータを読み込めなかった場合、リトライを行う。
                        // 待ち時間を置いても、通信データの受け渡しが行われない場合は処理を終了する。
                        if (count == 0)
                        {
                            // Empty reads fail only once retry_count exceeds 180. The 182nd
                            // consecutive empty read gives up after 181 waits of 500 ms, about
                            // 90.5 seconds.
                            if (READ_RETRY_COUNT < retry_count)
                            {
                                res = new Command.CommandResponse()
                                {
                                    mStatus = BrScanState.ErrorScanConnectionFailure,
                                    mErrorMessage = "Read to connection has failed.",
                                    mSuccess = false,
                                };
                                break;
                            }
                            retry_count++;

                            System.Threading.Tasks.Task.Delay(READ_TIME_WAIT).Wait();
                        }
                        else
                        {
                            // Any data resets the count, so the limit applies only to consecutive
                            // empty reads.
                            retry_count = 0;
                        }
                    }
                } while (continueCommand(res));
            }

            // Receives the last response of the last round, or null when no device access
            // happened.
            return terminateCommand(res);
        }
    }
}
