/*
 * Layout orientation capability: the base reads the LayoutOrientation enumeration and its default,
 * and converts each schema string through the layout orientation table.
 */
using System.Collections.Generic;

namespace Norvirex.DataControl
{
    /// <summary>
    /// BrLayoutOrientationCapability
    /// </summary>
    public class BrLayoutOrientationCapability : BrCapabilityElement<List<BrLayoutOrientation>, BrLayoutOrientation>
    {
        public BrLayoutOrientationCapability() : base()
        {
        }

        #region BrCapabilityElement<TItems, TVal>

        protected override string Name => "LayoutOrientation";

        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="value">String</param>
        /// <returns>BrLayoutOrientation</returns>
        protected override object GetEnumFromString(string value)
        {
            BrLayoutOrientation enumValue;
            try
            {
                enumValue = BrTool.GetEnumFromString<BrLayoutOrientation>(value, BrEnumDictionaries.LayoutOrientationTable);
            }
            catch
            {
                // Any exception from the table lookup gives UNKNOWN, so an unrecognised value
                // appears in Items or DefaultValue instead of failing the whole capability parse.
                enumValue = BrLayoutOrientation.UNKNOWN;
            }
            return enumValue;
        }

        #endregion
    }
}
