/*
 * Maps resolution strings and device resolution capabilities onto BrResolution, using the
 * ResolutionTable and PageResolutionTable dictionaries.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    public class BrSerioResolution : IBrSerioDataTypesBase
    {
        public string getDataType()
        {
            return "xs:string";
        }
        public static string DataType
        {
            get { return new BrSerioResolution().getDataType(); }
        }
        /// <summary>
        /// Converts through ResolutionTable, with UNKNOWN given as the default.
        /// </summary>
        public static BrResolution nameValueOf(string name) {
            return BrTool.ConvertStringToEnum(
                BrResolution.UNKNOWN,
                name,
                BrEnumDictionaries.ResolutionTable);
        }
        /// <summary>
        /// Each BrPageResolution is matched by its string in PageResolutionTable against
        /// ResolutionTable to produce a BrResolution.
        /// </summary>
        public static BrResolution[] valuesOfCaps(List<BrPageResolution> capslist)
        {
            // A null capability list gives an empty array without calling BrTool.
            if (capslist == null)
                return new BrResolution[0];
            return BrTool.GetEnumValuesWithStringMatched<BrResolution, BrPageResolution>(
                capslist,
                BrEnumDictionaries.PageResolutionTable,
                BrEnumDictionaries.ResolutionTable)
                .ToArray();
        }
    }
}
