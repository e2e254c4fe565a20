/*
 * Small null-tolerant helpers for strings, list filtering, enum name matching and building JSON
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norvirex.DataControl;

namespace Norvirex.DataControl
{
	public class BrUtility
	{

		//--------
		// string
		//--------
		public static string safeString(string s)
		{
			if (s == null)
			{
				return "(null)";
			}
			else
			{
				return s;
			}
		}

		public static string safeString(string s, string defaultString)
		{
			if (s == null)
			{
				return defaultString;
			}
			else
			{
				return s;
			}
		}

		//--------
		// List
		//--------
		public static List<T> findAll<T>(ICollection<T> list,IBrFindAllChecker<T> checker)
		{
			var result = new List<T>();
			// Keeps every item the checker accepts, in list order; a null list throws, and no
			// match gives an empty list.
			foreach(T x in list)
			{
				if(checker.equal(x))
				{
					result.Add(x);
				}
			}
			return result;
		}

		//--------
		// convert
		//--------
		public static T stringToEnum<T>(T[] enumValues,T defaultValue,string name) where T:struct,IFormattable,IComparable
		{
			if(name == null)
			{
				return defaultValue;
			}
			// Matches member names ignoring case, and the first declared member wins; no match or
			// a null name gives defaultValue.
			foreach(T value in enumValues)
			{
				if(value.ToString().Equals(name,StringComparison.OrdinalIgnoreCase))
				{
					return value;
				}
			}
			return defaultValue;
		}

		// create Json Array style:["a","b","c"]
		public static BrJsonArray createJsonArray<E>(List<E> list) where E:struct,IFormattable,IComparable
		{
			// A null or empty list gives null rather than an empty array; each element is written
			// as its enum name.
			if(list == null || list.Count == 0)
			{
				return null;
			}
			else
			{
				var array = new BrJsonArray();
       				foreach(var x in list)
				{
					array.put(x.ToString());
				}
				return array;
			}
		}

		//--------
		// JsonObject
		//--------
		public static BrJsonObject safeToJsonObject(IBrCapsBase cb)
		{
			if (cb == null)
			{
				return null;
			}
			else
			{
				return cb.toJsonObject();
			}
		}



		//--------
		// number
		//--------
		// invalid -> null
		public static Object numOrNull(Int32 num,Int32 invalid)
		{
			// Turns a sentinel into null: numOrNull(-1, invalid: -1) gives null, while
			// numOrNull(5, invalid: -1) gives a boxed 5.
			object returnValue = num;
			if(num==invalid)
			{
				returnValue = null;
			}
			return returnValue;
		}

		/* For vaule catch from null,displaying. */
		public static bool safeEquals(Object expected, Object actual)
		{
			if (expected == null && actual == null)
			{
				return true;
			}
			if (expected == null && actual != null)
			{
				return false;
			}
			if (expected != null && actual == null)
			{
				return false;
			}
			// Both values are non-null here, so the comparison uses the Equals of expected.
			return expected.Equals(actual);
		}
	}
}
