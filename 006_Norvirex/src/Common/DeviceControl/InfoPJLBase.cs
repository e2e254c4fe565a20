/*
 * Base for PJL INFO queries. It holds the command text, gives it as UTF-8 bytes for BrPJLClient to
 * frame and send, and turns a reply into a typed value. GetValueObject runs BrPJLParser and
 * rejects the reply when parsing fails or when the first line is not exactly the command sent.
 * Only then does the subclass build the value object from the features; subclasses pass their
 * command string to the constructor.
 */
using System.Collections.Generic;
using System.Text;

namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// IBrPJLInfo命令系の抽象クラス
    /// </summary>
    /// <typeparam name="T">IBrInfoPJLが返却する型を指定</typeparam>
    public abstract class InfoPJLBase<T> : IBrInfoPJL<T>, IBrPJLCommand, IBrPJLResponse<T>
    {
        //===============================================
        //【変数の定義】
        //-----------------------------------------------
        //【privateメンバ】
        private string command_;

        #region IBrInfoPJLの実装
        /// <summary>
        /// IBrPJLInfoの実装
        /// </summary>
        /// <returns>コマンドの要素コレクション</returns>
        public IEnumerable<byte> GetCommand()
        {
            // Returns only the bare command text, with no line ending or UEL.
            return Encoding.UTF8.GetBytes(command_);
        }

        /// <summary>
        /// IBrPJLInfoの実装
        /// </summary>
        /// <param name="response">レスポンスの要素コレクション</param>
        /// <param name="isSupported">コマンドがサポートされているか</param>
        /// <param name="valueObject">コマンドの値オブジェクト</param>
        /// <returns>処理結果</returns>
        public bool GetValueObject(IEnumerable<byte> response, out bool isSupported, out T valueObject)
        {
            // A new parser is made for each call, and the parser keeps no fields.
            var parser = new BrPJLParser();
            string actual;
            List<BrPJLFeature> features;

            if (!parser.Parse(response, out actual, out isSupported, out features))
            {
                // エラーが起きたらreturn
                valueObject = default(T);
                // isSupported keeps the value Parse set, which is false on failure.
                return false;
            }
            // The comparison is exact and case-sensitive, so an echo with a trailing space fails.
            // It runs before support is checked, so an unsupported reply with a matching echo
            // still returns true with isSupported false.
            if (actual != command_)
            {
                // 実際のコマンドと要求が異なっていたらエラー扱い
                isSupported = false;
                valueObject = default(T);
                return false;
            }

            // Also reached for unsupported replies, where the feature list is empty and the
            // subclass returns its defaults.
            valueObject = CreateValueObject(features);
            return true;
        }
        #endregion

        /// <summary>
        /// 値オブジェクトを作成する
        /// </summary>
        /// <param name="features">特徴データ一覧</param>
        /// <returns>値オブジェクト</returns>
        protected abstract T CreateValueObject(List<BrPJLFeature> features);

        //===============================================
        //【処理概要】
        //  生成＆破棄
        //-----------------------------------------------
        //【引　数】
        //　1.コマンド
        //===============================================
        //【例外スロー】
        //===============================================
        public InfoPJLBase(string command)
        {
            command_ = command;
        }
    }
}
