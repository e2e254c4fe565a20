/*
 * Colour matching modes numbered from zero, with ContentOriginal first.
 */
namespace Norvirex.Common.Device {
    public enum BrPrintColorMatching {
        ContentOriginal,    // コンテンツ
        SlowDryPrint,       // 低速乾燥
        CopyQuality         // コピー品質
    }
}
