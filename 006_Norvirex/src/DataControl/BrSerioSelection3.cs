/*
 * Maps strings and capability values onto BrSelection3 through Selection3Table. The capability
 * type is generic, so one method serves any enum whose string table the caller provides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    public class BrSerioSelection3 : IBrSerioDataTypesBase
    {
        public string getDataType()
        {
            return "xs:string";
        }
        public static string DataType
        {
            get { return new BrSerioSelection3().getDataType(); }
        }
        public static BrSelection3 nameValueOf(string name) {
            return BrTool.ConvertStringToEnum(
                BrSelection3.UNKNOWN,
                name,
                BrEnumDictionaries.Selection3Table);
        }
        /// <summary>
        /// The caller supplies conversionTable, which turns each S value into the string matched
        /// against Selection3Table; the constraints admit enum-like value types.
        /// </summary>
        public static BrSelection3[] valuesOfCaps<S>(List<S> capslist, Dictionary<S, string> conversionTable)
            where S : struct, IFormattable, IComparable
        {
            // A null list gives an empty array before the table is used.
            if (capslist == null)
                return new BrSelection3[0];
            return BrTool.GetEnumValuesWithStringMatched<BrSelection3, S>(
                capslist,
                conversionTable,
                BrEnumDictionaries.Selection3Table)
                .ToArray();
        }
    }
}
