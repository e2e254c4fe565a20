/*
 * Copy quality capability: the base reads the CopyQuality enumeration and maps each string through
 * the copy quality table. Any string whose lookup throws becomes BrCopyQuality.UNKNOWN, so Items
 * may hold UNKNOWN instead of the parse failing.
 */
using System.Collections.Generic;

namespace Norvirex.DataControl
{
    public class BrCopyQualityCapability : BrCapabilityElement<List<BrCopyQuality>, BrCopyQuality>
    {
        public BrCopyQualityCapability() : base()
        {
        }

        #region BrCapabilityElement<TItems, TVal>

        protected override string Name => "CopyQuality";
        protected override object GetEnumFromString(string value)
        {
            BrCopyQuality enumValue;
            try
            {
                enumValue = BrTool.GetEnumFromString<BrCopyQuality>(value, BrEnumDictionaries.CopyQualityTable);
            }
            catch
            {
                enumValue = BrCopyQuality.UNKNOWN;
            }
            return enumValue;
        }

        #endregion
    }
}
