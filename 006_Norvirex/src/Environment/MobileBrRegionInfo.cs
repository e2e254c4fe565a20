/*
 * Same region checks as the desktop variant, answered from the current region's two-letter code.
 * Its static caches are its own, separate from DesktopBrRegionInfo's, and shared by all instances
 * of this class.
 */
using Norvirex.Environment;

namespace Norvirex.Environment
{
    public class MobileBrRegionInfo : IBrRegionInfo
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
            // Japan is not part of the cached east-Asia answer; when includeJapan is true it is
            // added on each call through InJapan. An empty region code caches false for both
            // checks.
            return ((bool)inEastAsia) || (includeJapan && InJapan());
        }
    }
}
