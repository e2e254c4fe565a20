/*
 * Maps layout strings and N-up capability values onto BrLayout, using the LayoutTable and
 * DocumentNupTable dictionaries.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    public class BrSerioLayout : IBrSerioDataTypesBase
    {
        public string getDataType()
        {
            return "xs:string";
        }
        public static string DataType
        {
            get { return new BrSerioLayout().getDataType(); }
        }
        /// <summary>
        /// Converts through LayoutTable, with UNKNOWN given as the default.
        /// </summary>
        public static BrLayout nameValueOf(string name) {
            return BrTool.ConvertStringToEnum(
                BrLayout.UNKNOWN,
                name,
                BrEnumDictionaries.LayoutTable);
        }
        /// <summary>
        /// Each BrDocumentNup capability is matched by its string in DocumentNupTable against
        /// LayoutTable to produce a BrLayout.
        /// </summary>
        public static BrLayout[] valuesOfCaps(List<BrDocumentNup> capslist)
        {
            // A null list gives an empty array and skips BrTool.
            if (capslist == null)
                return new BrLayout[0];
            return BrTool.GetEnumValuesWithStringMatched<BrLayout, BrDocumentNup>(
                capslist,
                BrEnumDictionaries.DocumentNupTable,
                BrEnumDictionaries.LayoutTable)
                .ToArray();
        }
    }
}
