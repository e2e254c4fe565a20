/*
 * Maps file-type strings and BrPhoenixFileType capabilities onto BrFileType, using the
 * FileTypeTable and PhoenixFileTypeTable dictionaries.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    public class BrSerioFileType : IBrSerioDataTypesBase
    {
        public string getDataType()
        {
            return "xs:string";
        }
        public static string DataType
        {
            get { return new BrSerioFileType().getDataType(); }
        }
        /// <summary>
        /// Converts through FileTypeTable, with UNKNOWN given as the default.
        /// </summary>
        public static BrFileType nameValueOf(string name) {
            return BrTool.ConvertStringToEnum(
                BrFileType.UNKNOWN,
                name,
                BrEnumDictionaries.FileTypeTable);
        }
        /// <summary>
        /// Each BrPhoenixFileType is matched by its string in PhoenixFileTypeTable against
        /// FileTypeTable to pick a BrFileType.
        /// </summary>
        public static BrFileType[] valuesOfCaps(List<BrPhoenixFileType> capslist)
        {
            // A null list returns an empty array without calling BrTool.
            if (capslist == null)
                return new BrFileType[0];
            return BrTool.GetEnumValuesWithStringMatched<BrFileType, BrPhoenixFileType>(
                capslist,
                BrEnumDictionaries.PhoenixFileTypeTable,
                BrEnumDictionaries.FileTypeTable)
                .ToArray();
        }
    }
}
