/*
 * Root of the device-capabilities XML document, holding the General and Serio sections and
 * answering capability queries from them. A phone book lookup turns a BrPhoneBookType into a book
 * description through BrPhoneBook.PhoneBooks. It then searches either the group books or the
 * general books of the address book. Device strings such as the model name are read as named
 * properties of the common section, and the caller's default is returned whenever any link in that
 * chain is absent. toJsonObject gathers all of these, walking every phone book type except
 * UNKNOWN.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace Norvirex.DataControl
{
    [XmlRoot("MfpCapabilities", Namespace = "http://schemas.brother.info/mfc/controller/phx/2013/04/deviceinfoschemakeywords")]
    public class BrMfpCapabilities : BrXmlRootElement, IBrCapabilities, IBrCapsBase
    {
        /// <summary>
        /// Prefixes used when writing the document: psk, psf, xsi, xs and bdi, plus one entry with
        /// an empty name and namespace.
        /// </summary>
        public static XmlSerializerNamespaces NAMESPACE_DICTIONARY = new XmlSerializerNamespaces(new XmlQualifiedName[]{
			new XmlQualifiedName(),
			new System.Xml.XmlQualifiedName("psk","http://schemas.microsoft.com/windows/2003/08/printing/printschemakeywords"),
			new System.Xml.XmlQualifiedName("psf","http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework"),
			new System.Xml.XmlQualifiedName("xsi","http://www.w3.org/2001/XMLSchema-instance"),
			new System.Xml.XmlQualifiedName("xs","http://www.w3.org/2001/XMLSchema"),
			new System.Xml.XmlQualifiedName("bdi","http://schemas.brother.info/mfc/controller/phx/2013/04/deviceinfoschemakeywords")
		});
        private static Dictionary<string, CultureInfo> StringToLocaleMap = new Dictionary<string, CultureInfo>();
        
        [XmlElement("General", Namespace = "http://schemas.brother.info/mfc/controller/phx/2013/04/deviceinfoschemakeywords")]
        public BrBdiGeneral bdiGeneral { get; set; }

        [XmlElement("Serio", Namespace = "http://schemas.brother.info/mfc/controller/phx/2013/04/deviceinfoschemakeywords")]
        public BrBdiSerio bdiSerio { get; set; }
       
        public BrBdiGeneral getBdiGeneral() { return this.bdiGeneral; }
        public BrBdiSerio getBdiSerio() { return this.bdiSerio; }

        /// <summary>
        /// Looks up the description for phoneBookType in BrPhoneBook.PhoneBooks before the address
        /// book is searched. A missing General section gives a null address book, and so a null
        /// result.
        /// </summary>
        public IBrPhoneBookCaps getPhoneBook(BrPhoneBookType phoneBookType)
        {
            BrBdiAddressBook addressBook = (this.bdiGeneral != null) ? this.bdiGeneral.getBdiAddressBook() : null;
            return this.getPhoneBook(addressBook, BrPhoneBook.PhoneBooks[phoneBookType]);
        }
 

        /// <summary>
        /// Group books match by name alone, while general books go through findFirstOfByType, which
        /// also compares the description's type. Every missing level along the way returns null
        /// rather than throwing.
        /// </summary>
        private IBrPhoneBookCaps getPhoneBook(BrBdiAddressBook bdiAddressBook, BrPhoneBook phoneBookType)
        {
            if (phoneBookType == null || bdiAddressBook == null)
            {
                return null;
            }
            if (phoneBookType.isGroup())
            {
                BrBdiGroupBooks groupBooks = bdiAddressBook.getBdiGroupBooks();
                if (groupBooks == null)
                {
                    return null;
                }
                // This is the first group book in list order whose name matches the description's
                // name.
                BrBdiGroupBook result = BrBdiPhoneBook.findFirstOf<BrBdiGroupBook>(groupBooks.getBdiGroupBookList(), phoneBookType.getName());
                if (result == null)
                {
                    return null;
                }
                return result;
            }
            else
            {
                BrBdiGeneralBooks generalBooks = bdiAddressBook.getBdiGeneralBooks();
                if (generalBooks == null)
                {
                    return null;
                }
                // A book whose name matches but whose type differs is skipped here.
                BrBdiGeneralBook result = BrBdiGeneralBook.findFirstOfByType(generalBooks.getBdiGenerakBookList(), phoneBookType.getName(), phoneBookType.getType());
                if (result == null)
                {
                    return null;
                }
                return result;
            }
        }

        public IBrFaxCaps getFax()
        {
            if (this.bdiGeneral == null) return null;
            return this.bdiGeneral.getBdiFax();
        }

        public IBrSerioCapabilities getSerioCapabilities()
        {
            return this.bdiSerio;
        }

        /// <summary>
        /// The four device-string getters differ only in the bdi:-prefixed property name they look
        /// up.
        /// </summary>
        public string getPlatformVersion(string defaultValue)
        {
            BrBdiCommon bdiCommon = (this.bdiGeneral != null) ? this.bdiGeneral.getBdiCommon() : null;
            return this.getBdiCommonPropertyString(bdiCommon, "bdi:PlatformVersion", defaultValue);
        }

        public string getModelName(string defaultValue)
        {
            BrBdiCommon bdiCommon = (this.bdiGeneral != null) ? this.bdiGeneral.getBdiCommon() : null;
            return this.getBdiCommonPropertyString(bdiCommon, "bdi:ModelName", defaultValue);
        }

        public string getSerialNumber(string defaultValue)
        {
            BrBdiCommon bdiCommon = (this.bdiGeneral != null) ? this.bdiGeneral.getBdiCommon() : null;
            return this.getBdiCommonPropertyString(bdiCommon, "bdi:SerialNumber", defaultValue);
        }

        public string getFirmwareVersion(string defaultValue)
        {
            BrBdiCommon bdiCommon = (this.bdiGeneral != null) ? this.bdiGeneral.getBdiCommon() : null;
            return this.getBdiCommonPropertyString(bdiCommon, "bdi:FirmwareVersion", defaultValue);
        }

        /// <summary>
        /// Falls back to defaultValue when the section or the property is missing. The default is
        /// also passed on to getPsfValueString, which decides what to return when the property
        /// holds no usable value.
        /// </summary>
        private string getBdiCommonPropertyString(BrBdiCommon bdiCommon, string propertyName, string defaultValue)
        {
            if (bdiCommon == null || propertyName == null)
            {
                return defaultValue;
            }
            BrPsfProperty result = BrPsfProperty.findFirstOf(bdiCommon.getPsfPropertyList(), propertyName);
            if (result == null)
            {
                return defaultValue;
            }
            return result.getPsfValueString(defaultValue);
        }

        /// <summary>
        /// Phone book, fax and serial caps become nested objects. The four strings are fetched with
        /// null defaults, so any missing one is put as a null value.
        /// </summary>
        public BrJsonObject toJsonObject()
        {
            BrJsonObject jo = new BrJsonObject();
            jo.put(jsonKey(typeof(IBrPhoneBookCaps), null, false), this.toJsongetPhoneBook());
            jo.put(jsonKey(typeof(IBrFaxCaps), null, false), BrUtility.safeToJsonObject(this.getFax()));
            jo.put(jsonKey(typeof(IBrSerioCapabilities), null, false), BrUtility.safeToJsonObject(this.getSerioCapabilities()));
            jo.put(jsonKey("PlatformVersion", null, false), this.getPlatformVersion(null));
            jo.put(jsonKey("ModelName", null, false), this.getModelName(null));
            jo.put(jsonKey("SerialNumber", null, false), this.getSerialNumber(null));
            jo.put(jsonKey("FirmwareVersion", null, false), this.getFirmwareVersion(null));
            return jo.Length <= 0 ? null : jo;
        }

        /// <summary>
        /// Each type goes through the public getPhoneBook, so the address book lookup is repeated
        /// per type. A type with no matching book maps to null under its enum name.
        /// </summary>
        private BrJsonObject toJsongetPhoneBook()
        {
            BrJsonObject jo = new BrJsonObject();
            // Enum.GetValues yields members in order of their underlying values, which fixes the
            // order of the put calls.
            foreach (BrPhoneBookType type in Enum.GetValues(typeof(BrPhoneBookType)))
            {
                if (type == BrPhoneBookType.UNKNOWN) continue;
                IBrPhoneBookCaps phoneBookCaps = this.getPhoneBook(type);
                jo.put(type.ToString(), phoneBookCaps != null ? phoneBookCaps.toJsonObject() : null);
            }
            return jo.Length <= 0 ? null : jo;        
        }
    }
    /// <summary>
    /// Each constructor forwards its message and inner exception unchanged to
    /// BrPhoenixFormatException.
    /// </summary>
    public class BrMfpCapabilitiesException : BrPhoenixFormatException
    {
        public BrMfpCapabilitiesException()
        {
        }

        public BrMfpCapabilitiesException(string detailMessage, Exception throwable) : base(detailMessage, throwable)
        {
        }

        public BrMfpCapabilitiesException(string detailMessage) : base(detailMessage)
        {
        }

        public BrMfpCapabilitiesException(Exception throwable) : base(throwable)
        {
        }
    }
}
