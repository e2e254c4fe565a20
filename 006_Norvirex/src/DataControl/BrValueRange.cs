/*
 * Holds an integer range whose bounds are set once through the constructor, max first, with an
 * initially empty list of excluded values.
 */
using System;
using System.Collections.Generic;

namespace Norvirex.DataControl
{
	public class BrValueRange
	{
		public Int32 Max { get; private set; }
		public Int32 Min { get; private set; }

		public List<Int32> ExcludedValueList { get; set; } = new List<Int32>();
			
		public BrValueRange(Int32 max, Int32 min)
		{
			Max = max;
			Min = min;
		}
	}
}
