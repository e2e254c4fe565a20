/*
 * Maps device-capability XML onto objects for phone books, scan-and-send and the serial section,
 * and turns them back into JSON. Phone book subclasses keep a name, a constrained attribute and a
 * list of parameter definitions. The caps getters pick one definition by parameter name and fall
 * back to the caller's default. The toJsonObject methods call those getters with null defaults, so
 * an absent definition becomes a null JSON value, and BrBdiSerio nests the copy and scan-and-send
 * JSON under its own keys. The static finders match books by name, and BrGeneralBookChecker
 * matches by name and then by type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    /// <summary>
    /// Subclasses supply only the book type; the other members read the fields bound from the XML
    /// element.
    /// </summary>
    public abstract class BrBdiPhoneBook : BrXmlBase, IBrPhoneBookCaps, IBrConstrainedCaps, IBrCapsBase, IStringName
    {
        public abstract BrPhoneBookType getPhoneBookType();

        [XmlAttribute("name", Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://schemas.brother.info/mfc/controller/phx/2013/04/deviceinfoschemakeywords")]
        public string name { get; set; }

        [XmlElement("ParameterDef", Namespace = "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework")]
        public List<BrPsfParameterDef> psfParameterDefList { get; set; }

        /// <summary>
        /// Kept as the raw attribute string; getConstrained maps it to the enum on every call, so
        /// later changes to the string show up in the result.
        /// </summary>
        [XmlAttribute("constrained", Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://schemas.brother.info/mfc/controller/phx/2013/04/deviceinfoschemakeywords")]
        public string constrained { get; set; }

        public List<BrPsfParameterDef> getPsfParameterDefList() { return this.psfParameterDefList; }
        public BrConstrained getConstrained() { return BrConstrainedExtend.nameValueOf(this.constrained); }

        /// <summary>
        /// Returns null, not an empty list, when the list or the name is null; otherwise which
        /// items match is decided by BrStringNameChecker comparing each item against the name.
        /// </summary>
        public static List<T> findAll<T>(List<T> list, string name) where T : BrBdiPhoneBook
        {
            if (list == null || name == null)
            {
                return null;
            }
            return BrUtility.findAll<T>(list, new BrStringNameChecker<T>(name));
        }

        /// <summary>
        /// Returns the first match in list order, or null when an input is null or nothing matches;
        /// the null checks are repeated here so that findAll's null result is never indexed.
        /// </summary>
        public static T findFirstOf<T>(List<T> list, string name) where T : BrBdiPhoneBook
        {
            if (name == null || list == null)
            {
                return null;
            }

            List<T> results = findAll<T>(list, name);
            if (results == null || results.Count == 0) return null;
            return results[0];
        }

        public String getNameString() { return this.name; }
        public T getNameEnum<T>(T[] enumValues, T defaultValue, Dictionary<T, String> conversionTable) where T : struct, IFormattable, IComparable { return BrTool.ConvertStringToEnum<T>(enumValues, defaultValue, this.name, conversionTable); }
   
        /// <summary>
        /// The three caps getters share one pattern: they return the first parameter definition
        /// whose name equals the given key, else defaultValue. The BrPsfParameterDef itself is
        /// returned as the caps object.
        /// </summary>
        public IBrScaleCaps getRecordIdCaps(IBrScaleCaps defaultValue)
        {
            BrPsfParameterDef pd;
            // psfParameterDefList is passed on even when it is null, so that case is settled
            // inside BrPsfParameterDef.findFirstOf.
            if ((pd = BrPsfParameterDef.findFirstOf(this.psfParameterDefList, BrPsfParameterDefName.RecordId)) == null) return defaultValue;
            return pd;
        }
    
        public IBrPhoneNameCaps getNameCaps(IBrPhoneNameCaps defaultValue)
        {
            BrPsfParameterDef pd;
            if ((pd = BrPsfParameterDef.findFirstOf(this.psfParameterDefList, BrPsfParameterDefName.Name)) == null) return defaultValue;
            return pd;
        }
    
        public IBrPhoneNameCaps getSortStringCaps(IBrPhoneNameCaps defaultValue)
        {
            BrPsfParameterDef pd;
            if ((pd = BrPsfParameterDef.findFirstOf(this.psfParameterDefList, BrPsfParameterDefName.SortString)) == null) return defaultValue;
            return pd;
        }

        /// <summary>
        /// Passing null as each default means a missing definition hands null to
        /// BrUtility.safeToJsonObject in place of a caps object.
        /// </summary>
        public virtual BrJsonObject toJsonObject()
        {
            BrJsonObject jo = new BrJsonObject();
            jo.put(jsonKey("name",null,false), this.name);
            jo.put(jsonKey("RecordIdCaps", typeof(IBrScaleCaps),false), BrUtility.safeToJsonObject(this.getRecordIdCaps(null)));
            jo.put(jsonKey("NameCaps", typeof(IBrPhoneNameCaps), false), BrUtility.safeToJsonObject(this.getNameCaps(null)));
            jo.put(jsonKey("SortStringCaps", typeof(IBrPhoneNameCaps), false), BrUtility.safeToJsonObject(this.getSortStringCaps(null)));
            BrConstrained cs = this.getConstrained();
            // UNKNOWN is written as a null value rather than as its enum name; for any other value
            // getConstrained is called a second time to produce the string.
            jo.put(jsonKey(typeof(BrConstrained), null, false), cs == BrConstrained.UNKNOWN ? null : this.getConstrained().ToString());
            // A caller gets null, not an empty object, when Length reports no entries.
            return jo.Length <= 0 ? null : jo;
        }
    }

    /// <summary>
    /// Wraps the Scan and ImageSend child elements; both are held as BrPsfLists but are exposed
    /// through separate caps interfaces.
    /// </summary>
    public class BrBdiScanAndSend : BrXmlBase, IBrSerioScanAndSendCaps, IBrConstrainedCaps, IBrCapsBase

    {

        
        [XmlElement("Scan", Namespace = "http://schemas.brother.info/mfc/controller/phx/2013/04/deviceinfoschemakeywords")]
        public BrPsfLists bdiScan { get; set; }

     
        [XmlElement("ImageSend", Namespace = "http://schemas.brother.info/mfc/controller/phx/2013/04/deviceinfoschemakeywords")]
        public BrPsfLists bdiImageSend { get; set; }


        [XmlAttribute("constrained", Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://schemas.brother.info/mfc/controller/phx/2013/04/deviceinfoschemakeywords")]
        public string constrained { get; set; }



        public IBrSerioScanCaps getScan()
        {
            return this.bdiScan;
        }
    
        public IBrSerioImageSendCaps getImageSend()
        {
            return this.bdiImageSend;
        }

        public BrConstrained getConstrained()
        {
            return BrConstrainedExtend.nameValueOf(this.constrained);
        }

        public BrJsonObject toJsonObject()
        {
            BrJsonObject jo = new BrJsonObject();
            BrConstrained c = this.getConstrained();
            jo.put(jsonKey(typeof(BrConstrained), null, false), c == BrConstrained.UNKNOWN ? null : c.ToString());
            // Each list writes into a fresh BrJsonObject through its scan-specific or
            // image-send-specific method. The null check goes through the getter while the call
            // uses the field, and both refer to the same object.
            jo.put(jsonKey(typeof(IBrSerioScanCaps), null, false), this.getScan() != null ? this.bdiScan.toJsonObjectScan(new BrJsonObject()) : null);
            jo.put(jsonKey(typeof(IBrSerioImageSendCaps), null, false), this.getImageSend() != null ? this.bdiImageSend.toJsonObjectImageSend(new BrJsonObject()) : null);
            // Unlike the sibling classes, this returns jo even when it holds no entries.
            return jo;
        }
    }


    /// <summary>
    /// Top of the serial section: copy caps and scan-and-send caps, each read from its own child
    /// element.
    /// </summary>
    public class BrBdiSerio : BrXmlBase, IBrSerioCapabilities, IBrCapsBase
    {
        
        [XmlElement("Copy", Namespace = "http://schemas.brother.info/mfc/controller/phx/2013/04/deviceinfoschemakeywords")]
        public BrBdiCopy bdiCopy { get; set; }

        
        [XmlElement("ScanAndSend", Namespace = "http://schemas.brother.info/mfc/controller/phx/2013/04/deviceinfoschemakeywords")]
        public BrBdiScanAndSend bdiScanAndSend { get; set; }

        public IBrSerioCopyCaps getCopy()
       {
            return this.bdiCopy;
       }
    
        public IBrSerioScanAndSendCaps getScanAndSend()
        {
            return this.bdiScanAndSend;
        }

        public BrJsonObject toJsonObject()
        {
            BrJsonObject jo = new BrJsonObject();
            IBrSerioCopyCaps c = this.getCopy();
            IBrSerioScanAndSendCaps ss = this.getScanAndSend();
            // A missing child is still put, as a null value under its interface-derived key.
            jo.put(jsonKey(typeof(IBrSerioCopyCaps), null, false), c != null ? c.toJsonObject() : null);
            jo.put(jsonKey(typeof(IBrSerioScanAndSendCaps), null, false), ss != null ? ss.toJsonObject() : null);
            return jo.Length <= 0 ? null : jo;
        }
    }

    /// <summary>
    /// An item matches only when the base name check passes and then its type also equals the
    /// stored type, ignoring case.
    /// </summary>
    public class BrGeneralBookChecker<TITEM> : BrStringNameChecker<TITEM>, IBrFindAllChecker<TITEM>
    {
        private String mType;

        public override bool equal(TITEM item2)
        {
            if (!base.equal(item2))
            {
                return false;
            }
            // The item is cast through object to IBrNameBdiType<String>, so an item that does not
            // implement it throws InvalidCastException. A null mType makes every comparison false.
            return ((IBrNameBdiType<String>)(object)item2).getType().Equals(this.mType, StringComparison.OrdinalIgnoreCase);
        }

        public BrGeneralBookChecker(string name, string type) : base(name)
        {
            mType = type;
        }
    }
}
