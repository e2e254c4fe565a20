/*
 * Layout capability: the base reads the Layout enumeration and maps each string through the layout
 * table. Any string whose lookup throws becomes BrLayout.UNKNOWN instead of failing the parse.
 */
using System.Collections.Generic;

namespace Norvirex.DataControl
{
    public class BrLayoutCapability : BrCapabilityElement<List<BrLayout>, BrLayout>
    {
        public BrLayoutCapability() : base()
        {
        }

        #region BrCapabilityElement<TItems, TVal>

        protected override string Name => "Layout";

        protected override object GetEnumFromString(string value)
        {
            BrLayout enumValue;
            try
            {
                enumValue = BrTool.GetEnumFromString<BrLayout>(value, BrEnumDictionaries.LayoutTable);
            }
            catch
            {
                enumValue = BrLayout.UNKNOWN;
            }
            return enumValue;
        }

        #endregion
    }
}
