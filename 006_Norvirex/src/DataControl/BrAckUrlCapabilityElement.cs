/*
 * Offers true and false as choices for a boolean capability when the parsed schema declares an
 * element with its name, and no choices otherwise; the default is false either way, and any lookup
 * failure is rethrown as ArgumentException.
 */
using Norvirex.DataControl;
using System;
using System.Collections.Generic;

namespace Norvirex.DataControl
{
	public abstract class BrAckUrlCapabilityElement : BrCapabilityElement<List<bool>, bool>
	{
		public override void Get(RemoteCopyCapabilityParseManager parseManager)
		{
			try
			{
				DefaultValue = false;

				if (parseManager.SelectSingleNode("//xs:element[@name='" + Name + "']") != null)
				{
					var items = new List<bool>();
					items.Add(true);
					items.Add(false);
					Items = items;
				}
				else
				{
					Items = new List<bool>();
				}
			}
			catch
			{
				throw new ArgumentException("Unsupported format. (" + Name + ")");
			}
		}
	}
}
