/*
 * Converts paper-size strings to BrPaperSize through PaperSizeTable, with UNKNOWN given as the
 * default. DataType gives the xs:string type name.
 */
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    public class BrSerioPaperSize : IBrSerioDataTypesBase
    {
        public string getDataType()
        {
            return "xs:string";
        }
        public static string DataType
        {
            get { return new BrSerioPaperSize().getDataType(); }
        }
        public static BrPaperSize nameValueOf(string name) {
            return BrTool.ConvertStringToEnum(
                BrPaperSize.UNKNOWN,
                name,
                BrEnumDictionaries.PaperSizeTable);
        }
    }
}
