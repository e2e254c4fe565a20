/*
 * XML-serializable results of an address-book update, holding one entry per book, each with a key
 * string and an integer UpdateError code.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    public class BrUpdateResults
    {
        #region プロパティ
        /// <summary>
        /// Each repeated UpdateResult element becomes one list entry, in document order.
        /// </summary>
        [XmlElement("UpdateResult")]
        public List<BrUpdateResult> updateResultList { get; set; }
        #endregion

        #region public関数
        /// <summary>
        /// 各アドレス帳の更新結果リストを取得する。
		///</summary>
		/// <returns>List<BrUpdateResult> 各アドレス帳の更新結果リスト</returns>
		public List<BrUpdateResult> getUpdateResultList()
        {
            // Returns the list itself, so changes the caller makes to it show in this object.
            return updateResultList;
        }
        #endregion
        /// <summary>
        /// Nested element type for updateResultList; the Key and UpdateError elements fill its two
        /// properties.
        /// </summary>
        public class BrUpdateResult
        {
            #region プロパティ
            /// <summary>
            /// アカウント情報
            /// </summary>
            [XmlElement("Key")]
            public string key { get; set; }

            /// <summary>
            /// 個別更新処理結果
            /// </summary>
            [XmlElement("UpdateError")]
            public int updateError { get; set; }
            #endregion
            #region public関数

            /// <summary>
            /// アカウント情報を取得する。
            ///</summary>
            /// <returns>String アカウント情報</returns>
            public string getKey()
            {
                return key;
            }

            /// <summary>
            /// 個別更新処理結果を取得する。
            ///</summary>
            /// <returns>int 個別更新処理結果</returns>
            public int getUpdateError()
            {
                // Integer result for this key as read from the UpdateError element; no codes are
                // interpreted here.
                return updateError;
            }
            #endregion
        }
    }
}
