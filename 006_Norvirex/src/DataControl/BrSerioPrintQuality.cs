/*
 * Converts print-quality strings to BrPrintQuality through PrintQualityTable, with UNKNOWN given
 * as the default. DataType reports the xs:string type name.
 */
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    public class BrSerioPrintQuality : IBrSerioDataTypesBase
    {
        public string getDataType()
        {
            return "xs:string";
        }
        public static string DataType
        {
            get { return new BrSerioPrintQuality().getDataType(); }
        }
        public static BrPrintQuality nameValueOf(string name) {
            return BrTool.ConvertStringToEnum(
                BrPrintQuality.UNKNOWN,
                name,
                BrEnumDictionaries.PrintQualityTable);
        }
    }
}
