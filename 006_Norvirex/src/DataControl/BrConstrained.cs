/*
 * Maps Print Schema parameter definitions, properties, scored properties and typed values from
 * XML, and reads typed settings out of them. A parameter definition looks up a named property in
 * its list, the property hands off to its value element, and the value parses its text only when
 * its xsi:type fits. If any link is missing or mismatched, the getter falls back to the caller's
 * default. Name lookups go through BrUtility.findAll with a case-insensitive name checker and take
 * the first hit. Results can also be flattened into JSON objects, with -1 standing for an absent
 * number.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Norvirex.DataControl
{
	public class BrPsfParameterDef:BrPsfName,IBrScaleCaps,IBrPhoneNumberCaps,IBrPhoneNameCaps
	{
		//<psf:MaxValue psf:datatype="xs:integer"><psf:Value xsi:type="xs:integer">99</psf:Value></psf:MaxValue>
		[XmlElement("Property",Namespace="http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework")]
		public List<BrPsfProperty> psfPropertyList
		{
			get;set;
		}
		
		//--------
		// Psf
		//--------
		public BrPsfParameterDefName getNameEnum()
		{
			// Returns UNKNOWN when no name was parsed; a name that is absent from the table makes
			// the lookup throw ArgumentException.
			if (this.name != null)
			{
				return BrTool.GetEnumFromString<BrPsfParameterDefName>(this.name, BrEnumDictionaries.PsfParameterDefNameTable);
			}
			return BrPsfParameterDefName.UNKNOWN;
		}
		
		private List<BrPsfProperty> getPsfPropertylist()
		{
			return this.psfPropertyList;
		}
		private Int32 getPropertyListIntValue(string psfPropertyName, Int32 defaultValue)
		{
			// This is the shared path for every integer getter. A missing list, no property with a
			// matching name (case-insensitive, first wins) or a value not typed xs:integer each
			// yield defaultValue; for example, a Value typed xs:string gives defaultValue.
			if (psfPropertyList == null){ return defaultValue; }

			var property = BrPsfProperty.findFirstOf(psfPropertyList, psfPropertyName);
			if (property == null) { return defaultValue; }

			return property.getPsfValueInt(defaultValue);
		}

		private string getPropertyListStringValue(string psfPropertyName, string defaultValue)
		{
			// Follows the same chain as the integer path, but any non-null text is returned
			// whatever its xsi:type.
			if (psfPropertyList == null) { return defaultValue; }

			var property = BrPsfProperty.findFirstOf(psfPropertyList, psfPropertyName);
			if (property == null) { return defaultValue; }

			return property.getPsfValueString(defaultValue);
		}

		public Int32 getMaxValue(Int32 defaultValue)
		{
			return getPropertyListIntValue("psf:MaxValue", defaultValue);
		}
		public Int32 getMaxLength(int defaultValue)
		{
			return getPropertyListIntValue("psf:MaxLength", defaultValue);
		}
		public int getMinValue(int defaultValue)
		{
			return getPropertyListIntValue("psf:MinValue", defaultValue);
		}
		public int getMinLength(int defaultValue)
		{
			return getPropertyListIntValue("psf:MinLength", defaultValue);
		}
		public int getDefaultValue(int defaultValue)
		{
			return getPropertyListIntValue("psf:DefaultValue", defaultValue);
		}

		public string getPBXSymbol(string defaultSymbol)
		{
			return getPropertyListStringValue("bdi:PBXSymbol", defaultSymbol);
		}
		public string getPauseSymbol(string defaultSymbol)
		{
			return getPropertyListStringValue("bdi:PauseSymbol", defaultSymbol);
		}
		public BrCharacterType getCharacterType()
		{
			// The null default lets a missing property map to UNKNOWN; text that is not in
			// CharacterTypeTable throws ArgumentException.
			string type = getPropertyListStringValue("bdi:CharacterType", null);
			if (type == null)
			{
				return BrCharacterType.UNKNOWN;
			}
			return BrTool.GetEnumFromString<BrCharacterType>(type, BrEnumDictionaries.CharacterTypeTable);
		}

		public static List<BrPsfParameterDef> findAll(List<BrPsfParameterDef> list,BrPsfParameterDefName name)
		{
			
			// A null list gives null rather than an empty list; a name missing from
			// PsfParameterDefNameTable throws KeyNotFoundException from the indexer.
			if(list == null)
			{
				return null;
			}
			string nameString = BrEnumDictionaries.PsfParameterDefNameTable[name];
			return BrUtility.findAll(list,new BrStringNameChecker<BrPsfParameterDef>(nameString));
		}
		public static BrPsfParameterDef findFirstOf(List<BrPsfParameterDef> list,BrPsfParameterDefName name)
		{
			// Returns the first match in list order, or null when there is none or the list is
			// null.
			var ret = findAll(list, name);
			if (ret == null || ret.Count == 0)
			{
				return null;
			}
			return ret[0];
		}


		//--------
		// BrJsonObject
		//--------
		public override BrJsonObject toJsonObject()
		{
			BrJsonObject o = base.toJsonObject();

			BrCharacterType enumCharacterType = getCharacterType();

			// Each numeric getter is asked with -1 so numOrNull can turn a missing or unparsable
			// value into JSON null; a property that really holds -1 is also emitted as null.
			o.put(BrXmlBase.jsonKey("MaxLength"), BrUtility.numOrNull(getMaxLength(-1), invalid: -1));
			o.put(BrXmlBase.jsonKey("MinLength"), BrUtility.numOrNull(getMinLength(-1), invalid: -1));
			o.put(BrXmlBase.jsonKey("MaxValue"), BrUtility.numOrNull(getMaxValue(-1), invalid: -1));
			o.put(BrXmlBase.jsonKey("MinValue"), BrUtility.numOrNull(getMinValue(-1), invalid: -1));
			o.put(BrXmlBase.jsonKey("DefaultValue"), BrUtility.numOrNull(getDefaultValue(-1), invalid: -1));
			o.put(BrXmlBase.jsonKey("PBXSymbol"), getPBXSymbol(null));
			o.put(BrXmlBase.jsonKey("PauseSymbol"), getPauseSymbol(null));
			// UNKNOWN, including a missing character type, is written as null instead of its name.
			o.put(BrXmlBase.jsonKey(typeof(BrCharacterType)), enumCharacterType == BrCharacterType.UNKNOWN ? null : enumCharacterType.ToString());
			// The name text must appear in PsfParameterDefNameTable, otherwise this throws
			// ArgumentException.
			o.put("name", BrTool.GetEnumFromString<BrPsfParameterDefName>(getNameString(), BrEnumDictionaries.PsfParameterDefNameTable).ToString());
			return o.Length > 0 ? o : null;
		}
	}

	//
	// PsfProperty
	//
	public class BrPsfProperty : BrPsfName
	{
		[XmlElement("Value",Namespace="http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework")]
		public BrPsfValue psfValue
		{
			get;set;
		}
		//<psf:Option psf:name="bdi:Lower" psf:constrained="Unconstrained">
		[XmlElement("Option", Namespace = "http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework")]
		public List<BrPsfOption> psfOptionList
		{
            get; set;
        }

		public List<BrPsfOption> getPsfOptionList()
		{
			return this.psfOptionList;
		}
		public int getPsfValueInt(int defaultValue)
		{
			if (psfValue == null)
			{
				return defaultValue;
			}
			return psfValue.getInt(defaultValue);
		}
		public string getPsfValueString(string defaultValue)
		{
			if (psfValue == null)
			{
				return defaultValue;
			}
			return psfValue.getString(defaultValue);
		}
		internal static List<BrPsfProperty> findAll(List<BrPsfProperty> list, string name)
		{
			
			// A null list or null name gives null; otherwise the result holds every property whose
			// name matches, ignoring case.
			if (list == null || name == null)
			{
				return null;
			}
			return BrUtility.findAll(list,new BrStringNameChecker<BrPsfProperty>(name));
		}
		internal static BrPsfProperty findFirstOf(List<BrPsfProperty> list, string name)
		{
            var results = findAll(list, name);
			if (results == null || results.Count == 0)
			{
				return null;
			}
			return results[0];
		}
		/// <summary>
		/// These static shortcuts find the first property with the given name and read its value,
		/// returning the default when no property matches.
		/// </summary>
		internal static int getInt(List<BrPsfProperty> list,string psfPropertyName,int defaultValue)
		{
			var option = findFirstOf(list,psfPropertyName);
			if(option==null)
			{
				return defaultValue;			
			}
			return option.getPsfValueInt(defaultValue);
		}
		internal static string getString(List<BrPsfProperty> list,string psfPropertyName,string defaultValue)
		{
			var option = findFirstOf(list,psfPropertyName);
			if(option==null)
			{
				return defaultValue;			
			}
			return option.getPsfValueString(defaultValue);
		}


	}

	//
	// BrPsfScoredPropertyList
	//
	public class BrPsfScoredProperty : BrPsfName
	{
		//<psf:Value psf:datatype="xs:integer" xsi:type="xs:integer">247</psf:Value>
		[XmlElement("Value",Namespace="http://schemas.microsoft.com/windows/2003/08/printing/printschemaframework")]
		public BrPsfValue psfValue
		{
			get;
            set;
        }
		/// <summary>
		/// Returns the parsed value element itself, or defaultValue when the element was absent.
		/// </summary>
		public BrPsfValue getPsfValue(BrPsfValue defaultValue)
		{
			if (psfValue == null)
			{
				return defaultValue;
			}
			return psfValue;
		}

		public static List<BrPsfScoredProperty> findAll(List<BrPsfScoredProperty> list, string name)
		{
			if (list == null || name == null)
			{
				return null;
			}
			return BrUtility.findAll(list,new BrStringNameChecker<BrPsfScoredProperty>(name));
		}
		public static BrPsfScoredProperty findFirstOf(List<BrPsfScoredProperty> list, string name)
		{
			if(name==null || list == null)
			{
				return null;
			}
            var results = findAll(list, name);
			if (results == null || results.Count == 0)
			{
				return null;
			}
			return results[0];
		}
	}

	//
	// PsfValue
	//
	public class BrPsfValue : BrXmlBase, IXmlSerializable
	{
		/// <summary>
		/// This is the local name of the xsi:type attribute, read and written in the XML Schema
		/// instance namespace.
		/// </summary>
		private const string TYPE_ATTRIBUTE_NAME = "type";

		[XmlAttribute(TYPE_ATTRIBUTE_NAME, Form = XmlSchemaForm.Qualified, Namespace = XmlSchema.InstanceNamespace)]
		public string xsiType
		{
			get;set;
		}
		[XmlText]
		public string text
		{
			get;
            set;
        }
		public int getInt(int defaultValue)
		{
			// Only text tagged exactly "xs:integer" (case-sensitive) that Int32.TryParse accepts
			// is returned. "99" gives 99, while "abc", an overflowing "3000000000" or a missing
			// type gives defaultValue.
			if(text == null || xsiType == null)
			{
				return defaultValue;
			}
			if(!xsiType.Equals("xs:integer"))
			{
				return defaultValue;
			}
			int v;
			if(!Int32.TryParse(text,out v))
			{
				return defaultValue;
			}
			return v;
		}
		public string getValueString(BrPsfValueType type,string defaultValue)
		{
			// UNKNOWN skips the type check and returns the text as is, even when it is null; a
			// type missing from PsfValueTypeTable gives defaultValue.
			if(type != BrPsfValueType.UNKNOWN)
			{
				// Compares against the type's table string, ignoring case.
				string typeString;
				if(xsiType==null || !BrEnumDictionaries.PsfValueTypeTable.TryGetValue(type, out typeString) || !xsiType.Equals(typeString,StringComparison.OrdinalIgnoreCase))
				{
					return defaultValue;
				}
			}
			return text;
		}
		public string getString(string defaultValue)
		{
			// Unlike getInt, no xsi:type check is made here.
			if(text==null)
			{
				return defaultValue;
			}
			return text;
		}
		public BrPsfValueType getType()
		{
			// A null or unmatched xsi:type makes the lookup throw ArgumentException.
			return BrTool.GetEnumFromString<BrPsfValueType>(xsiType, BrEnumDictionaries.PsfValueTypeTable);
		}
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			// The attribute is read first, while the reader is still on the start tag;
			// ReadElementContentAsString then reads the text and moves past the end tag, consuming
			// the whole element.
			this.xsiType = reader[TYPE_ATTRIBUTE_NAME, W3_XSI];
			this.text = reader.ReadElementContentAsString();
		}

		public void WriteXml(XmlWriter writer)
		{
			// The attribute has to be written before the text content.
			writer.WriteAttributeString(TYPE_ATTRIBUTE_NAME, W3_XSI, xsiType);
			writer.WriteString(text);
		}
	}


	public class BrConstrainedExtend
	{
		public static BrConstrained nameValueOf(string name)
		{
			// Null or empty input gives UNKNOWN; any other string not found in ConstrainedTable
			// gives OTHER instead of throwing.
			if(name == null || name==String.Empty)
			{
				return BrConstrained.UNKNOWN;
			}
			return BrTool.GetEnumFromString<BrConstrained>(name, BrEnumDictionaries.ConstrainedTable, BrConstrained.OTHER);
		}
	}
}
