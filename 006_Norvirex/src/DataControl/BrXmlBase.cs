/*
 * Base for the XML-mapped data types. It holds the namespace URIs that their serializer attributes
 * name, the namespace declarations XmlSerializer keeps, an untyped tag, deep cloning through
 * BrDeepCopyUtil, and the jsonKey builders behind every JSON key. BrXmlRootElement adds a slot for
 * an exception and a generic Parse that deserializes a stream into a chosen subclass.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;

namespace Norvirex.DataControl
{
    public class BrXmlBase
    {
        public const String MS_PSK = "http://schemas.microsoft.com/windows/2003/08/printing/printschemakeywords";
        public const String MS_PSF = "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework";
        public const String W3_XSI = "http://www.w3.org/2001/XMLSchema-instance";
        public const String W3_XS = "http://www.w3.org/2001/XMLSchema";
        public const String W3_ATOM = "http://www.w3.org/2005/Atom";
        public const String BR_BDI = "http://schemas.brother.info/mfc/controller/phx/2013/04/deviceinfoschemakeywords";
        public const String BR_BA = "http://schemas.brother.info/mfc/controller/phx/2013/04/addressbookschemakeywords";
        public const String BR_FAX = "http://schemas.brother.info/mfc/controller/phx/2013/04/faxschemakeywords";

        public const String IETF_VCARD = "urn:ietf:params:xml:ns:vcard-4.0";

        /// <summary>
        /// XmlSerializer fills this with the prefix declarations it meets and writes them back out
        /// when serializing.
        /// </summary>
        [XmlNamespaceDeclarations()]
        public XmlSerializerNamespaces Namespaces { get; set; }

        /// <summary>
        /// Default for missing integer values, which then show as -1 in JSON.
        /// </summary>
        public const int INVALID = -1;

        /// <summary>
        /// Only Namespaces is compared here, through safeEquals.
        /// </summary>
        public override bool Equals(Object o)
        {
            if (this == o) { return true; }
            if (o == null) { return false; }
            if (!(o is BrXmlBase)) { return false; }
            BrXmlBase b = (BrXmlBase)o;
            if (!BrUtility.safeEquals(Namespaces, b.Namespaces)) { return false; }
            return true;
        }

        public override int GetHashCode()
        {
            return (Namespaces != null ? Namespaces.GetHashCode() : 0) ^ (base.GetHashCode());
        }

        /// <summary>
        /// Private, so XmlSerializer neither reads nor writes it.
        /// </summary>
        Object _user = null;

        protected class BrLocalBase
        {
            public Object Clone()
            {
                BrLocalBase n = BrDeepCopyUtil.DeepCloneForDataControl<BrLocalBase>(this);
                // A null deep copy becomes NotImplementedException rather than a null clone.
                if (n == null) { throw new NotImplementedException(); }
                return n;
            }
        }

        protected BrLocalBase local = null;

        /// <summary>
        /// After the deep copy, local is replaced by its own clone when it is set.
        /// </summary>
        public Object Clone()
        {
            BrXmlBase o = BrDeepCopyUtil.DeepCloneForDataControl<BrXmlBase>(this);
            if (local != null) { o.local = (BrLocalBase)local.Clone(); }
            return o;
        }

        public Object getTag(Object defaultTag)
        {
            // The default is returned only while no tag has been set; setTag returns this so calls
            // can be chained.
            if (_user == null) { return defaultTag; }
            return _user;
        }

        public BrXmlBase setTag(Object newTag)
        {
            _user = newTag;
            return this;
        }

        protected static String jsonKey(Type key, bool trueIfWithoutAlternate)
        {
            return jsonKey((key != null) ? key.Name : null, (Type)null, trueIfWithoutAlternate);
        }

        protected static String jsonKey(String key, bool trueIfWithoutAlternate)
        {
            return jsonKey(key, (Type)null, trueIfWithoutAlternate);
        }

        protected static String jsonKey(Type key, Type formatType = null, bool trueIfWithoutAlternate = false)
        {
            return jsonKey((key != null) ? key.Name : null, formatType, trueIfWithoutAlternate);
        }

        protected static String jsonKey(String key, Type formatType = null, bool trueIfWithoutAlternate = false)
        {
            // Builds key, then "@true" if flagged, then "::" and the format type's Name. For
            // example, ("ContactIndex", typeof(IBrScaleCaps)) gives "ContactIndex::IBrScaleCaps",
            // and a null key contributes "".
            return ((key != null) ? key : "") + (trueIfWithoutAlternate ? "@true" : "") + ((formatType != null) ? "::" + formatType.Name : "");
        }
    }

    [XmlRoot()]
    public class BrXmlRootElement : BrXmlBase, IBrXmlResponse
    {
        /// <summary>
        /// Ignored by XmlSerializer, so only code sets it; isSuccess is true exactly while it is
        /// null.
        /// </summary>
        [XmlIgnore()]
        public Exception e = null;

        [XmlElement()]
        public String text { set; get; }
        
        public virtual bool isSuccess()
        {
            return (e == null);
        }
        
        public virtual Exception getException()
        {
            return e;
        }

        public static T Parse<T>(Stream stream) where T:BrXmlRootElement
        {
            // A new serializer is built on every call. Parse never sets e, so deserialization
            // errors reach the caller as exceptions.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            T result = (T)serializer.Deserialize(stream);
            return result;
        }

        public class TestSerializer : XmlSerializer
        {
        }
    }
}
