/*
 * Background removal capability for mono: the base reads the RemoveBackgroundMono enumeration and
 * its default, and converts each schema string through the matching table.
 */
using System.Collections.Generic;

namespace Norvirex.DataControl
{

    public class BrRemoveBackgroundMonoCapability : BrCapabilityElement<List<BrRemoveBackgroundMono>, BrRemoveBackgroundMono>
    {
        public BrRemoveBackgroundMonoCapability() : base()
        {
        }

        #region BrCapabilityElement<TItems, TVal>
        protected override string Name => "RemoveBackgroundMono";

        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="value">String</param>
        /// <returns>BrRemoveBackgroundMono</returns>
        protected override object GetEnumFromString(string value)
        {
            BrRemoveBackgroundMono enumValue;
            try
            {
                enumValue = BrTool.GetEnumFromString<BrRemoveBackgroundMono>(value, BrEnumDictionaries.RemoveBackgroundMonoTable);
            }
            catch
            {
                // Any exception from the table lookup gives UNKNOWN, so an unrecognised value is
                // kept in Items or DefaultValue instead of failing the capability parse.
                enumValue = BrRemoveBackgroundMono.UNKNOWN;
            }
            return enumValue;
        }
        #endregion
    }
}
