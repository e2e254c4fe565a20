/*
 * Density capability: the base reads the Density enumeration using the shared BrSelection5 enum
 * and its table. Any string whose lookup throws becomes BrSelection5.UNKNOWN rather than failing
 * the parse.
 */
using System.Collections.Generic;

namespace Norvirex.DataControl
{
    public class BrDensityCapability : BrCapabilityElement<List<BrSelection5>, BrSelection5>
    {
        public BrDensityCapability() : base()
        {
        }

        #region BrCapabilityElement<TItems, TVal>

        protected override string Name => "Density";

        protected override object GetEnumFromString(string value)
        {
            BrSelection5 enumValue;
            try
            {
                enumValue = BrTool.GetEnumFromString<BrSelection5>(value, BrEnumDictionaries.Selection5Table);
            }
            catch
            {
                enumValue = BrSelection5.UNKNOWN;
            }
            return enumValue;
        }

        #endregion
    }
}
