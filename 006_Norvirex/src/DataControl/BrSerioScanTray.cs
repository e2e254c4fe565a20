/*
 * Maps scan-tray strings and document-loader capabilities onto BrScanTray, using the ScanTrayTable
 * and DocumentLoaderTable dictionaries.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    public class BrSerioScanTray : IBrSerioDataTypesBase
    {
        public string getDataType()
        {
            return "xs:string";
        }
        public static string DataType
        {
            get { return new BrSerioScanTray().getDataType(); }
        }
        /// <summary>
        /// Converts through ScanTrayTable, with UNKNOWN given as the default.
        /// </summary>
        public static BrScanTray nameValueOf(string name) {
            return BrTool.ConvertStringToEnum(
                BrScanTray.UNKNOWN,
                name,
                BrEnumDictionaries.ScanTrayTable);
        }
        /// <summary>
        /// Each BrDocumentLoader is matched by its string in DocumentLoaderTable against
        /// ScanTrayTable to choose a BrScanTray.
        /// </summary>
        public static BrScanTray[] valuesOfCaps(List<BrDocumentLoader> capslist)
        {
            // Null lists give an empty array and skip BrTool.
            if (capslist == null)
                return new BrScanTray[0];
            return BrTool.GetEnumValuesWithStringMatched<BrScanTray, BrDocumentLoader>(
                capslist,
                BrEnumDictionaries.DocumentLoaderTable,
                BrEnumDictionaries.ScanTrayTable)
                .ToArray();
        }
    }
}
