/*
 * Maps orientation strings and device orientation capabilities onto BrLayoutOrientation, using the
 * LayoutOrientationTable and PageOrientationTable dictionaries.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    public class BrSerioLayoutOrientation : IBrSerioDataTypesBase
    {
        public string getDataType()
        {
            return "xs:string";
        }
        public static string DataType
        {
            get { return new BrSerioLayoutOrientation().getDataType(); }
        }
        /// <summary>
        /// Converts through LayoutOrientationTable, with UNKNOWN given as the default.
        /// </summary>
        public static BrLayoutOrientation nameValueOf(string name) {
            return BrTool.ConvertStringToEnum(
                BrLayoutOrientation.UNKNOWN,
                name,
                BrEnumDictionaries.LayoutOrientationTable);
        }
        /// <summary>
        /// Each BrPageOrientation is matched by its string in PageOrientationTable against
        /// LayoutOrientationTable to choose a BrLayoutOrientation.
        /// </summary>
        public static BrLayoutOrientation[] valuesOfCaps(List<BrPageOrientation> capslist)
        {
            // A null capability list returns an empty array instead of being passed to BrTool.
            if (capslist == null)
                return new BrLayoutOrientation[0];
            return BrTool.GetEnumValuesWithStringMatched<BrLayoutOrientation, BrPageOrientation>(
                capslist,
                BrEnumDictionaries.PageOrientationTable,
                BrEnumDictionaries.LayoutOrientationTable)
                .ToArray();
        }
    }
}
