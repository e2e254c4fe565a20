namespace Norvirex.Common {
    /// <summary>
    /// Values are IANA MIBenum numbers, so they must not be renumbered.
    /// </summary>
    public enum BrCharacterSet {
        Latin1 = 4, // Western European MIBenum
				Latin2 = 5, // Central European MIBenum
				Cyrillic = 8, // Latin-Cyrillic (ISO 8859-5) MIBenum
				Latin5 = 12, // Turkish (ISO Latin 5) MIBenum
				ShiftJIS = 17, // Mixed 1-byte and 2-byte representation of Roman alphabet Kanji (Shift-JIS for Japanese) MIBenum
				UTF8 = 106, // UTF-8 MIBenum
				Roman8 = 2004, // Roman-8 MIBenum
			}
}
