/*
 * Paper size capability: the base reads the PaperSize enumeration and converts each string through
 * the paper size table. Any string whose lookup throws becomes BrPaperSize.UNKNOWN, so Items can
 * hold UNKNOWN.
 */
using System.Collections.Generic;

namespace Norvirex.DataControl
{
    public class BrPaperSizeCapability : BrCapabilityElement<List<BrPaperSize>, BrPaperSize>
    {
        public BrPaperSizeCapability() : base()
        {
        }

        #region BrCapabilityElement<TItems, TVal>

        protected override string Name => "PaperSize";

        protected override object GetEnumFromString(string value)
        {
            BrPaperSize enumValue;
            try
            {
                enumValue = BrTool.GetEnumFromString<BrPaperSize>(value, BrEnumDictionaries.PaperSizeTable);
            }
            catch
            {
                enumValue = BrPaperSize.UNKNOWN;
            }
            return enumValue;
        }

        #endregion
    }
}
