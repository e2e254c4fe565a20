/*
 * Reads the two-letter region code, either for the current region or for a given culture, and
 * declares the region queries that implementations answer from it.
 */
using System.Globalization;

namespace Norvirex.Environment
{
    /// <summary>
    /// 特定地域に依存した処理を行う場合に使用する。
    /// </summary>
    public static class BrRegionInfoUtil
    {
        public static string GetCurrentRegionTwoLetterISORegionName(CultureInfo cultureInfo = null)
        {
            try
            {
                // With a culture, the region is built from its LCID. Any failure, such as a
                // neutral culture that has no region, returns an empty string instead of throwing.
                var regionInfo = (cultureInfo == null) ? System.Globalization.RegionInfo.CurrentRegion : new System.Globalization.RegionInfo(cultureInfo.LCID);
                return regionInfo.TwoLetterISORegionName.ToUpper();
            }
            catch (System.Exception ex)
            {
                _ = ex.Message;
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// 地域を判定しデバイスと地域毎に固有の機能を呼び出し可能とする。
    /// 機能の呼び出し時は適宜インターフェースを独自に拡張し、適切なメソッドで判断し呼び出す。
    /// </summary>
    public interface IBrRegionInfo
    {
        bool InJapan();
        bool InEastAsia(bool includeJapan = true);
    }
}
