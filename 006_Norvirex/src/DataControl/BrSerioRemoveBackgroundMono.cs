/*
 * Converts monochrome background-removal strings to BrRemoveBackgroundMono through
 * RemoveBackgroundMonoTable, with UNKNOWN given as the default. DataType reports the xs:string
 * type name.
 */
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    public class BrSerioRemoveBackgroundMono : IBrSerioDataTypesBase
    {
        public string getDataType()
        {
            return "xs:string";
        }
        public static string DataType
        {
            get { return new BrSerioRemoveBackgroundMono().getDataType(); }
        }
        public static BrRemoveBackgroundMono nameValueOf(string name) {
            return BrTool.ConvertStringToEnum(
                BrRemoveBackgroundMono.UNKNOWN,
                name,
                BrEnumDictionaries.RemoveBackgroundMonoTable);
        }
    }
}
