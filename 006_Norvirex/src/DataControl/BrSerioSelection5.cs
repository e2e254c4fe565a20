/*
 * Maps strings and capability values onto BrSelection5 through Selection5Table. The capability
 * type is generic, so one method serves any enum whose string table the caller passes in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    public class BrSerioSelection5 : IBrSerioDataTypesBase
    {
        public string getDataType()
        {
            return "xs:string";
        }
        public static string DataType
        {
            get { return new BrSerioSelection5().getDataType(); }
        }
        public static BrSelection5 nameValueOf(string name) {
            return BrTool.ConvertStringToEnum(
                BrSelection5.UNKNOWN,
                name,
                BrEnumDictionaries.Selection5Table);
        }
        /// <summary>
        /// conversionTable turns each S capability into the string matched against Selection5Table;
        /// the constraints restrict S to enum-like value types.
        /// </summary>
        public static BrSelection5[] valuesOfCaps<S>(List<S> capslist, Dictionary<S, string> conversionTable)
            where S : struct, IFormattable, IComparable
        {
            // A null list gives an empty array without reading the table.
            if (capslist == null)
                return new BrSelection5[0];
            return BrTool.GetEnumValuesWithStringMatched<BrSelection5, S>(
                capslist,
                conversionTable,
                BrEnumDictionaries.Selection5Table)
                .ToArray();
        }
    }
}
