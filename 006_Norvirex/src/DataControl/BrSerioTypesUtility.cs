/*
 * valuesNoCaps returns the given array unchanged when the flag is false; otherwise BrTool supplies
 * every enum value except UNKNOWN.
 */
using System;
using System.Xml.Serialization;
namespace Norvirex.DataControl{
    public static class BrSerioTypesUtility
    {
        public static E[] valuesNoCaps<E>(E[] values, E[] toValuesWithoutUnknown, E UNKNOWN, bool trueIfWithoutUnknown) where E : struct, IFormattable, IComparable
        {
            if (!trueIfWithoutUnknown)
                return values;
            return BrTool.GetEnumValuesWithout(UNKNOWN);
        }
    }
}
