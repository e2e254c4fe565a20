/*
 * Gathers helpers that add a query parameter to a URI and turn strings into enum values, either
 * through a value-to-string table or by enum name. Table lookups compare strings exactly and take
 * the first entry in dictionary order. The overloads differ in whether no match throws
 * ArgumentException or returns a default.
 */
using System.Linq;

namespace Norvirex.DataControl
{
	using System;
	using System.Collections.Generic;

	public static class BrTool
	{
		/// <summary>
		/// Replaces or adds one query parameter: for "?a=1&amp;b=2", Set("b","3") yields a query
		/// holding a=1 and b=3. The key and value are inserted without URL encoding.
		/// </summary>
		public static Uri Set(this Uri a, string key, string val)
		{
			var uriBuilder = new UriBuilder(a.OriginalString);
 			var query      = BrQueryManager.Parse(uriBuilder.Query);
			query.Add(key,val);
			uriBuilder.Query = query.ToString();
			return uriBuilder.Uri;
		}

        private class BrQueryManager
		{
			private const string Ampersand = "&";
			private const string Equal     = "=";
			private const string Question  = "?";

            private readonly Dictionary<string, string> KeyValueDict
                = new Dictionary<string, string>();

            public static BrQueryManager Parse(string queryString)
			{
				// A leading '?' is stripped and empty segments are dropped. A segment without
				// exactly one '=', such as "flag" or "a=1=2", is discarded, so Set loses it.
				var trim  = queryString.Trim();
				var start = trim.StartsWith(Question) ? trim.Substring(1) : trim;
				var parts = start.Split(new[] { Ampersand }, StringSplitOptions.RemoveEmptyEntries);

				var manager = new BrQueryManager();
				foreach (var p in parts)
				{
					var kv = p.Split(new[] { Equal }, StringSplitOptions.None);
					if (kv.Length == 2)
					{
						manager.Add(kv[0], kv[1]);
					}
				}
				return manager;
			}

			public void Add(string key, string value)
			{
				// Indexer assignment means a repeated key keeps its last value.
				this.KeyValueDict[key] = value;
			}

			public override string ToString()
			{
				var query = "";
				foreach (var d in this.KeyValueDict)
				{
					if (query != "")
					{
						query += Ampersand;
					}
					query += d.Key + Equal + d.Value;
				}
				return query;
			}
		}

		/// <summary>
		/// Generic method of enum from name.
		/// </summary>
		public static T GetEnumFromString<T>(string value, Dictionary<T, string> mappingTable=null) where T : struct, IFormattable, IComparable
		{
			T element;
			// With a table, the match is exact and case-sensitive, and null or unmatched input
			// throws ArgumentException. Without a table, Enum.TryParse ignores case and also
			// accepts numeric text.
			if(mappingTable != null)
			{
				KeyValuePair<T, string>? pair = null;
				foreach (KeyValuePair<T, string> i in mappingTable)
				{
					if (i.Value.Equals(value))
					{
						pair = i;
						break;
					}
				}
				if (pair == null)
				{
					throw new ArgumentException("value must be in mapping table");
				}
				element = (T)pair.Value.Key;
			}
			else if (!Enum.TryParse(value, true, out element))
			{
				throw new ArgumentException("value must be convertible");
			}
			return element;
		}

		public static List<T> GetEnumListFromStringArrays<T>(List<string> types, Dictionary<T, string> mappingTable = null) where T : struct, IFormattable, IComparable
		{
			var list = new List<T>();
			// Each string is converted as in GetEnumFromString; one unmatched string throws and
			// discards the whole result.
			foreach (string type in types)
			{
				T element;
				if (mappingTable != null)
				{
					KeyValuePair<T, string>? pair = null;
					foreach (KeyValuePair<T, string> i in mappingTable)
					{
						if (i.Value.Equals(type))
						{
							pair = i;
							break;
						}
					}
					if (pair == null)
					{
						throw new ArgumentException("value must be in mapping table");
					}
					element = (T)pair.Value.Key;
				}
				else if (!Enum.TryParse(type, true, out element))
				{
					throw new ArgumentException("value must be convertible");
				}

				list.Add(element);
			}
			return list;
		}


		public static T ConvertStringToEnum<T>(T[] enumValues,T defaultValue,string name,Dictionary<T,string>conversionTable) where T:struct,IFormattable,IComparable
		{
			// A null name gives defaultValue, but a non-null name missing from the table still
			// throws. The Contains test then limits the result to enumValues.
			if(name == null)
			{
				return defaultValue;
			}
			if(enumValues == null)
			{
				enumValues = Enum.GetValues(typeof(T)) as T[];
			}

			T enumFromString = BrTool.GetEnumFromString<T>(name,conversionTable);
			if(enumValues.Contains(enumFromString))
			{
                return enumFromString;
			}
            return defaultValue;
		}

		public static T ConvertStringToEnum<T>(T defaultValue,string name,Dictionary<T,string>conversionTable) where T:struct,IFormattable,IComparable
		{
			return ConvertStringToEnum(null,defaultValue,name,conversionTable);
		}

		/// <summary>
		/// Generic method of enum from name with uncertain conversion table.
		/// </summary>
		public static T GetEnumFromString<T>(string value, Dictionary<T, string> mappingTable, T defaultValue) where T : struct, IFormattable, IComparable
		{
			// Unlike the two-argument form, no match returns defaultValue instead of throwing.
			if (mappingTable == null)
			{
                throw new ArgumentNullException("Mapping table must be not null");
			}

			foreach (KeyValuePair<T, string> v in mappingTable)
			{
				if (v.Value.Equals(value))
				{
					return v.Key;
				}
			}
			return defaultValue;
		}

        public static T[] GetEnumValues<T>() where T : struct, IFormattable, IComparable
		{
			var values = Enum.GetValues(typeof(T)) as T[];
			return values;
		}
		public static T[] GetEnumValuesWithout<T>(T without) where T : struct, IFormattable, IComparable
		{
			var values = Enum.GetValues(typeof(T)) as T[];
			// Removes the given member if T declares it; otherwise every member is returned.
			if (values.Contains(without))
			{
				return Enumerable.Except(values, new T[] { without }).ToArray();
			}
			return values;
		}

		// args 1 : convert ref list
		// args 2 : valid key items
		// args 3 : table to make from key -> conv
		public static List<T> GetEnumValuesWithStringMatched<T,S>(List<S> source,Dictionary<S,string> srcTable,Dictionary<T,string> tgtTable)
			where T : struct, IFormattable, IComparable
			where S : struct, IFormattable, IComparable
		{
			if(srcTable == null || tgtTable == null )
			{
				throw new ArgumentNullException("table must not be null");
			}

			var convertedItems = new List<T>();
			foreach (S x in source)
			{
				// A source value missing from srcTable throws KeyNotFoundException. Every target
				// key whose string equals it is added, so source [X] with X→"A4", P→"A4" and
				// Q→"A4" gives [P, Q].
				string str = srcTable[x];
				foreach (KeyValuePair<T,string> y in tgtTable)
				{
					if (y.Value.Equals(str))
					{
						convertedItems.Add(y.Key);
					}
				}
			}
			return convertedItems;
		}
	}
}
