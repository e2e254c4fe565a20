/*
 * Supplies the fixed model table that NGFirmInfoUtil.IsNGFirm and ContainsModelName search,
 * matching each name after NGFirmInfo strips its fixed substrings.
 */
namespace Norvirex.Print
{
    public static class SpecialDeviceList
    {
        /// <summary>
        /// The table holds two kinds of entries. Each entry in the first group lists three ROM
        /// versions, so IsNGFirm is true only for those exact strings: the first model with "1.01"
        /// matches, but with "1.03" or "1.1" it does not. The later entries list no versions, so
        /// their arrays are empty and IsNGFirm is false for them whatever ROM version is given,
        /// while ContainsModelName still finds them. Both lookups stop at the first entry that
        /// matches, so the order of entries does not change any result.
        /// </summary>
        public static readonly NGFirmInfo[] DL_NG_FIRM_LIST = new NGFirmInfo[] {
            new NGFirmInfo("HL-5585D",      "1.00","1.01","1.02"),
            new NGFirmInfo("HL-5580D",      "1.00","1.01","1.02"),
            new NGFirmInfo("HL-5590DN",      "1.00","1.01","1.02"),
            new NGFirmInfo("HL-5595DN",      "1.00","1.01","1.02"),
            new NGFirmInfo("HL-L5000D",      "1.00","1.01","1.02"),
            new NGFirmInfo("HL-L5102DW",      "1.00","1.01","1.02"),
			new NGFirmInfo("HL-L5100DN",        "1.00","1.01","1.02"),
            new NGFirmInfo("HL-L5100DNT",       "1.00","1.01","1.02"),
            new NGFirmInfo("HL-L5200DW",      "1.00","1.01","1.02"),
            new NGFirmInfo("HL-L5200DWT",      "1.00","1.01","1.02"),
            new NGFirmInfo("HL-L5202DW",      "1.00","1.01","1.02"),
            new NGFirmInfo("HL-L6200DW",      "1.00","1.01","1.02"),
            new NGFirmInfo("HL-L6200DWT",      "1.00","1.01","1.02"),
            new NGFirmInfo("HL-L6202DW",      "1.00","1.01","1.02"),
			new NGFirmInfo("HL-L6250DN",      "1.00","1.01","1.02"),
			new NGFirmInfo("HL-L6250DW",      "1.00","1.01","1.02"),
			new NGFirmInfo("HL-L6300DW",      "1.00","1.01","1.02"),
			new NGFirmInfo("HL-L6300DWT",      "1.00","1.01","1.02"),
			new NGFirmInfo("HL-L6400DW",      "1.00","1.01","1.02"),
			new NGFirmInfo("HL-L6400DWT",      "1.00","1.01","1.02"),
			new NGFirmInfo("HL-L6402DW",      "1.00","1.01","1.02"),

			// don't support irregular 1st-ng models because of no effect of 6-items FW.
			new NGFirmInfo("DCP-L5500D"                     ),
			new NGFirmInfo("DCP-L5500DN"                    ),
			new NGFirmInfo("DCP-L5502DN"                    ),
            new NGFirmInfo("DCP-L5600DN"                    ),
			new NGFirmInfo("DCP-L5602DN"                    ),

            new NGFirmInfo("DCP-L5650DN"                    ),
			new NGFirmInfo("DCP-L5652DN"                    ),
            new NGFirmInfo("DCP-L6600DW"                    ),

			new NGFirmInfo("MFC-8530DN"                     ),
			new NGFirmInfo("MFC-8535DN"                     ),
			new NGFirmInfo("MFC-8540DN"                     ),
            
            new NGFirmInfo("MFC-L5700DN"                    ),
			new NGFirmInfo("MFC-L5700DW"                    ),
			new NGFirmInfo("MFC-L5702DW"                    ),
			new NGFirmInfo("MFC-L5750DW"                    ),
			new NGFirmInfo("MFC-L5755DW"                    ),
            new NGFirmInfo("MFC-L5800DW"                    ),
			new NGFirmInfo("MFC-L5802DW"                    ),
			new NGFirmInfo("MFC-L5850DW"                    ),
            new NGFirmInfo("MFC-L5900DW"                    ),
			new NGFirmInfo("MFC-L5902DW"                    ),
            
            new NGFirmInfo("MFC-L6700DW"                    ),
			new NGFirmInfo("MFC-L6702DW"                    ),
			new NGFirmInfo("MFC-L6750DW"                    ),
            new NGFirmInfo("MFC-L6800DW"                    ),
			new NGFirmInfo("MFC-L6900DW"                    ),
			new NGFirmInfo("MFC-L6902DW"                    ),
            new NGFirmInfo("MFC-L6800DW"                    )
        };
    }
}
