/*
 * Sends one PJL INFO query over an IBrConnection and turns the reply into a BrPJLResult. GetInfo
 * frames the command body between UEL sequences, writes it, reads until the connection stops
 * returning data, and passes the raw bytes to the command object's GetValueObject for parsing.
 * Each failing step returns a Failure with its own BrPJLState, and an exception from any step
 * becomes ErrorOthers with the exception attached. The client keeps the connection it was given
 * and closes it on the first dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// PJLコマンドを取り扱う
    /// </summary>
    public class BrPJLClient : IDisposable
    {
        //===============================================
        //【変数の定義】
        //-----------------------------------------------
        //【privateメンバ】

        /// <summary>
        /// 破棄済みフラグ
        /// </summary>
        private bool alreadyDisposed_;

        /// <summary>
        /// 接続先
        /// </summary>
        private IBrConnection connection_;

        //-----------------------------------------------
        //【publicメンバ】

        /// <summary>
        /// コマンドを取得する
        /// </summary>
        /// <typeparam name="T">値オブジェクトの型</typeparam>
        /// <param name="infoPJL">コマンド</param>
        /// <returns>PJLコマンド結果</returns>
        public BrPJLResult<T> GetInfo<T>(IBrInfoPJL<T> infoPJL)
        {
            // Exceptions from the connection or the parser are caught below, so callers get a
            // result object instead of an exception.
            try
            {
                var command = CreateCommand(infoPJL);
                // The whole framed command is written before any read starts, and both use the
                // same connection.
                var state = WriteCommand(command);
                if (state != BrPJLState.Success)
                {
                    return BrPJLResult<T>.Failure(state);
                }

                MemoryStream response;
                state = ReadResponse(out response);
                if (state != BrPJLState.Success)
                {
                    return BrPJLResult<T>.Failure(state);
                }

                // The reply can still be rejected here. ToValueObject maps a bad reply and an
                // unsupported command to separate states.
                return ToValueObject(infoPJL, response);
            }
            catch (Exception ex)
            {
                return BrPJLResult<T>.Failure(BrPJLState.ErrorOthers, ex);
            }
        }

        /// <summary>
        /// UELで囲んだ送信用コマンドを作成する
        /// </summary>
        /// <param name="pjl">コマンド</param>
        /// <returns>送信するバイト列</returns>
        private byte[] CreateCommand(IBrPJLCommand pjl)
        {
            var body = pjl.GetCommand();
            // The frame is UEL, command text, CRLF, UEL. For "@PJL INFO CONFIG" that is 9 + 16 + 2
            // + 9 = 36 bytes.
            return UEL.Concat(body).Concat(NL).Concat(UEL).ToArray();
        }

        /// <summary>
        /// コマンドを書き込む
        /// </summary>
        /// <param name="command">送信するバイト列</param>
        /// <returns>処理結果</returns>
        private BrPJLState WriteCommand(byte[] command)
        {
            // Any positive byte count is taken as success. Zero or a negative count gives
            // ErrorWriteFailure.
            var written = connection_.Write(command, 0, command.Length);
            return written > 0 ? BrPJLState.Success : BrPJLState.ErrorWriteFailure;
        }

        /// <summary>
        /// レスポンスを読み込む
        /// </summary>
        /// <param name="response">受信したレスポンス</param>
        /// <returns>処理結果</returns>
        private BrPJLState ReadResponse(out MemoryStream response)
        {
            // This counter is never reset when data arrives, so each call waits at most twice. For
            // example, reads of 512, 200, 0, 0, 0 bytes give 712 bytes after two 100 ms pauses,
            // and the loop ends on the third empty read.
            var emptyReadCount = 0;
            var totalLength = 0;
            response = new MemoryStream();

            for (;;)
            {
                try
                {
                    // A new 512-byte buffer is used on each pass, and only the first length bytes
                    // are copied into response.
                    var buffer = new byte[512];
                    var length = connection_.Read(buffer, 0, buffer.Length);
                    if (length == 0)
                    {
                        // データがなければ少し待って再読込する
                        if (emptyReadCount < 2)
                        {
                            emptyReadCount++;
                            // Blocks the calling thread for 100 ms before the next read.
                            Task.Delay(100).Wait();
                            continue;
                        }
                        break;
                    }
                    if (length < 0)
                    {
                        // A negative length ends reading at once, without the empty-read retries.
                        break;
                    }

                    response.Write(buffer, 0, length);
                    totalLength += length;
                }
                catch (Exception)
                {
                    // A read exception ends the loop without failing the call, and the bytes
                    // received before it are still used.
                    break;
                }
            }

            // Success only means at least one byte arrived. Whether the reply is complete or well
            // formed is decided later, when it is parsed.
            return totalLength > 0 ? BrPJLState.Success : BrPJLState.ErrorNoResponse;
        }

        /// <summary>
        /// レスポンスを値オブジェクトに変換する
        /// </summary>
        /// <typeparam name="T">値オブジェクトの型</typeparam>
        /// <param name="infoPJL">コマンド</param>
        /// <param name="response">受信したレスポンス</param>
        /// <returns>PJLコマンド結果</returns>
        private BrPJLResult<T> ToValueObject<T>(IBrInfoPJL<T> infoPJL, MemoryStream response)
        {
            bool isSupported;
            T valueObject;
            // For InfoPJLBase commands, false means the reply could not be parsed or its echoed
            // command differed from the one sent. Both cases become ErrorInvalidResponse.
            if (!infoPJL.GetValueObject(response.ToArray(), out isSupported, out valueObject))
            {
                return BrPJLResult<T>.Failure(BrPJLState.ErrorInvalidResponse);
            }
            // A reply whose second line contains "?" parses successfully but is marked
            // unsupported.
            if (!isSupported)
            {
                return BrPJLResult<T>.Failure(BrPJLState.ErrorNotSupported);
            }
            return BrPJLResult<T>.Success(valueObject);
        }

        #region IDisposableの実装

        /// <summary>
        /// PJLCommunicatorインスタンスを破棄する
        /// </summary>
        /// <param name="isDisposing">本DisposeメソッドによるDisposeか、GC又はファイナライザからのコールか</param>
        protected virtual void Dispose(bool isDisposing)
        {
            // The flag makes later calls do nothing, so the connection is closed only on the first
            // call, whichever path makes it.
            if (alreadyDisposed_)
            {
                return;
            }

            connection_.Close();

            // インスタンスを（論理）削除済みフラグを立てます。 
            alreadyDisposed_ = true;
        }

        /// <summary>
        /// ファイナライザ
        /// </summary>
        ~BrPJLClient()
        {
            // Runs only if Dispose() was never called, because Dispose suppresses finalization.
            Dispose(false);
        }

        /// <summary>
        /// Disposeメソッド
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion  // End IDisposableの実装

        //===============================================
        //【処理概要】
        //      PJLCommunicatorのコンストラクタ。
        //-----------------------------------------------
        //【引　数】
        //  1. IBrConnection connection : 接続先クラス
        //-----------------------------------------------
        //【戻り値】　なし（コンストラクタ）
        //===============================================
        //【例外スロー】
        //===============================================
        public BrPJLClient(IBrConnection connection)
        {
            // The client keeps this connection for its whole life and closes it when disposed.
            connection_ = connection;
        }

        /// <summary>
        /// UEL　File上TOPにあるUniversalEXITLanguageのことです。
        /// UTF-8 BOMなし
        /// </summary>
        private static readonly IEnumerable<byte> UEL = Encoding.UTF8.GetBytes("\x1B%-12345X");

        /// <summary>
        /// NL 改行コード
        /// </summary>
        private static readonly IEnumerable<byte> NL = Encoding.UTF8.GetBytes("\r\n");
    }
}
