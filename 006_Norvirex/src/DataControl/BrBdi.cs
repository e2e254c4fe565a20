/*
 * Maps a device-information XML tree onto objects through XmlSerializer attributes, and turns
 * parts of that tree into BrJsonObject values. A General node holds Common, AddressBook and Fax.
 * AddressBook holds lists of general and group phone books. Copy, Fax and the phone-book classes
 * build JSON whose keys come from jsonKey, mostly from type names. An UNKNOWN enum value is
 * written as null rather than as text. The "constrained" attribute is kept as a raw string and is
 * turned into a BrConstrained on every call.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections.Generic;

namespace Norvirex.DataControl
{
    public class BrBdiAddressBook : BrXmlBase
    {
        [XmlElement("GeneralBooks", Namespace = BR_BDI)]
        public BrBdiGeneralBooks bdiGeneralBooks { get; set; }

        [XmlElement("GroupBooks", Namespace = BR_BDI)]
        public BrBdiGroupBooks bdiGroupBooks { get; set; }

        /// <summary>
        /// The attribute is qualified, so XmlSerializer binds it only when it carries the BR_BDI
        /// namespace, not when it is written without a prefix.
        /// </summary>
        [XmlAttribute("constrained", Form = XmlSchemaForm.Qualified, Namespace = BR_BDI)]
        public String constrained { get; set; }

        public BrBdiGeneralBooks getBdiGeneralBooks()
        {
            return this.bdiGeneralBooks;
        }

        public BrBdiGroupBooks getBdiGroupBooks()
        {
            return this.bdiGroupBooks;
        }
    }

    public class BrBdiCommon : BrXmlBase
    {
        [XmlElement("Feature", Namespace = MS_PSF)]
        public List<BrPsfFeature> psfFeatureList { get; set; }

        [XmlElement("Property", Namespace = MS_PSF)]
        public List<BrPsfProperty> psfPropertyList {  get; set; }

        public List<BrPsfFeature> getPsfFeatureList()
        {
            return this.psfFeatureList;
        }

        public List<BrPsfProperty> getPsfPropertyList()
        {
            return this.psfPropertyList;
        }
    }

    public class BrBdiCopy : BrXmlBase, IBrSerioCopyCaps
    {
        [XmlElement("Scan", Namespace = BR_BDI)]
        public BrPsfLists bdiScan { get; set; }

        [XmlElement("Print", Namespace = BR_BDI)]
        public BrPsfLists bdiPrint { get; set; }

        [XmlAttribute("constrained", Form = XmlSchemaForm.Qualified, Namespace = BR_BDI)]
        public String constrained {  get; set; }

        public IBrSerioScanCaps getScan()
        {
            return this.bdiScan;
        }

        public IBrSerioPrintCaps getPrint()
        {
            return this.bdiPrint;
        }

        public BrConstrained getConstrained()
        {
            // The string is parsed again on each call, so a change to the constrained property
            // shows at once in getConstrained and toJsonObject.
            return BrConstrainedExtend.nameValueOf(constrained);
        }

        public BrJsonObject toJsonObject()
        {
            var jsonObject = new BrJsonObject();
            // Both keys come from the interface type's Name, giving "IBrSerioScanCaps" and
            // "IBrSerioPrintCaps". Scan and Print share the BrPsfLists type but are serialized by
            // different methods, and an absent element is put as null.
            jsonObject.put(jsonKey(typeof(IBrSerioScanCaps)), bdiScan != null ? bdiScan.toJsonObjectScan(new BrJsonObject()) : null);
            jsonObject.put(jsonKey(typeof(IBrSerioPrintCaps)), bdiPrint != null ? bdiPrint.toJsonObjectPrint(new BrJsonObject()) : null);
            BrConstrained constrained = getConstrained();
            jsonObject.put(jsonKey(typeof(BrConstrained)), constrained == BrConstrained.UNKNOWN ? null : constrained.ToString());
            // Callers get null instead of an object whose Length is zero.
            return (jsonObject.Length > 0) ? jsonObject : null;
        }

    }

    public class BrBdiFax : BrXmlBase, IBrFaxCaps
    {

        [XmlElement("Property", Namespace = MS_PSF)]
        public List<BrPsfProperty> psfPropertyList { get; set; }

        [XmlAttribute("constrained", Form = XmlSchemaForm.Qualified, Namespace = BR_BDI)]
        public String constrained { get; set; }


        public List<BrPsfProperty> getPsfPropertyList()
        {
            return this.psfPropertyList;
        }

        /// <summary>
        /// Returns defaultValue when there is no property list or no property named
        /// "bdi:ReceivedFaxMaxCount". Otherwise it passes defaultValue on to the property's own int
        /// conversion.
        /// </summary>
        public int getReceivedFaxMaxCount(int defaultValue)
        {
            if (psfPropertyList == null) { return defaultValue; }
            BrPsfProperty property = BrPsfProperty.findFirstOf(psfPropertyList, "bdi:ReceivedFaxMaxCount");
            if (property == null) { return defaultValue; }
            return property.getPsfValueInt(defaultValue);
        }

        public BrConstrained getConstrained()
        {
            return BrConstrainedExtend.nameValueOf(constrained);
        }

        public BrJsonObject toJsonObject()
        {
            var jsonObject = new BrJsonObject();
            // INVALID (-1) is the default, so a missing count appears as -1. Unlike the Copy
            // class, this method returns the object even when it holds nothing.
            jsonObject.put(jsonKey("ReceivedFaxMaxCount"), getReceivedFaxMaxCount(INVALID));
            BrConstrained constrained = getConstrained();
            jsonObject.put(jsonKey(typeof(BrConstrained)), constrained == BrConstrained.UNKNOWN ? null : constrained.ToString());
            return jsonObject;
        }


    }

    public class BrBdiGeneral : BrXmlBase
    {
        [XmlElement("Common", Namespace = BR_BDI)]
        public BrBdiCommon bdiCommon { get; set; }

        [XmlElement("AddressBook", Namespace = BR_BDI)]
        public BrBdiAddressBook bdiAddressBook { get; set; }

        [XmlElement("Fax", Namespace = BR_BDI)]
        public BrBdiFax bdiFax { get; set; }

        public BrBdiCommon getBdiCommon()
        {
            return this.bdiCommon;
        }

        public BrBdiAddressBook getBdiAddressBook()
        {
            return this.bdiAddressBook;
        }

        public BrBdiFax getBdiFax()
        {
            return this.bdiFax;
        }

    }

    public class BrBdiGeneralBook : BrBdiPhoneBook, IBrNameBdiType<String>, IBrGeneralPhoneBookCaps
    {
        [XmlAttribute("type", Form = XmlSchemaForm.Qualified, Namespace = BR_BDI)]
        public String bdiType { get; set; }

        /// <summary>
        /// The type is worked out from both the inherited name and the bdi:type attribute, not from
        /// the attribute alone.
        /// </summary>
        public override BrPhoneBookType getPhoneBookType()
        {
            return BrPhoneBook.valueOf(name, bdiType);
        }

        public String getType()
        {
            // Mapping null to "" keeps the JSON "Type" value a string even when the attribute is
            // absent.
            if (bdiType == null) { return ""; }
            return this.bdiType;
        }

        public String getBdiType()
        {
            return getType();
        }


        /// <summary>
        /// A null list or name gives null rather than an empty list. The type is handed to the
        /// checker as it is, even when it is null.
        /// </summary>
        internal static List<BrBdiGeneralBook> findAll(List<BrBdiGeneralBook> list, String name, String type)
        {
            if (list == null || name == null) { return null; }
            return BrUtility.findAll(list, new BrGeneralBookChecker<BrBdiGeneralBook>(name, type));
        }

        internal static BrBdiGeneralBook findFirstOfByType(List<BrBdiGeneralBook> list, String name, String type)
        {
            if (name == null || list == null) { return null; }
            // findAll already covers the null cases, so filtered is null only if findAll itself
            // returns null.
            List<BrBdiGeneralBook> filtered = findAll(list, name, type);
            return (filtered != null && (filtered.Count > 0)) ? filtered[0] : null;
        }

        public IBrScaleCaps getContactIndex(IBrScaleCaps defaultValue)
        {
            // Takes the first parameter definition named ContactIndex from the inherited list and
            // uses it as scale caps. defaultValue is returned only when no such definition is
            // found.
            BrPsfParameterDef parameterDef = BrPsfParameterDef.findFirstOf(psfParameterDefList, BrPsfParameterDefName.ContactIndex);
            IBrScaleCaps caps = parameterDef;
            return (caps != null) ? caps : defaultValue;
        }

        public IBrPhoneNumberCaps getPhoneNumberCaps(IBrPhoneNumberCaps defaultValue)
        {
            BrPsfParameterDef parameterDef = BrPsfParameterDef.findFirstOf(psfParameterDefList, BrPsfParameterDefName.PhoneNumber);
            IBrPhoneNumberCaps caps = parameterDef;
            return (caps != null) ? caps : defaultValue;
        }

        public IBrScaleCaps getEmailAddressCaps(IBrScaleCaps defaultValue)
        {
            BrPsfParameterDef parameterDef = BrPsfParameterDef.findFirstOf(psfParameterDefList, BrPsfParameterDefName.EmailAddress);
            IBrScaleCaps caps = parameterDef;
            return (caps != null) ? caps : defaultValue;
        }

        /// <summary>
        /// Extends the base JSON, or a new object if the base gives null. It adds the phone-book
        /// type, the raw Type string and three caps objects. Each caps lookup passes null as its
        /// default, so a missing definition reaches safeToJsonObject as null.
        /// </summary>
        public override BrJsonObject toJsonObject()
        {
            BrJsonObject jsonObject = base.toJsonObject();
            if (jsonObject == null) { jsonObject = new BrJsonObject(); }
            BrPhoneBookType type = getPhoneBookType();
            jsonObject.put(jsonKey(typeof(BrPhoneBookType)), type == BrPhoneBookType.UNKNOWN ?  null : type.ToString());
            jsonObject.put(jsonKey("Type"), getType());
            jsonObject.put(jsonKey("ContactIndex", typeof(IBrScaleCaps)), BrUtility.safeToJsonObject(getContactIndex(null)));
            jsonObject.put(jsonKey(typeof(IBrPhoneNumberCaps)), BrUtility.safeToJsonObject(getPhoneNumberCaps(null)));
            jsonObject.put(jsonKey("EmailAddress", typeof(IBrScaleCaps)), BrUtility.safeToJsonObject(getEmailAddressCaps(null)));
            return (jsonObject.Length > 0) ? jsonObject : null;
        }
    }

    public class BrBdiGeneralBooks : BrXmlBase
    {
        [XmlElement("GeneralBook", Namespace = BR_BDI)]
        public List<BrBdiGeneralBook> bdiGenerakBookList { get; set; }

        public List<BrBdiGeneralBook> getBdiGenerakBookList()
        {
            return this.bdiGenerakBookList;
        }
    }

    public class BrBdiGroupBook : BrBdiPhoneBook, IBrGroupPhoneBookCaps
    {
        public override BrPhoneBookType getPhoneBookType()
        {
            // A group book reports Group no matter what its XML holds, so the UNKNOWN check in
            // toJsonObject never takes the null branch.
            return BrPhoneBookType.Group;
        }

        public override BrJsonObject toJsonObject()
        {
            // type is Group
            BrJsonObject jsonObject = base.toJsonObject();
            // Without this the put calls below would run on a null base result.
            if (jsonObject == null) { jsonObject = new BrJsonObject(); }
            BrPhoneBookType type = getPhoneBookType();
            jsonObject.put(jsonKey(typeof(BrPhoneBookType)), type == BrPhoneBookType.UNKNOWN ? null : type.ToString());
            return (jsonObject.Length > 0) ? jsonObject : null;
        }
    }

    public class BrBdiGroupBooks : BrXmlBase
    {
        [XmlElement("GroupBook", Namespace = BR_BDI)]
        public List<BrBdiGroupBook> bdiGroupBookList { get; set; }

        public List<BrBdiGroupBook> getBdiGroupBookList()
        {
            return this.bdiGroupBookList;
        }
    }
}
