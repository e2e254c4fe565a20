/*
 * Provides key/value and list containers for building JSON output, plus helpers that read and
 * write them through DataContractJsonSerializer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization.Json;
using System.IO;
using System.Runtime.Serialization;

namespace Norvirex.DataControl
{
	//<DataContract> To serialized by DataContractJsonSerializer
	[DataContract]
	public class BrJsonArray
	{
		private List<Object> mData;

		//default
		public BrJsonArray()
		{
			this.mData = new List<Object>();
        }
        public BrJsonArray(List<Object> list)
        {
            // Copies the given list, so later changes to it do not reach this array; a null list
            // throws ArgumentNullException.
            this.mData = new List<Object>(list);
        }

		public void put(Object obj)
		{
			mData.Add(obj);
		}
	}

    public class BrJsonException : Exception
    {

    }

	[DataContract]
	public class BrJsonObject
	{
		
		private Dictionary<string,Object> mData;

		public BrJsonObject()
		{
			this.mData = new Dictionary<string,Object>();
        }

        public void put(string key, Object value)
        {
            // Uses Dictionary.Add, so putting an existing key again throws ArgumentException and
            // each key can be set only once.
            this.mData.Add(key, value);
        }

		public int Length
		{
			get
			{
				return this.mData.Count;
			}
		}

		public static T Create<T>(Stream str) where T : BrJsonObject
		{
			var ser = new DataContractJsonSerializer(typeof(T));
			// Returns null when the data deserializes to something other than T.
			return ser.ReadObject(str) as T;
		}

		public static T Create<T>(string str) where T : BrJsonObject
		{
			using (var stream = new MemoryStream())
			using (var writer = new StreamWriter(stream))
			{
				writer.Write(str);
				// Flush pushes the buffered text into the stream before rewinding; without it the
				// serializer would read an empty or partial stream.
				writer.Flush();
				stream.Seek(0, SeekOrigin.Begin);
				var ser = new DataContractJsonSerializer(typeof(T));
				return ser.ReadObject(stream) as T;
			}
		}

        private static string ConvertJsonObjectToString(BrJsonObject b, System.Type t)
        {
            using (var stream = new MemoryStream())
            {
                var ser = new DataContractJsonSerializer(t);
                ser.WriteObject(stream, b);
                var byteArray = stream.ToArray();
                return System.Text.Encoding.UTF8.GetString(byteArray, 0, byteArray.Length);
            }
        }

        public override string ToString()
        {
            // Serializes with the runtime type, so a subclass is written by its own data contract.
            return ConvertJsonObjectToString(this, this.GetType());
        }
    }
}
