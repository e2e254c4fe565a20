/*
 * Models a quality as element text with an optional ba:unit child element, and names the fixed
 * unit and value strings used to build quality tables. BrVcardQuality builds its templates from
 * these constants and uses Equals here, which compares unit, then text, then base, to map a stored
 * quality back to an enum.
 */
using System.Xml.Serialization;

namespace Norvirex.DataControl{
    public class BrBaQuality : BrXmlBase{

        [XmlElement("unit",Namespace=BrAddressBookSchemaKeywords.BA_NS)]
        public string baUnit{
            get;set;
        }

        /// <summary>
        /// The value is the element's own text content, not a child element.
        /// </summary>
        [XmlText]
        public string text{
            get;set;
        }


        public override  bool Equals(object o){
        if (this == o) return true;
        if (o == null) return false;
            if (!(o is BrBaQuality)) return false;

        BrBaQuality another = (BrBaQuality)o;

        if(!BrUtility.safeEquals(this.baUnit, another.baUnit)){
            return false;
        }
        if(!BrUtility.safeEquals(this.text, another.text)){
            return false;
        }
        return base.Equals(another);

        }

        /// <summary>
        /// Equal qualities share unit and text, so they hash alike.
        /// </summary>
        public override int GetHashCode() {
            int hash = this.baUnit != null ? baUnit.GetHashCode() : 0;
            int hash_text = this.text != null ? this.text.GetHashCode() : 0;
            return hash ^ hash_text;
        }


        public static string QUALITYTYPE_STD = "standard";
        public static string QUALITYTYPE_FINE = "fine";
        public static string QUALITYTYPE_SUPER_FINE = "super-fine";
        public static string QUALITYTYPE_PHOTO = "photo";
        public static string QUALITYUNIT_DPI = "dpi";
        public static string QUALITYTYPE_DPI_100 = "100";
        public static string QUALITYTYPE_DPI_200 = "200x100";
        public static string QUALITYTYPE_DPI_300 = "300";
        public static string QUALITYTYPE_DPI_600 = "600";
        public static string QUALITYTYPE_AUTO = "Auto";

        public BrBaQuality() {
        }

        public BrBaQuality(string unit,string value) {
            this.baUnit = unit;
            this.text = value;
        }

        public string getValue(string defaultValue) {
            return this.text;
        }

        public BrBaQuality setValue(string newValue) {
            this.text = newValue;
            return this;
        }


        /// <summary>
        /// A missing unit, as in the fine, super-fine, photo and Auto templates, yields
        /// defaultUnit.
        /// </summary>
        public string getUnit(string defaultUnit) {
            if (this.baUnit == null) {
                return defaultUnit;
            }
            return this.baUnit;
        }
        public BrBaQuality setUnit(string newUnit) {
            this.baUnit = newUnit;
            return this;
        }

    }
}
