using System.Collections.Generic;
using System.Linq;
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
    /// A group entry holds its members (contact ids) and the book they come from instead.
    /// </summary>
    public class BrVcard : BrXmlBase, IBrVcardSpeed<BrVcard>, IBrVcardGroup<BrVcard>
    {
        [XmlAttribute("id", Form = XmlSchemaForm.Qualified, Namespace = BrAddressBookSchemaKeywords.BA_NS)]
        public int id { get; set; } = INVALID;

        [XmlElement("fn")]
        public BrVcardText fn { get; set; }

        [XmlElement("sort-string", Namespace = BrAddressBookSchemaKeywords.BA_NS)]
        public BrBaSortString baSortString { get; set; }

        [XmlElement("tel")]
        public List<BrTel> tel { get; set; }

        [XmlElement("email")]
        public List<BrEmail> email { get; set; }

        [XmlElement("group-linked-address", Namespace = BrAddressBookSchemaKeywords.BA_NS)]
        public BrGroupLinkedAddress baGroupLinkedAddress { get; set; }

        [XmlElement("members", Namespace = BrAddressBookSchemaKeywords.BA_NS)]
        public BrBaMembers baMembers { get; set; }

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

        public string getName(string defaultName) { return (this.fn != null && this.fn.text != null) ? this.fn.text : defaultName; }

        public BrVcard setName(string name)
        {
            this.fn = (name != null) ? new BrVcardText { text = name } : null;
            return this;
        }

        public string getSortString(string defaultRubi) { return (this.baSortString != null && this.baSortString.getValue() != null) ? this.baSortString.getValue() : defaultRubi; }

        public BrVcard setSortString(string newRubi)
        {
            this.baSortString = (newRubi != null) ? new BrBaSortString(newRubi) : null;
            return this;
        }

        public BrGroupLinkedAddress getGroupLinkedAddress(BrGroupLinkedAddress defaultGLA) { return this.baGroupLinkedAddress ?? defaultGLA; }

        public BrVcard setGroupLinkedAddress(BrGroupLinkedAddress gla)
        {
            this.baGroupLinkedAddress = gla;
            return this;
        }

        public List<BrBaMember> getGroupMembers(List<BrBaMember> defaultMemberList) { return (this.baMembers != null && this.baMembers.getMember() != null) ? this.baMembers.getMember() : defaultMemberList; }

        public BrVcard setGroupMembers(List<BrBaMember> newMemberList)
        {
            this.baMembers = (newMemberList != null) ? new BrBaMembers().setMember(newMemberList) : null;
            return this;
        }

        public List<BrTel> getTel() { return this.tel; }

        public BrVcard setTel(List<BrTel> newList)
        {
            this.tel = newList;
            return this;
        }

        public List<BrEmail> getEmail() { return this.email; }

        public BrVcard setEmail(List<BrEmail> newList)
        {
            this.email = newList;
            return this;
        }

        /// <summary>
        /// The telephone number or mail address at index idx1, or null when there is none.
        /// </summary>
        public BrContactInfoBase getContactInfo(int idx1)
        {
            return getContactInfoList<BrContactInfoBase>(null).Find(info => info.getIndex() == idx1);
        }

        /// <summary>
        /// The contact info the id names, when the id names this entry of this book.
        /// </summary>
        public BrContactInfoBase getContactInfoByContactId(BrBaMember.BrContactId cid, BrContactInfoBase defaultValue)
        {
            if (cid == null || cid.getId() != this.id || BrPhoneBook.valueOf(cid) != this.phoneBookType) { return defaultValue; }
            return getContactInfo(cid.getIndex()) ?? defaultValue;
        }

        /// <summary>
        /// Puts newInfo at index1 in place of whatever info held that index; null only clears it.
        /// </summary>
        public BrVcard setContactInfo(int index1, BrContactInfoBase newInfo)
        {
            List<BrContactInfoBase> infos = getContactInfoList<BrContactInfoBase>(null);
            infos.RemoveAll(info => info.getIndex() == index1);
            if (newInfo != null) { infos.Add(newInfo.setIndex(index1)); }
            setContactInfoList(infos);
            return this;
        }

        /// <summary>
        /// Telephone numbers first, then mail addresses, of type TypeCInfo.
        /// </summary>
        public List<TypeCInfo> getContactInfoList<TypeCInfo>(TypeCInfo filterClass) where TypeCInfo : BrContactInfoBase
        {
            var infos = new List<TypeCInfo>();
            if (this.tel != null) { infos.AddRange(this.tel.OfType<TypeCInfo>()); }
            if (this.email != null) { infos.AddRange(this.email.OfType<TypeCInfo>()); }
            return infos;
        }

        public IBrVcardSpeed<BrVcard> setContactInfoList(List<BrContactInfoBase> list)
        {
            this.tel = null;
            this.email = null;
            return addContactInfoList(list);
        }

        public IBrVcardSpeed<BrVcard> addContactInfoList(List<BrContactInfoBase> list)
        {
            if (list == null) { return this; }
            foreach (BrTel t in list.OfType<BrTel>()) { (this.tel = this.tel ?? new List<BrTel>()).Add(t); }
            foreach (BrEmail e in list.OfType<BrEmail>()) { (this.email = this.email ?? new List<BrEmail>()).Add(e); }
            return this;
        }
    }

    /// <summary>
    /// A vCard text property, such as the formatted name fn.
    /// </summary>
    public class BrVcardText : BrXmlBase
    {
        [XmlElement("text")]
        public string text { get; set; }
    }

    /// <summary>
    /// A telephone number of an entry, at its index.
    /// </summary>
    public class BrTel : BrContactInfoBase
    {
        [XmlElement("text")]
        public string text { get; set; }
    }

    /// <summary>
    /// A mail address of an entry, at its index, with the device's mail and internet fax settings
    /// for it.
    /// </summary>
    public class BrEmail : BrContactInfoBase
    {
        [XmlElement("text")]
        public string text { get; set; }

        [XmlElement("function", Namespace = BrAddressBookSchemaKeywords.BA_NS)]
        public BrBaFunction baFunction { get; set; }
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
