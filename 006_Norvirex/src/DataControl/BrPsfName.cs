using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    /// <summary>
    /// A print-schema element named by its psf:name attribute, for example "psk:PageMediaSize".
    /// </summary>
    public class BrPsfName : BrXmlBase, IStringName
    {
        [XmlAttribute("name", Form = XmlSchemaForm.Qualified, Namespace = MS_PSF)]
        public string name { get; set; }

        public String getNameString() { return this.name; }

        /// <summary>
        /// Equal names make equal elements, so removing one of a list removes the one named.
        /// </summary>
        public override bool Equals(object o)
        {
            return o is BrPsfName && BrUtility.safeEquals(this.name, ((BrPsfName)o).name) && base.Equals(o);
        }

        public override int GetHashCode()
        {
            return (this.name != null ? this.name.GetHashCode() : 0) ^ base.GetHashCode();
        }

        /// <summary>
        /// Empty here; subclasses add their own keys.
        /// </summary>
        public virtual BrJsonObject toJsonObject()
        {
            return new BrJsonObject();
        }
    }

    /// <summary>
    /// One psf:Option of a feature, with the device's bdi:alternate and bdi:constrained attributes.
    /// </summary>
    public class BrPsfOption : BrPsfName
    {
        [XmlAttribute("alternate", Form = XmlSchemaForm.Qualified, Namespace = BR_BDI)]
        public string bdiAlternate { get; set; }

        [XmlAttribute("constrained", Form = XmlSchemaForm.Qualified, Namespace = BR_BDI)]
        public string constrained { get; set; }

        /// <summary>
        /// A missing name, one not in the table or one outside values gives the default.
        /// </summary>
        public T getNameEnum<T>(T[] values, T defaultValue, Dictionary<T, String> conversionTable) where T : struct, IFormattable, IComparable
        {
            return toEnum(this.name, values, defaultValue, conversionTable);
        }

        public T getBdiAlternateEnum<T>(T[] values, T defaultValue, Dictionary<T, String> conversionTable) where T : struct, IFormattable, IComparable
        {
            return toEnum(this.bdiAlternate, values, defaultValue, conversionTable);
        }

        public BrConstrained getConstrained()
        {
            return BrConstrainedExtend.nameValueOf(this.constrained);
        }

        public override bool Equals(object o)
        {
            BrPsfOption b = o as BrPsfOption;
            return b != null && BrUtility.safeEquals(this.bdiAlternate, b.bdiAlternate) && BrUtility.safeEquals(this.constrained, b.constrained) && base.Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private static T toEnum<T>(string text, T[] values, T defaultValue, Dictionary<T, String> conversionTable) where T : struct, IFormattable, IComparable
        {
            if (text == null) { return defaultValue; }
            T value = BrTool.GetEnumFromString<T>(text, conversionTable, defaultValue);
            return (values == null || Array.IndexOf(values, value) >= 0) ? value : defaultValue;
        }
    }
}
