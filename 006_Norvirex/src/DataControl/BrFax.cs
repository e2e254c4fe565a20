/*
 * Maps an Atom feed of fax entries to objects and turns them back into JSON. Each entry carries an
 * id, title, update time, image id, page count, receive mode and read flag, and the feed wraps the
 * list with its own id and time. Time strings pass through BrDateTimeUtility.ParseToValidDateTime,
 * and a malformed one reads as null instead of failing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
	// 
	// BrFaxEntry
	//
	public class BrFaxEntry : BrXmlBase
	{
		//<entry> ... aminFaxHeader.xsd ....
		[XmlElement("id")]
		public string id
		{
			get;
			set;
        }

		[XmlElement("title")]
		public string callerId
		{
			get;
			set;
        }

		[XmlElement("updated")]
		public string updatedTime
		{
			get;
			set;
        }

		[XmlElement("imageId",Namespace="http://schemas.brother.info/mfc/controller/phx/2013/04/faxschemakeywords")]  
		public string imageId
		{
			get;
			set;
        }

		/// <summary>
		/// Because this is a value type, a missing totalPages element leaves 0.
		/// </summary>
		[XmlElement("totalPages",Namespace="http://schemas.brother.info/mfc/controller/phx/2013/04/faxschemakeywords")]  
		public int totalPages
		{
			get;
			set;
        }
		[XmlElement("MemoryReceiveMode", Namespace = "http://schemas.brother.info/mfc/controller/phx/2013/04/faxschemakeywords")]  
		public string receiveMode
		{
            get; set;
        }

        [XmlElement("isRead", Namespace = "http://schemas.brother.info/mfc/controller/phx/2013/04/faxschemakeywords")]
        public string isReadString
		{
            get; set;
        }

        public BrFaxIsRead getRead()
		{
			// Unmatched or missing text gives UNKNOWN rather than throwing.
			return BrTool.GetEnumFromString<BrFaxIsRead>(isReadString, BrEnumDictionaries.FaxIsReadTable, BrFaxIsRead.UNKNOWN);
		}
		public BrFaxEntry setRead(BrFaxIsRead read)
		{
			// A value with no table entry throws KeyNotFoundException.
			this.isReadString = BrEnumDictionaries.FaxIsReadTable[read];
			return this;
		}

		public BrFaxMemoryReceiveMode getFaxMemoryReceiveMode()
		{
			// A null or empty mode defaults to Print; a non-empty mode missing from
			// FaxMemoryReceiveModeTable throws ArgumentException.
			if (!string.IsNullOrEmpty(receiveMode))
			{
				return BrTool.GetEnumFromString<BrFaxMemoryReceiveMode>(this.receiveMode, BrEnumDictionaries.FaxMemoryReceiveModeTable);
			}
			return BrFaxMemoryReceiveMode.Print;
		}

		public string getId()
		{
			return this.id;
		}



		public string getCallerId()
		{
			return this.callerId;
		}
		public void setCallerId(string callerId)
		{
			this.callerId = callerId;
		}
		public DateTime? getUpdatedTime()
		{
			// Only FormatException is caught and turned into null; any other exception from
			// parsing propagates.
			if (updatedTime != null)
			{
				try
				{
					return BrDateTimeUtility.ParseToValidDateTime(updatedTime);
				}
				catch (FormatException e)
				{
					string s = e.Message; //Errors on "2013-08-15T06:09:31+07:00" , but processing success .
				}
				return null;
			}
			else
			{
				return null;
			}
		}
		/// <summary>
		/// Stores the time with its UTC offset; a local 15:09:31 at UTC+09:00 ends in
		/// "T15:09:31+09:00", which getUpdatedTime reads back as local time.
		/// </summary>
		public BrFaxEntry setUpdatedTime(DateTime updatedTime)
		{
			//I think that this kind of format is always accepted.,but... it may be necessary to compensate XmlConvert.ToDateTimeOffset(..) 
			this.updatedTime = updatedTime.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'sszzzzz");
			return this;
		}
		public string getImageId()
		{
			return this.imageId;
		}
		public BrFaxEntry setImageId(string imageId)
		{
			this.imageId = imageId;
			return this;
		}

		public int getTotalPages()
		{
			return this.totalPages;
		}
		public BrFaxEntry setTotalPages(int totalPages)
		{
			this.totalPages = totalPages;
			return this;
		}
		public BrJsonObject toJsonObject()
		{
			BrJsonObject o = new BrJsonObject();
			o.put("Id",this.getId());  //パラメータ指定はないが、PageListItemには必要なので
			o.put("CallerId",this.getCallerId());
			// This is null when the stored text is missing or malformed.
			o.put("UpdatedTime", this.getUpdatedTime());
			o.put("ImageId",this.getImageId());
			o.put("TotalPages",this.getTotalPages());
			return o;
        }
	}

	//
	// BrFaxFeed
	//
	[XmlRoot("feed",Namespace="http://www.w3.org/2005/Atom")]
	public class BrFaxFeed:BrXmlRootElement
	{
		public const String ELEMENT_NAME = "feed";
		
		/// <summary>
		/// The Atom namespace is the default namespace, and the "bf" prefix is bound to the fax
		/// keyword namespace used by the entry elements.
		/// </summary>
		public static XmlSerializerNamespaces NAMESPACE_DICTIONARY = new XmlSerializerNamespaces( new[]{ new XmlQualifiedName("","http://www.w3.org/2005/Atom"),
			new XmlQualifiedName("bf","http://schemas.brother.info/mfc/controller/phx/2013/04/faxschemakeywords")});


		/// <summary>
		/// Always returns true, and getException always returns null, whatever the content.
		/// </summary>
		public override bool isSuccess()
		{
			return true;
		}
		
		public override Exception getException()
		{
			return null;
		}

		[XmlElement("id")]
		public String id
		{
			get;set;
		}
		[XmlElement("updated")]
		public string updatedTime
		{
			get;set;
		}
        [XmlElement("entry")]
		public List<BrFaxEntry> faxEntryList
		{
			get; set;
		}
        public List<BrFaxEntry> getFaxEntryList()
		{
			return faxEntryList;
		}
		public void setFaxEntryList(List<BrFaxEntry> faxEntryList)
		{
			this.faxEntryList = faxEntryList;
		}

		public string getId()
		{
			return id;
		}
		public void setId(string id)
		{
			this.id = id;
		}
		public DateTime? getUpdatedTime()
		{
			if(this.updatedTime != null)
			{
				try
				{
					return BrDateTimeUtility.ParseToValidDateTime(this.updatedTime);
				}
				catch (FormatException e)
				{
					string s = e.Message; //Errors on "2013-08-15T06:09:31+07:00" , but processing success .
                }
				return null;
			}
			else
			{
				return null;
			}
		}

		public BrJsonObject toJsonObject()
		{
			BrJsonObject o = new BrJsonObject();
			o.put("Id",this.getId());
			o.put("UpdatedTime",this.getUpdatedTime());		
			
			List<BrFaxEntry> list = this.getFaxEntryList();
			// A null list leaves out the Entry key entirely, while an empty list gives an empty
			// array.
			if (list != null)
			{
				BrJsonArray ary = new BrJsonArray();
				foreach (BrFaxEntry v in list)
				{
					ary.put(v.toJsonObject());
				}
				o.put("Entry", ary);
			}

			return o;
		}

	}
}
