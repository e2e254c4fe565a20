/*
 * Gives contact-info types an index, serialized as the qualified ba:index attribute, and bases
 * equality and hashing on that index alone. An unset index reads as 0.
 */
using System.Xml.Serialization;

namespace Norvirex.DataControl{
    public class BrContactInfoBase : BrXmlBase {
        
        [XmlAttribute("index",Namespace=BrAddressBookSchemaKeywords.BA_NS,Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public int index{ get; set;}

        
        /// <summary>
        /// Only index counts, so objects of different subclasses with the same index compare equal.
        /// </summary>
        public override bool Equals(object o) {
            if (this == o) return true;
            if (o == null) return false;
            if (!(o is BrContactInfoBase)) return false;

            BrContactInfoBase another = (BrContactInfoBase)o;
            
            return this.index == another.index;
        }

        public override int GetHashCode() {
            return this.index;
        }

        public int getIndex() {
            return this.index;
        }

        public BrContactInfoBase setIndex(int newIndex) {
            this.index = newIndex;
            return this;
        }
    }
}
