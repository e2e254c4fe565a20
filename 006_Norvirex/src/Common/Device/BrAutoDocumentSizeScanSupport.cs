/*
 * Support state with implicit values, so On is 0 and Off is 1.
 */
namespace Norvirex.Common.Device {
    /// <summary>
    /// 機器のサポート状況
    /// </summary>
    public enum BrAutoDocumentSizeScanSupport {
        On,
        Off
    }
}
