/*
 * Serializable pair of background-removal settings, one value for monochrome output and one for
 * colour, each set on its own.
 */
using System;
using System.Xml.Serialization;

namespace Norvirex.DataControl {
    /// <summary>
    /// 地色除去の設定クラス
    /// </summary>
    [Serializable]
    public class BrRemoveBackgroundDetail {
        public BrRemoveBackgroundMono RemoveBackgroundMono { get; set; }
        public BrRemoveBackgroundColor RemoveBackgroundColor { get; set; }
    }
}
