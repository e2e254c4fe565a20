/*
 * Feature element carrying an optional Property and a list of Options. Its lookups convert between
 * feature-name enum values and the strings in BrEnumDictionaries.PsfFeatureNameTable.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    public class BrPsfFeature : BrPsfName
    {
        [XmlElement("Property", Namespace = "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework")]
        public BrPsfProperty psfProperty { get; set; }

        [XmlElement("Option", Namespace = "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework")]
        public List<BrPsfOption> psfOptionList { get; set; }

        /// <summary>
        /// A null name yields UNKNOWN without any conversion. Any other string is mapped through
        /// the table, with UNKNOWN as the fallback.
        /// </summary>
        public BrPsfFeatureName getName()
        {
            if (this.name == null)
            {
                return BrPsfFeatureName.UNKNOWN;
            }

            return BrTool.ConvertStringToEnum<BrPsfFeatureName>(BrPsfFeatureName.UNKNOWN,
                                                                this.name, BrEnumDictionaries.PsfFeatureNameTable);
        }

        public List<BrPsfOption> getPsfOptionList() { return this.psfOptionList; }

        public BrPsfProperty getPsfProperty() { return this.psfProperty; }

        public static List<BrPsfFeature> findAll(List<BrPsfFeature> list, BrPsfFeatureName name)
        {
            if (list == null)
            {
                return null;
            }
   
            // The enum value is looked up in the table to get the string that the checker compares
            // against each item's name.
            return BrUtility.findAll<BrPsfFeature>(list, new BrStringNameChecker<BrPsfFeature>((string)BrEnumDictionaries.PsfFeatureNameTable[name]));
        }

        public static BrPsfFeature findFirstOf(List<BrPsfFeature> list, BrPsfFeatureName name)
        {
            if (list == null)
            {
                return null;
            }

            // Returns the first match in list order, or null for a null list or when nothing
            // matches.
            List<BrPsfFeature> results = BrPsfFeature.findAll(list, name);
            if (results == null || results.Count == 0) return null;
            return results[0];
        }
    }
}
