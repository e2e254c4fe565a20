/*
 * Answers region questions from the current region's two-letter code. Each answer is cached in
 * static fields shared by all instances, so the region is looked up at most once per answer for
 * the process.
 */
using Norvirex.Environment;

namespace Norvirex.Environment
{
    public class DesktopBrRegionInfo : IBrRegionInfo
    {
        internal static bool? inJapan;
        internal static bool? inEastAsia;
        public bool InJapan()
        {
            inJapan = inJapan ?? BrRegionInfoUtil.GetCurrentRegionTwoLetterISORegionName().ToUpper().Equals("JP");
            return (bool)inJapan;
        }
        public bool InEastAsia(bool includeJapan = true)
        {
            if (inEastAsia == null)
            {
                string currentISORegionName = BrRegionInfoUtil.GetCurrentRegionTwoLetterISORegionName().ToUpper();
                inEastAsia = currentISORegionName.Equals("CN")
                    || currentISORegionName.Equals("HK")
                    || currentISORegionName.Equals("TW")
                    || currentISORegionName.Equals("KR");
            }
            // The east-Asia cache holds only CN, HK, TW and KR, and Japan is added on each call
            // through InJapan when includeJapan is true, so both argument values share one cache.
            // An empty code from a failed lookup caches false.
            return ((bool)inEastAsia) || (includeJapan && InJapan());
        }
    }
}
