/*
 * Declares the value sets that device strings and settings are read into. Apart from
 * BrVcardQualityType's NONE, no member sets its own number, so each value is its position in the
 * list. Inserting or reordering members therefore changes the number of every member after it.
 * Several enums cover one setting for different functions, each with its own member list, so
 * like-named members often carry different numbers.
 */
namespace Norvirex.DataControl
{
    // The members of these enums are the keys of their tables in BrEnumDictionaries, which
    // hold the device strings. UNKNOWN comes first everywhere, so a default value is UNKNOWN.
    public enum BrPsfFeatureName
    {
        /// <summary>
        /// BrPsfLists hands these names to BrPsfFeature.findFirstOf to pick the feature whose
        /// options it converts.
        /// </summary>
        UNKNOWN, ImageFileTransferProtocol, DeviceLanguage, DocumentLoader, Density, Contrast,
        DocumentDuplex, PageOutputColor, PageOutputQuality, DocumentInputBin, DocumentNup, PageOrientation,
        DocumentCollate, PageResolution, PageMediaSize, JpegQuality, FileType
    }
    public enum BrPsfMandatory { UNKNOWN, Conditional, Unconditional, Optional }
    public enum BrPsfParameterDefName
    {
        /// <summary>
        /// BrPsfLists looks up PageScalingScale and DocumentCopiesAllPage among the parameter
        /// definitions as scale capabilities.
        /// </summary>
        UNKNOWN, RecordId, ContactIndex, Name, SortString, PhoneNumber, EmailAddress, PageScalingScale,
        DocumentCopiesAllPage
    }
    public enum BrPsfValueType { UNKNOWN, Integer, Qname, String }
    public enum BrCharacterType
    {
        UNKNOWN, AlphaNumeric, AllCharacters, HalfWidth, AllCharactersNonConversion
    }
    public enum BrConstrained { UNKNOWN, OTHER, Forbidden, SecureFunctionLock, ActiveDirectory }
    /// <summary>
    /// Has the same five levels as BrDensity and BrSelection5, in the same order, yet BrContrast
    /// and BrDensity each have their own table in BrEnumDictionaries.
    /// </summary>
    public enum BrContrast { UNKNOWN, Highest, Higher, Normal, Lower, Lowest }
    public enum BrDensity { UNKNOWN, Highest, Higher, Normal, Lower, Lowest }
    public enum BrDocumentCollate { UNKNOWN, Collated, Uncollated }
    public enum BrDocumentDuplex { UNKNOWN, OneSided, TwoSidedLongEdge, TwoSidedShortEdge }
    public enum BrDocumentInputBin
    {
        /// <summary>
        /// Has the same members and order as BrFeedTray, so a number cast from one type to the
        /// other names the like member only while both lists stay in step.
        /// </summary>
        UNKNOWN, Auto, Manual, Tray1, Tray2, Tray3, Tray4, Tray5, Tray6, Tray7, Tray8
    }
    public enum BrDocumentLoader { UNKNOWN, Auto, ADF, FB }
    public enum BrDocumentNup { UNKNOWN, Normal, Nup2in1, Nup4in1, Nup9in1, Nup16in1, Nup25in1 }
    public enum BrFaxIsRead { UNKNOWN, Read, Unread }
    public enum BrFaxMemoryReceiveMode { UNKNOWN, Storage, StoragePrint, Print, Cache, CachePrint }
    public enum BrImageFileTransferProtocol { UNKNOWN, Smtp, Cifs, Ftp }
    public enum BrJpegQuality { UNKNOWN, Undefined, High, Normal, Low }
    public enum BrPageMediaSize
    {
        /// <summary>
        /// Auto sits at 1 here, so A3 is 3, while BrDocSize, which has no Auto, numbers A3 as 1.
        /// </summary>
        UNKNOWN, Auto, BusinessCard, A3, A4, A5, A6, B4, B5, B6, Legal, Letter, Hagaki, Executive, Times4x6,
        PhotoL, Photo2L, Ledger
    }
    public enum BrPageOrientation { UNKNOWN, Landscape, Portrait }
    public enum BrPageOutputColor { UNKNOWN, Auto, Mono, Color, Gray }
    public enum BrPageOutputQuality { UNKNOWN, Auto, Text, Photo }
    public enum BrPageResolution
    {
        /// <summary>
        /// Dpi600 is 11 here but 4 in BrResolution, which lists its members in another order.
        /// </summary>
        UNKNOWN, Automatic, High, Normal, Low, Dpi100, Dpi150, Dpi200, Dpi200x100, Dpi300, Dpi400, Dpi600
    }
    /// <summary>
    /// Undefined takes 1, so TIFF is 2 here against 1 in BrFileType.
    /// </summary>
    public enum BrPhoenixFileType { UNKNOWN, Undefined, TIFF, JPEG, PDF, XPS }
    public enum BrXsQName { UNKNOWN, Default, High, Normal, Draft }
    /// <summary>NOTSET has no table entry: setAuthMethod writes no AuthMethod element for it.</summary>
    public enum BrAuthMethod { UNKNOWN, NOTSET, Auto, Kerberos, NTLMv2 }
    public enum BrStsItemName
    {
        UNKNOWN, prtAlertSeverityLevel, prtAlertTrainingLevel, prtAlertGroup, prtAlertGroupIndex,
        prtAlertLocation, prtAlertCode
    }
    /// <summary>
    /// Auto is last here (4) but is the first member after UNKNOWN (1) in BrPageOutputColor.
    /// </summary>
    public enum BrColorMode { UNKNOWN, Mono, Gray, Color, Auto }
    public enum BrCopyQuality { UNKNOWN, Auto, Text, Photo, Receipt, Best, Normal, Fast, Graph }
    public enum BrDocSize
    {
        UNKNOWN, A3, A4, A5, A6, B4, B5, B6, Legal, Letter, Hagaki, BusinessCard, Executive, Times4x6,
        PhotoL, Photo2L, Ledger
    }
    public enum BrFeedTray { UNKNOWN, Auto, Manual, Tray1, Tray2, Tray3, Tray4, Tray5, Tray6, Tray7, Tray8 }
    public enum BrFileType { UNKNOWN, TIFF, JPEG, PDF, XPS }
    public enum BrLayout
    {
        UNKNOWN, Normal, Nup2in1, Nup4in1, Nup9in1, Nup16in1, Nup25in1, Nup2in1ID, Nup2in1IDLR, To2x1,
        Poster1to2x1, Poster1to2x2, Poster1to3x3
    }
    public enum BrLayoutOrientation { UNKNOWN, Portrait, Landscape }
    public enum BrPaperSize
    {
        /// <summary>
        /// A5L sits between A5 and A6, so A6 is 5 here against 4 in BrDocSize.
        /// </summary>
        UNKNOWN, A3, A4, A5, A5L, A6, B4, B5, B6, Legal, Letter, Executive, In4x6, In5x7, PhotoL, Photo2L,
        Hagaki, Ledger, Folio, MexicoLegal, IndiaLegal
    }
    public enum BrPaperSizeScale
    {
        /// <summary>
        /// The ratio lives only in each member's name, and the number is the position: R100 is 4,
        /// and R83_Legal_to_A4 is 24.
        /// </summary>
        UNKNOWN, R198_4times6_to_A4, R186_4times6_to_Letter, R141_A5_to_A4, R100, R97_Letter_to_A4,
        R93_A4_to_Letter, R83, R69_A4_to_A5, R47_A4_to_4times6, R46_Letter_to_4times6, R240_PhotoL_to_A4,
        R204_Hagaki_to_A4, R141_A4_to_A3, R130_Letter_to_Ledger, R123_A4_to_B4, R123_A5_to_B5,
        R115_B4_to_A3, R115_B5_to_A4, R113_PhotoL_to_Hagaki, R104_Executive_to_Letter, R86_A3_to_B4,
        R86_A4_to_B5, R85_Letter_to_Executive, R83_Legal_to_A4, R81_B4_to_A4, R81_B5_to_A5,
        R78_Legal_to_Letter, R78, R69_A3_to_A4, R69_B4_to_B5, R64_Ledger_to_Letter, R46_A4_to_Hagaki,
        R40_A4_to_PhotoL
    }
    public enum BrPaperType { UNKNOWN, Plain, Inkjet, BP61, BP71, Thin, Recycled, Other }
    public enum BrPrintQuality { UNKNOWN, Normal, Photo, Text, FinePhoto, Fine, Auto }
    public enum BrRemoveBackgroundColor { UNKNOWN, Off, Low, Normal, High }
    public enum BrRemoveBackgroundMono { UNKNOWN, Off, Auto, Low, Medium, High }
    public enum BrResolution
    {
        UNKNOWN, High, Normal, Low, Dpi600, Dpi400, Dpi300, Dpi200, Dpi150, Dpi100, Dpi200x100, Auto
    }
    public enum BrScanTray { UNKNOWN, Auto, FB, ADF }
    public enum BrSelection3 { UNKNOWN, High, Normal, Low }
    public enum BrSelection5 { UNKNOWN, Highest, Higher, Normal, Lower, Lowest }
    public enum BrVcardFileType { UNKNOWN, Pdf, PdfA, SecurePdf, SignedPdf, Jpeg, Tiff, Xps }
    public enum BrVcardColorType { UNKNOWN, Mono, GrayScale, Color }

    // The enums below take the members their callers name.
    public enum BrEnlargeReduceType { Ratio, FitToPage, PaperSizeScale }
    /// <summary>Declaration order is the key order of BrMfpCapabilities' phone book JSON.</summary>
    public enum BrPhoneBookType { UNKNOWN, Speed, OneTouch, Group }
    /// <summary>NONE is UNKNOWN: BrBaIfax tests NONE where BrBaMail tests UNKNOWN, both for a missing quality.</summary>
    public enum BrVcardQualityType
    {
        /// <summary>
        /// NONE is given UNKNOWN's value 0, and Fine continues from it as 1. With two names on 0,
        /// Enum.ToString of that value may give either name, so compare values rather than names.
        /// </summary>
        UNKNOWN, NONE = UNKNOWN, Fine, SuperFine, Photo, dpi100, dpi200, dpi300, dpi600, Auto
    }
}
