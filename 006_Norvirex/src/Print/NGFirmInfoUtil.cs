namespace Norvirex.Print
{
    /// <summary>
    /// A model which need to process 24bit color fax image individually.
    /// 
    /// Type of fax image in special DL devices is not CMYK, but RGB or YCbCr.
    /// ADK provides color-converted CMYK fax image, but not working correctly. ( 24bit-RGB to 24bit-CMYK in app. )
    /// The result converted CMYK fax image is a bit different from desired image.
    /// But there are 2nd-ng(and further NG) devices, they can process RGB/YCbCr fax image.
    /// 
    /// So this class is for those devices.
    /// 
    /// Don't convert color-spaces itself. Because RGB/YCbCr/CMYK can be distiguished by APP. So APP converts color-spaces.
    /// </summary>
    public static class NGFirmInfoUtil
    {
        /// <summary>
        /// True only when a single entry matches both the model and the ROM version. A null list,
        /// model or version gives false.
        /// </summary>
        public static bool IsNGFirm(NGFirmInfo[] ngFirmList, string targetModelName, string targetRomVersion)
        {
            if (ngFirmList == null || targetModelName == null || targetRomVersion == null) { return false; }
            foreach (var fw in ngFirmList)
            {
                // Model and version must match on the same entry. A model match in one entry and a
                // version match in another does not count.
                if (fw.EqualsModel(targetModelName) && fw.ContainsRomVersion(targetRomVersion))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The ROM version is ignored here, so entries listed without versions still match on the
        /// model alone.
        /// </summary>
        public static bool ContainsModelName(NGFirmInfo[] ngFirmList, string targetModelName)
        {
            if (ngFirmList == null || targetModelName == null) { return false; }
            foreach (var fw in ngFirmList)
            {
                if (fw.EqualsModel(targetModelName))
                {
                    return true;
                }
            }
            return false;
        }
    }

}
