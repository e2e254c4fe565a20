/*
 * Media sizes numbered implicitly, starting with ISO_A3 at 0. BrPaper.PaperSizes covers only some
 * members. Sizes without an entry there, such as NA_Monarch, JIS_B6 or Undefined, make
 * BrInchSize.GetInchSize throw.
 */
namespace Norvirex.Common.Device {
    public enum BrMediaSize {
        ISO_A3,
        ISO_A4,
        ISO_A5,
        ISO_A6,
        ISO_B4,
        ISO_B5,
        ISO_B6,
        ISO_C5Envelope,
        ISO_DLEnvelope,
        NA_Letter,
        NA_Statement,
        NA_Legal,
        NA_Ledger,
        NA_Index4x6,
        NA_Index5x8,
        NA_Photo2L,
        NA_Executive,
        NA_Monarch,
        JIS_B4,
        JIS_B5,
        JIS_B6,
        Hagaki,
        HagakiRoundTrip,
        Chou3Envelope,
        You4Envelope,
        PhotoL,
        Folio,
        MexicanLegal,
        IndiaLegal,
        BusinessCard,
        BusinessCardVertical,
        UndefinedLongEdge,
        Label,
        Undefined,
    }
}
