using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    public static class BrAddressBookSchemaKeywords
    {
        /// <summary>
        /// Namespace of the address book's own elements and attributes, prefixed "ba".
        /// </summary>
        public const string BA_NS = BrXmlBase.BR_BA;
    }

    /// <summary>
    /// The entries of one phone book, as the device's address book sends and takes them.
    /// </summary>
    [XmlRoot("vcards", Namespace = IETF_VCARD)]
    public class BrVcards : BrXmlRootElement
    {
        public static XmlSerializerNamespaces NAMESPACE_DICTIONARY = new XmlSerializerNamespaces(new XmlQualifiedName[]{
            new XmlQualifiedName("", IETF_VCARD),
            new XmlQualifiedName("ba", BrAddressBookSchemaKeywords.BA_NS)
        });

        [XmlElement("vcard")]
        public List<BrVcard> vcard { get; set; }

        private BrPhoneBookType phoneBookType = BrPhoneBookType.UNKNOWN;

        public List<BrVcard> getVcard() { return this.vcard; }

        public BrPhoneBookType getPhoneBookType() { return this.phoneBookType; }

        /// <summary>
        /// The book is not in the XML; it is handed down to every entry read with it.
        /// </summary>
        public BrVcards setPhoneBookType(BrPhoneBookType phoneBookType)
        {
            this.phoneBookType = phoneBookType;
            if (this.vcard != null)
            {
                foreach (BrVcard v in this.vcard) { v.setPhoneBookType(phoneBookType); }
            }
            return this;
        }
    }

    /// <summary>
    /// One entry; its telephone numbers and mail addresses are its contact infos, each at its index.
    /// </summary>
    public class BrVcard : BrXmlBase
    {
        [XmlAttribute("id", Form = XmlSchemaForm.Qualified, Namespace = BrAddressBookSchemaKeywords.BA_NS)]
        public int id { get; set; } = INVALID;

        [XmlElement("tel")]
        public List<BrTel> tel { get; set; }

        [XmlElement("email")]
        public List<BrEmail> email { get; set; }

        private BrPhoneBookType phoneBookType = BrPhoneBookType.UNKNOWN;

        public int getId() { return this.id; }

        public BrVcard setId(int id)
        {
            this.id = id;
            return this;
        }

        public BrPhoneBookType getPhoneBookType() { return this.phoneBookType; }

        public BrVcard setPhoneBookType(BrPhoneBookType phoneBookType)
        {
            this.phoneBookType = phoneBookType;
            return this;
        }

        /// <summary>
        /// The telephone number or mail address at index idx1, or null when there is none.
        /// </summary>
        public BrContactInfoBase getContactInfo(int idx1)
        {
            var infos = new List<BrContactInfoBase>();
            if (this.tel != null) { infos.AddRange(this.tel); }
            if (this.email != null) { infos.AddRange(this.email); }
            return infos.Find(info => info.getIndex() == idx1);
        }
    }

    /// <summary>
    /// A telephone number of an entry; the callers here need only its index.
    /// </summary>
    public class BrTel : BrContactInfoBase
    {
    }

    public class BrEmail : BrContactInfoBase
    {
    }

    /// <summary>
    /// The phone book a group entry's members come from, named by dial type and book name.
    /// </summary>
    public class BrGroupLinkedAddress : BrXmlBase
    {
        public string type { get; set; }

        public string name { get; set; }

        public string getType() { return this.type; }

        public string getName() { return this.name; }
    }
}
