/*
 * Wraps one sort string, serialized as a text child element; the value constructor and setValue
 * both write it, and setValue returns the object for chaining.
 */
using System.Xml.Serialization;

namespace Norvirex.DataControl{
    public class BrBaSortString: BrXmlBase{


        [XmlElement("text")]
        public string text{
            get;set;
        }

        public BrBaSortString() {

        }

        public BrBaSortString(string newValue) {
            this.setValue(newValue);
        }


        public string getValue() {
            return text;
        }

        public BrBaSortString setValue(string newValue) {
            this.text = newValue;
            return this;
        }
    }
}
