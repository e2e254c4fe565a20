/*
 * Matches list items by name for BrUtility.findAll, comparing an item's getNameString to the
 * stored name with an ordinal, case-insensitive comparison.
 */
using System;
using Norvirex.DataControl;

namespace Norvirex.DataControl
{
	public class BrStringNameChecker<T>:IBrFindAllChecker<T>
	{
		private string mName = null;
		public virtual bool equal(T item2)
		{
			// Items that are null, lack IStringName or have a null name never match.
			if(item2 == null)
			{
				return false;
			}
			if(!(item2 is IStringName))
			{
				return false;
			}
			string name = ((IStringName) ((Object)item2)).getNameString();
			return name != null && name.Equals(this.mName,StringComparison.OrdinalIgnoreCase);
		}
		public BrStringNameChecker(string name)
		{
			if (name == null) { throw new ArgumentNullException("args name = null"); }
			this.mName  = name;
		}
	}
}
