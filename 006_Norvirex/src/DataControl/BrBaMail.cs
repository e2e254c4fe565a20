/*
 * Holds the color, file type and quality of a mail entry in the BA namespace and converts them to
 * and from the vcard enums. Color and file type pass through the BrEnumDictionaries tables and
 * BrTool.GetEnumFromString. Quality passes through the fixed table in BrVcardQuality. Each getter
 * takes a default that is returned when no usable value is stored.
 */
using System;
using System.Xml.Serialization;

namespace Norvirex.DataControl{

    public class BrBaMail : BrXmlBase, IBrBaQuality<BrBaMail> {

        [XmlElement("color",Namespace=BrAddressBookSchemaKeywords.BA_NS)]
        public string baColor{
            get;set;
        }

        [XmlElement("file-type",Namespace=BrAddressBookSchemaKeywords.BA_NS)]
        public string baFileType{
            get;set;
        }

        [XmlElement("quality",Namespace=BrAddressBookSchemaKeywords.BA_NS)]
        public BrBaQuality baQuality{
            get;set;
        }


        /// <summary>
        /// All three fields must match before the base class is consulted.
        /// </summary>
        public override bool Equals(object o){
        if (this == o) return true;
        if (o == null) return false;
        if (!(o is BrBaMail)) return false;

        BrBaMail another = (BrBaMail)o;

        if(!BrUtility.safeEquals(this.baColor, another.baColor)){
            return false;
        }
        if(!BrUtility.safeEquals(this.baFileType, another.baFileType)){
            return false;
        }
        if(!BrUtility.safeEquals(this.baQuality, another.baQuality)){
            return false;
        }
        return base.Equals(another);
        }

        public override int GetHashCode() {
            int hash = this.baColor != null ? this.baColor.GetHashCode() : 0;
            int hash_FileType = this.baFileType != null ? this.baFileType.GetHashCode() : 0;
            int hash_Quality  = this.baQuality != null ? this.baQuality.GetHashCode() : 0;

            return hash ^ hash_FileType ^ hash_Quality ^ base.GetHashCode();
        }

        /// <summary>
        /// A null color returns the default without any table lookup.
        /// </summary>
        public BrVcardColorType getColor(BrVcardColorType defaultColor) {
            if (this.baColor == null) {
                return defaultColor;
            }
            return BrTool.GetEnumFromString(this.baColor, BrEnumDictionaries.VcardColorTypeTable, defaultColor);
        }

        public BrBaMail setColor(BrVcardColorType newColor) {
            this.baColor = BrEnumDictionaries.VcardColorTypeTable[newColor];
            return this;
        }


        public BrVcardFileType getFileType(BrVcardFileType defaultFileType) {
            if (this.baFileType == null) {
                return defaultFileType;
            }
            return BrTool.GetEnumFromString(this.baFileType, BrEnumDictionaries.VcardFileTypeTable, defaultFileType);
        }

        public BrBaMail setFileType(BrVcardFileType newFileType) {
            this.baFileType = BrEnumDictionaries.VcardFileTypeTable[newFileType];
            return this;
        }

        /// <summary>
        /// Returns the default both when no quality is stored and when the stored one matches no
        /// table entry, since valueOf yields UNKNOWN in both cases.
        /// </summary>
        public BrVcardQualityType getQuality(BrVcardQualityType defaultQualityType) {
            BrVcardQualityType qualityType = BrVcardQuality.valueOf(this.baQuality);
            if (qualityType == BrVcardQualityType.UNKNOWN) {
                return defaultQualityType;
            }else{
                return qualityType;
            }
        }

        /// <summary>
        /// Passing UNKNOWN stores null, because the table holds no quality for it, so a later
        /// getQuality returns its default.
        /// </summary>
        public BrBaMail setQuality(BrVcardQualityType qualityType) {
            this.baQuality =  BrVcardQuality.createBaQuality(  qualityType );
            return this;
        }
    }
}
