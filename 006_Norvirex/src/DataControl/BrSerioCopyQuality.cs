/*
 * Maps copy-quality strings and device capability values onto BrCopyQuality, using the
 * CopyQualityTable and PageOutputQualityTable dictionaries.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    public class BrSerioCopyQuality : IBrSerioDataTypesBase
    {
        public string getDataType()
        {
            return "xs:string";
        }
        public static string DataType
        {
            get { return new BrSerioCopyQuality().getDataType(); }
        }
        /// <summary>
        /// Converts through CopyQualityTable, with UNKNOWN given as the default.
        /// </summary>
        public static BrCopyQuality nameValueOf(string name) {
            return BrTool.ConvertStringToEnum(
                BrCopyQuality.UNKNOWN,
                name,
                BrEnumDictionaries.CopyQualityTable);
        }
        /// <summary>
        /// Each BrPageOutputQuality capability is matched by its string in PageOutputQualityTable
        /// against CopyQualityTable to pick a BrCopyQuality.
        /// </summary>
        public static BrCopyQuality[] valuesOfCaps(List<BrPageOutputQuality> capslist)
        {
            // A null capability list gives an empty array and does not reach BrTool.
            if (capslist == null)
                return new BrCopyQuality[0];
            return BrTool.GetEnumValuesWithStringMatched<BrCopyQuality, BrPageOutputQuality>(
                capslist,
                BrEnumDictionaries.PageOutputQualityTable,
                BrEnumDictionaries.CopyQualityTable)
                .ToArray();
        }
    }
}
