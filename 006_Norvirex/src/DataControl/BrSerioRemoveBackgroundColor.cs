/*
 * Converts colour background-removal strings to BrRemoveBackgroundColor through
 * RemoveBackgroundColorTable, with UNKNOWN given as the default. DataType reports the xs:string
 * type name.
 */
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    public class BrSerioRemoveBackgroundColor : IBrSerioDataTypesBase
    {
        public string getDataType()
        {
            return "xs:string";
        }
        public static string DataType
        {
            get { return new BrSerioRemoveBackgroundColor().getDataType(); }
        }
        public static BrRemoveBackgroundColor nameValueOf(string name) {
            return BrTool.ConvertStringToEnum(
                BrRemoveBackgroundColor.UNKNOWN,
                name,
                BrEnumDictionaries.RemoveBackgroundColorTable);
        }
    }
}
