/*
 * Maps feed-tray strings and device input-bin capabilities onto BrFeedTray, using the
 * FeedTrayTable and DocumentInputBinTable dictionaries.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    public class BrSerioFeedTray : IBrSerioDataTypesBase
    {
        public string getDataType()
        {
            return "xs:string";
        }
        public static string DataType
        {
            get { return new BrSerioFeedTray().getDataType(); }
        }
        /// <summary>
        /// Converts through FeedTrayTable, with UNKNOWN given as the default.
        /// </summary>
        public static BrFeedTray nameValueOf(string name) {
            return BrTool.ConvertStringToEnum(
                BrFeedTray.UNKNOWN,
                name,
                BrEnumDictionaries.FeedTrayTable);
        }
        /// <summary>
        /// Each BrDocumentInputBin is matched by its string in DocumentInputBinTable against
        /// FeedTrayTable to produce a BrFeedTray.
        /// </summary>
        public static BrFeedTray[] valuesOfCaps(List<BrDocumentInputBin> capslist)
        {
            // Null capability lists give an empty array rather than reaching BrTool.
            if (capslist == null)
                return new BrFeedTray[0];
            return BrTool.GetEnumValuesWithStringMatched<BrFeedTray, BrDocumentInputBin>(
                capslist,
                BrEnumDictionaries.DocumentInputBinTable,
                BrEnumDictionaries.FeedTrayTable)
                .ToArray();
        }
    }
}
