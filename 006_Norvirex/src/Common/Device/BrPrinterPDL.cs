namespace Norvirex.Common.Device
{
    /// <summary>
    /// Page description language of a print job.
    /// </summary>
    public enum BrPrinterPDL
    {
        BrCommonPDL_AutoPageFlip,
        Jpeg_BH9,
        Jpeg_BH11,
        Jpeg_BHmini11,
        Jpeg_BHS13,
        PostScript
    }
}
