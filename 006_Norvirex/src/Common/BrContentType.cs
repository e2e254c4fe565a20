/*
 * Content types with explicit values, running from JPEG at 0 to Text at 8.
 */
namespace Norvirex.Common {
    public enum BrContentType {
        JPEG = 0,
        PNG = 1,
        BMP = 2,
        TIFF = 3,
        PDF = 4,
        MSWord = 5,
        MSExcel = 6,
        MSPowerPoint = 7,
        Text = 8
    }
}
