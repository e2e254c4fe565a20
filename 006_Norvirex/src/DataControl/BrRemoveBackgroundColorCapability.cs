/*
 * Background removal capability for colour: the base reads the RemoveBackgroundColor enumeration
 * and its default, and converts each schema string through the matching table.
 */
using System.Collections.Generic;

namespace Norvirex.DataControl
{
    public class BrRemoveBackgroundColorCapability : BrCapabilityElement<List<BrRemoveBackgroundColor>, BrRemoveBackgroundColor>
    {
        public BrRemoveBackgroundColorCapability() : base()
        {
        }

        #region BrCapabilityElement<TItems, TVal>

        protected override string Name => "RemoveBackgroundColor";

        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="value">String</param>
        /// <returns>BrRemoveBackgroundColor</returns>
        protected override object GetEnumFromString(string value)
        {
            BrRemoveBackgroundColor enumValue;
            try
            {
                enumValue = BrTool.GetEnumFromString<BrRemoveBackgroundColor>(value, BrEnumDictionaries.RemoveBackgroundColorTable);
            }
            catch
            {
                // Any exception from the table lookup gives UNKNOWN, so an unrecognised value is
                // kept in Items or DefaultValue instead of failing the capability parse.
                enumValue = BrRemoveBackgroundColor.UNKNOWN;
            }
            return enumValue;
        }

        #endregion
    }
}
