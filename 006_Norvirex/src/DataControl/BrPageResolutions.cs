/*
 * Turns the options of a page-resolution feature into name/alternate items and skips options whose
 * name maps to UNKNOWN; a null feature or a null option list gives an empty list.
 */
using System.Collections.Generic;

namespace Norvirex.DataControl
{
	public static class BrPageResolutions
	{
		public static List<BrSerioNameAltItem<BrPageResolution>> CreateSerioNameAltItemList(BrPsfFeature psfFeature, bool trueIfWithoutAlternate)
		{
			var ret = new List<BrSerioNameAltItem<BrPageResolution>>();
			if (psfFeature == null) { return ret; }

			var psfOptions = psfFeature.getPsfOptionList();
			if (psfOptions == null) { return ret; }

			var values = System.Enum.GetValues(typeof(BrPageResolution)) as BrPageResolution[];
			foreach (var psfOption in psfOptions)
			{
				var name = psfOption.getNameEnum(values, BrPageResolution.UNKNOWN, BrEnumDictionaries.PageResolutionTable);
				var alt = psfOption.getBdiAlternateEnum(values, BrPageResolution.UNKNOWN, BrEnumDictionaries.PageResolutionTable);

				if (name.Equals(BrPageResolution.UNKNOWN)) { continue; }
				// With trueIfWithoutAlternate set, an option whose alternate is known and differs
				// from its name is dropped. Name A with alternate B is skipped; name A with
				// alternate A or UNKNOWN is kept.
				if (trueIfWithoutAlternate && !alt.Equals(BrPageResolution.UNKNOWN) && !name.Equals(alt)) { continue; }

				var psfOnNamePsfAlternateItem = new BrSerioNameAltItem<BrPageResolution>(name, alt, psfOption.getConstrained());
				ret.Add(psfOnNamePsfAlternateItem);
			}
			return ret;
		}
	}
}
