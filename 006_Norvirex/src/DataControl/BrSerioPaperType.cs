/*
 * Converts paper-type strings to BrPaperType through PaperTypeTable, with UNKNOWN given as the
 * default. DataType reports the xs:string type name.
 */
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    public class BrSerioPaperType : IBrSerioDataTypesBase
    {
        public string getDataType()
        {
            return "xs:string";
        }
        public static string DataType
        {
            get { return new BrSerioPaperType().getDataType(); }
        }
        public static BrPaperType nameValueOf(string name) {
            return BrTool.ConvertStringToEnum(
                BrPaperType.UNKNOWN,
                name,
                BrEnumDictionaries.PaperTypeTable);
        }
    }
}
