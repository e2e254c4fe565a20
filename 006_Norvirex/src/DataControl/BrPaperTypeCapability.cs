/*
 * Paper type capability: the base reads the PaperType enumeration and converts each string through
 * the paper type table. Any string whose lookup throws becomes BrPaperType.UNKNOWN rather than
 * failing the parse.
 */
using System.Collections.Generic;

namespace Norvirex.DataControl
{
    public class BrPaperTypeCapability : BrCapabilityElement<List<BrPaperType>, BrPaperType>
    {
        public BrPaperTypeCapability() : base()
        {
        }

        #region BrCapabilityElement<TItems, TVal>

        protected override string Name => "PaperType";

        protected override object GetEnumFromString(string value)
        {
            BrPaperType enumValue;
            try
            {
                enumValue = BrTool.GetEnumFromString<BrPaperType>(value, BrEnumDictionaries.PaperTypeTable);
            }
            catch
            {
                enumValue = BrPaperType.UNKNOWN;
            }
            return enumValue;
        }

        #endregion
    }
}
