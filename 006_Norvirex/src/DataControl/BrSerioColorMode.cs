/*
 * Maps colour-mode strings and device capability values onto BrColorMode, reading and matching
 * names through BrEnumDictionaries tables.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    public class BrSerioColorMode : IBrSerioDataTypesBase
    {
        public string getDataType()
        {
            return "xs:string";
        }
        /// <summary>
        /// Built from a throwaway instance, so the static form returns the same xs:string type name
        /// as getDataType.
        /// </summary>
        public static string DataType
        {
            get { return new BrSerioColorMode().getDataType(); }
        }
        /// <summary>
        /// Looks the name up in ColorModeTable and passes UNKNOWN as the default value.
        /// </summary>
        public static BrColorMode nameValueOf(string name) {
            return BrTool.ConvertStringToEnum(
                BrColorMode.UNKNOWN,
                name,
                BrEnumDictionaries.ColorModeTable);
        }
        /// <summary>
        /// Turns BrPageOutputColor capabilities into BrColorMode values whose strings match across
        /// PageOutputColorTable and ColorModeTable.
        /// </summary>
        public static BrColorMode[] valuesOfCaps(List<BrPageOutputColor> capslist)
        {
            // A null list returns an empty array without calling BrTool.
            if (capslist == null)
                return new BrColorMode[0];
            return BrTool.GetEnumValuesWithStringMatched<BrColorMode, BrPageOutputColor>(
                capslist,
                BrEnumDictionaries.PageOutputColorTable,
                BrEnumDictionaries.ColorModeTable)
                .ToArray();
        }
    }
}
