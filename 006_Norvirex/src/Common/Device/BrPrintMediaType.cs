/*
 * Print media types, implicitly numbered from zero with Plain first.
 */
namespace Norvirex.Common.Device {
    public enum BrPrintMediaType {
        Plain,
        Photographic,
        InkjetPaper,
        Transparency,
        ThinPaper,
        RecycledPaper,
        PrintableLabel,
        BrPhotoPaper
    }
}
