/*
 * Binds the ColorMode capability to its enum, mapping device strings through the color-mode table
 * and falling back to UNKNOWN when a string has no match.
 */
using System.Collections.Generic;

namespace Norvirex.DataControl
{
	public class BrColorModeCapability : BrCapabilityElement<List<BrColorMode>, BrColorMode>
	{
		protected override string Name
		{
			get
			{
				return "ColorMode";
			}
		}
		protected override object GetEnumFromString(string value)
		{
			BrColorMode colorMode;
			try
			{
				colorMode = BrTool.GetEnumFromString(value, BrEnumDictionaries.ColorModeTable);
			}
			catch
			{
				colorMode = BrColorMode.UNKNOWN;
			}
			return colorMode;
		}
	}
}
