/*
 * Holds static lookup tables that turn enum members into the exact string tokens for each setting,
 * one Dictionary per enum. Callers index a table with an enum member and get its token; the tables
 * hold no logic, so the strings here are the whole contract. Most tables map UNKNOWN to an empty
 * string, and tokens are either prefixed (psk:, bdi:, bf:, xs:) or plain words. All fields are
 * static, so the tables are built once, in textual order, the first time the class is used, and
 * every caller shares the same instances.
 */
using System;
using System.Collections.Generic;

namespace Norvirex.DataControl
{
    /// <summary>
    /// Each table is a public static, non-readonly field. A change made to one through any
    /// reference is seen by every caller. Because static field initializers run top to bottom, a
    /// table that reads another static field sees that field's value only if the field is declared
    /// above it.
    /// </summary>
    public static class BrEnumDictionaries
    {
        /// <summary>
        /// Only members listed here can be read with the indexer; any other value throws
        /// KeyNotFoundException, while TryGetValue returns false. The psk: tokens follow Print
        /// Schema keyword names and the rest use bdi:, so the prefix must be kept exactly as
        /// written when comparing strings.
        /// </summary>
        public static Dictionary<BrPsfFeatureName, string> PsfFeatureNameTable = new Dictionary<BrPsfFeatureName, string>
        {
            { BrPsfFeatureName.UNKNOWN , ""},
            { BrPsfFeatureName.ImageFileTransferProtocol, "bdi:ImageFileTransferProtocol" },
            { BrPsfFeatureName.DeviceLanguage, "bdi:DeviceLanguage" },
            { BrPsfFeatureName.DocumentLoader, "bdi:DocumentLoader" },
            { BrPsfFeatureName.Density, "bdi:Density" },
            { BrPsfFeatureName.Contrast, "bdi:Contrast" },
            { BrPsfFeatureName.DocumentDuplex, "psk:DocumentDuplex" },
            { BrPsfFeatureName.PageOutputColor, "psk:PageOutputColor" },
            { BrPsfFeatureName.PageOutputQuality, "psk:PageOutputQuality" },
            { BrPsfFeatureName.DocumentInputBin, "psk:DocumentInputBin" },
            { BrPsfFeatureName.DocumentNup, "psk:DocumentNup" },
            { BrPsfFeatureName.PageOrientation, "psk:PageOrientation" },
            { BrPsfFeatureName.DocumentCollate, "psk:DocumentCollate" },
            { BrPsfFeatureName.PageResolution, "psk:PageResolution" },
            { BrPsfFeatureName.PageMediaSize, "psk:PageMediaSize" },
            { BrPsfFeatureName.JpegQuality, "bdi:JpegQuality" },
            { BrPsfFeatureName.FileType, "bdi:FileType" }
        };

        /// <summary>
        /// Three real values carry the psk: prefix; UNKNOWN maps to "", so an unset value yields an
        /// empty token rather than an exception.
        /// </summary>
        public static Dictionary<BrPsfMandatory, string> PsfMandatoryTable = new Dictionary<BrPsfMandatory, string>
        {
            { BrPsfMandatory.UNKNOWN, "" },
            { BrPsfMandatory.Conditional, "psk:Conditional" },
            { BrPsfMandatory.Unconditional, "psk:Unconditional" },
            { BrPsfMandatory.Optional, "psk:Optional" }
        };

        /// <summary>
        /// Contact-related parameters use the bdi: prefix, while the scaling and copy-count
        /// parameters use psk:; both kinds are looked up the same way.
        /// </summary>
        public static Dictionary<BrPsfParameterDefName, string> PsfParameterDefNameTable = new Dictionary<BrPsfParameterDefName, string>
        {

            { BrPsfParameterDefName.UNKNOWN , "" },
            { BrPsfParameterDefName.RecordId, "bdi:RecordId" },
            { BrPsfParameterDefName.ContactIndex, "bdi:ContactIndex" },
            { BrPsfParameterDefName.Name, "bdi:Name" },
            { BrPsfParameterDefName.SortString, "bdi:SortString" },
            { BrPsfParameterDefName.PhoneNumber, "bdi:PhoneNumber" },
            { BrPsfParameterDefName.EmailAddress, "bdi:EmailAddress" },
            { BrPsfParameterDefName.PageScalingScale, "psk:PageScalingScale" },
            { BrPsfParameterDefName.DocumentCopiesAllPage, "psk:DocumentCopiesAllPage" }
        };

        /// <summary>
        /// The tokens are XML Schema type names with an xs: prefix, and their casing differs:
        /// Integer gives "xs:integer" but Qname gives "xs:QName". Ordinary string comparison is
        /// case-sensitive, so these must be matched exactly.
        /// </summary>
        public static Dictionary<BrPsfValueType, string> PsfValueTypeTable = new Dictionary<BrPsfValueType, string>
        {
            { BrPsfValueType.UNKNOWN , "" },
            { BrPsfValueType.Integer, "xs:integer" },
            { BrPsfValueType.Qname, "xs:QName" },
            { BrPsfValueType.String, "xs:string" }
        };

        /// <summary>
        /// Every non-UNKNOWN member maps to a bdi: token spelled the same as the member name.
        /// </summary>
        public static Dictionary<BrCharacterType, string> CharacterTypeTable = new Dictionary<BrCharacterType, string>
        {
            { BrCharacterType.UNKNOWN, "" },
            { BrCharacterType.AlphaNumeric, "bdi:AlphaNumeric" },
            { BrCharacterType.AllCharacters, "bdi:AllCharacters" },
            { BrCharacterType.HalfWidth, "bdi:HalfWidth" },
            { BrCharacterType.AllCharactersNonConversion, "bdi:AllCharactersNonConversion" }
        };


        /// <summary>
        /// Unlike most tables here, the empty string belongs to OTHER, and UNKNOWN maps to the
        /// non-empty "--UNKWNON--". Code that treats "" as "unknown" would therefore classify OTHER
        /// that way for this table.
        /// </summary>
        public static Dictionary<BrConstrained, string> ConstrainedTable = new Dictionary<BrConstrained, string>
        {
            { BrConstrained.OTHER , "" },
            { BrConstrained.Forbidden , "bdi:Forbidden" },
            { BrConstrained.SecureFunctionLock , "bdi:SecureFunctionLock" },
            { BrConstrained.ActiveDirectory , "bdi:ActiveDirectory" },
            { BrConstrained.UNKNOWN , "--UNKWNON--" }
        };

        /// <summary>
        /// Contrast and Density (next) produce the identical set of five tokens, so a token alone
        /// cannot show which setting it came from; convert with the table that matches the enum
        /// type.
        /// </summary>
        public static Dictionary<BrContrast, string> ContrastTable = new Dictionary<BrContrast, string>
        {
            { BrContrast.UNKNOWN , "" },
            { BrContrast.Highest, "bdi:Highest" },
            { BrContrast.Higher, "bdi:Higher" },
            { BrContrast.Normal, "bdi:Normal" },
            { BrContrast.Lower, "bdi:Lower" },
            { BrContrast.Lowest, "bdi:Lowest" }
        };

        /// <summary>
        /// Same tokens as ContrastTable, keyed by a different enum.
        /// </summary>
        public static Dictionary<BrDensity, string> DensityTable = new Dictionary<BrDensity, string>
        {
            { BrDensity.UNKNOWN, "" },
            { BrDensity.Highest, "bdi:Highest" },
            { BrDensity.Higher, "bdi:Higher" },
            { BrDensity.Normal, "bdi:Normal" },
            { BrDensity.Lower, "bdi:Lower" },
            { BrDensity.Lowest, "bdi:Lowest" }
        };

        /// <summary>
        /// Two real values plus the empty token for UNKNOWN.
        /// </summary>
        public static Dictionary<BrDocumentCollate, string> DocumentCollateTable = new Dictionary<BrDocumentCollate, string>
        {
            { BrDocumentCollate.UNKNOWN , "" },
            { BrDocumentCollate.Collated, "psk:Collated" },
            { BrDocumentCollate.Uncollated, "psk:Uncollated" }
        };

        /// <summary>
        /// The two two-sided variants differ only in which edge the token names, for example
        /// TwoSidedLongEdge gives "psk:TwoSidedLongEdge".
        /// </summary>
        public static Dictionary<BrDocumentDuplex, string> DocumentDuplexTable = new Dictionary<BrDocumentDuplex, string>
        {
            { BrDocumentDuplex.UNKNOWN, "" },
            { BrDocumentDuplex.OneSided, "psk:OneSided" },
            { BrDocumentDuplex.TwoSidedLongEdge, "psk:TwoSidedLongEdge" },
            { BrDocumentDuplex.TwoSidedShortEdge, "psk:TwoSidedShortEdge" }
        };

        /// <summary>
        /// The tokens do not all match the member names: Auto gives "psk:AutoSelect". Auto and
        /// Manual use psk:, while the eight trays use bdi:, for example Tray3 gives "bdi:Tray3".
        /// </summary>
        public static Dictionary<BrDocumentInputBin, string> DocumentInputBinTable = new Dictionary<BrDocumentInputBin, string>
        {
            { BrDocumentInputBin.UNKNOWN , "" },
            { BrDocumentInputBin.Auto, "psk:AutoSelect" },
            { BrDocumentInputBin.Manual, "psk:Manual" },
            { BrDocumentInputBin.Tray1, "bdi:Tray1" },
            { BrDocumentInputBin.Tray2, "bdi:Tray2" },
            { BrDocumentInputBin.Tray3, "bdi:Tray3" },
            { BrDocumentInputBin.Tray4, "bdi:Tray4" },
            { BrDocumentInputBin.Tray5, "bdi:Tray5" },
            { BrDocumentInputBin.Tray6, "bdi:Tray6" },
            { BrDocumentInputBin.Tray7, "bdi:Tray7" },
            { BrDocumentInputBin.Tray8, "bdi:Tray8" }
        };

        /// <summary>
        /// Auto maps to "bdi:Automatic", not "bdi:Auto", so code that builds tokens from member
        /// names would not match this entry.
        /// </summary>
        public static Dictionary<BrDocumentLoader, string> DocumentLoaderTable = new Dictionary<BrDocumentLoader, string>
        {
            { BrDocumentLoader.UNKNOWN, "" },
            { BrDocumentLoader.Auto, "bdi:Automatic" },
            { BrDocumentLoader.ADF, "bdi:ADF" },
            { BrDocumentLoader.FB, "bdi:FB" }
        };

        /// <summary>
        /// Each token drops the member's Nup prefix: Nup4in1 gives "bdi:4in1", and Normal gives
        /// "bdi:Normal".
        /// </summary>
        public static Dictionary<BrDocumentNup, string> DocumentNupTable = new Dictionary<BrDocumentNup, string>
        {
            { BrDocumentNup.UNKNOWN, "" },
            { BrDocumentNup.Normal, "bdi:Normal" },
            { BrDocumentNup.Nup2in1, "bdi:2in1" },
            { BrDocumentNup.Nup4in1, "bdi:4in1" },
            { BrDocumentNup.Nup9in1, "bdi:9in1" },
            { BrDocumentNup.Nup16in1, "bdi:16in1" },
            { BrDocumentNup.Nup25in1, "bdi:25in1" }
        };

        /// <summary>
        /// Unlike most tables here, UNKNOWN maps to a real prefixed token, "bf:unknown", rather
        /// than "", so a lookup of UNKNOWN never yields an empty string.
        /// </summary>
        public static Dictionary<BrFaxIsRead, string> FaxIsReadTable = new Dictionary<BrFaxIsRead, string>
        {
            { BrFaxIsRead.UNKNOWN, "bf:unknown" },
            { BrFaxIsRead.Read , "bf:read" },
            { BrFaxIsRead.Unread, "bf:unread" }
        };

        /// <summary>
        /// All real modes use the bf: prefix, and each token repeats the member name, for example
        /// CachePrint gives "bf:CachePrint".
        /// </summary>
        public static Dictionary<BrFaxMemoryReceiveMode, string> FaxMemoryReceiveModeTable = new Dictionary<BrFaxMemoryReceiveMode, string>
        {
            { BrFaxMemoryReceiveMode.UNKNOWN,"" },
            { BrFaxMemoryReceiveMode.Storage,"bf:Storage" },
            { BrFaxMemoryReceiveMode.StoragePrint,"bf:StoragePrint" },
            { BrFaxMemoryReceiveMode.Print,"bf:Print" },
            { BrFaxMemoryReceiveMode.Cache,"bf:Cache" },
            { BrFaxMemoryReceiveMode.CachePrint,"bf:CachePrint" }
        };

        /// <summary>
        /// The tokens are uppercase while the members are not: Smtp gives "bdi:SMTP", and Cifs
        /// gives "bdi:CIFS".
        /// </summary>
        public static Dictionary<BrImageFileTransferProtocol, string> ImageFileTransferProtocolTable = new Dictionary<BrImageFileTransferProtocol, string>
        {
            { BrImageFileTransferProtocol.UNKNOWN, "" },
            { BrImageFileTransferProtocol.Smtp, "bdi:SMTP" },
            { BrImageFileTransferProtocol.Cifs, "bdi:CIFS" },
            { BrImageFileTransferProtocol.Ftp, "bdi:FTP" }
        };

        /// <summary>
        /// UNKNOWN and Undefined are separate members: UNKNOWN gives "", while Undefined gives the
        /// non-empty "bdi:Unknown". Mixing them up changes whether an empty or a prefixed token is
        /// produced.
        /// </summary>
        public static Dictionary<BrJpegQuality, string> JpegQualityTable = new Dictionary<BrJpegQuality, string>
        {
            { BrJpegQuality.UNKNOWN, "" },
            { BrJpegQuality.Undefined, "bdi:Unknown" },
            { BrJpegQuality.High, "bdi:High" },
            { BrJpegQuality.Normal, "bdi:Normal" },
            { BrJpegQuality.Low, "bdi:Low" }
        };

        /// <summary>
        /// Member names are short forms of longer tokens: A4 gives "psk:ISOA4", B5 gives
        /// "psk:JISB5", Times4x6 gives "psk:NorthAmerica4x6" and Ledger gives
        /// "psk:NorthAmerica11x17". DocSizeTable below lists the same sizes except Auto under a
        /// different enum, with unprefixed tokens.
        /// </summary>
        public static Dictionary<BrPageMediaSize, string> PageMediaSizeTable = new Dictionary<BrPageMediaSize, string>
        {
            { BrPageMediaSize.UNKNOWN, "" },
            { BrPageMediaSize.Auto, "psk:AutoSelect" },
            { BrPageMediaSize.BusinessCard, "psk:BusinessCard" },
            { BrPageMediaSize.A3, "psk:ISOA3" },
            { BrPageMediaSize.A4, "psk:ISOA4" },
            { BrPageMediaSize.A5, "psk:ISOA5" },
            { BrPageMediaSize.A6, "psk:ISOA6" },
            { BrPageMediaSize.B4, "psk:JISB4" },
            { BrPageMediaSize.B5, "psk:JISB5" },
            { BrPageMediaSize.B6, "psk:JISB6" },
            { BrPageMediaSize.Legal, "psk:NorthAmericaLegal" },
            { BrPageMediaSize.Letter, "psk:NorthAmericaLetter" },
            { BrPageMediaSize.Hagaki, "psk:JapanHagakiPostcard" },
            { BrPageMediaSize.Executive, "psk:NorthAmericaExecutive" },
            { BrPageMediaSize.Times4x6, "psk:NorthAmerica4x6" },
            { BrPageMediaSize.PhotoL, "psk:JapanLPhoto" },
            { BrPageMediaSize.Photo2L, "psk:Japan2LPhoto" },
            { BrPageMediaSize.Ledger, "psk:NorthAmerica11x17" }
        };

        /// <summary>
        /// Two real orientations plus the empty token for UNKNOWN.
        /// </summary>
        public static Dictionary<BrPageOrientation, string> PageOrientationTable = new Dictionary<BrPageOrientation, string>
        {
            { BrPageOrientation.UNKNOWN, "" },
            { BrPageOrientation.Landscape, "psk:Landscape" },
            { BrPageOrientation.Portrait, "psk:Portrait" }
        };

        /// <summary>
        /// Auto is the only entry with the bdi: prefix ("bdi:Automatic"), while the rest use psk:.
        /// Mono gives "psk:Monochrome" and Gray gives "psk:Grayscale".
        /// </summary>
        public static Dictionary<BrPageOutputColor, string> PageOutputColorTable = new Dictionary<BrPageOutputColor, string>
        {
            { BrPageOutputColor.UNKNOWN , "" },
            { BrPageOutputColor.Auto, "bdi:Automatic" },
            { BrPageOutputColor.Mono, "psk:Monochrome" },
            { BrPageOutputColor.Color, "psk:Color" },
            { BrPageOutputColor.Gray, "psk:Grayscale" }
        };

        /// <summary>
        /// Auto here gives "psk:Automatic", unlike the "bdi:Automatic" used by the loader, output
        /// color and resolution tables. Photo gives "psk:Photographic".
        /// </summary>
        public static Dictionary<BrPageOutputQuality, string> PageOutputQualityTable = new Dictionary<BrPageOutputQuality, string>
        {
            { BrPageOutputQuality.UNKNOWN, "" },
            { BrPageOutputQuality.Auto, "psk:Automatic" },
            { BrPageOutputQuality.Text, "psk:Text" },
            { BrPageOutputQuality.Photo, "psk:Photographic" }
        };

        /// <summary>
        /// Named levels and fixed resolutions share one table under bdi:. The numeric members drop
        /// the Dpi prefix: Dpi300 gives "bdi:300", and Dpi200x100 gives "bdi:200x100".
        /// </summary>
        public static Dictionary<BrPageResolution, string> PageResolutionTable = new Dictionary<BrPageResolution, string>
        {
            { BrPageResolution.UNKNOWN , "" },
            { BrPageResolution.Automatic, "bdi:Automatic" },
            { BrPageResolution.High, "bdi:High" },
            { BrPageResolution.Normal, "bdi:Normal" },
            { BrPageResolution.Low, "bdi:Low" },
            { BrPageResolution.Dpi100, "bdi:100" },
            { BrPageResolution.Dpi150, "bdi:150" },
            { BrPageResolution.Dpi200, "bdi:200" },
            { BrPageResolution.Dpi200x100, "bdi:200x100" },
            { BrPageResolution.Dpi300, "bdi:300" },
            { BrPageResolution.Dpi400, "bdi:400" },
            { BrPageResolution.Dpi600, "bdi:600" }
        };

        /// <summary>
        /// The split is the same as in JpegQualityTable: UNKNOWN gives "", while Undefined gives
        /// "bdi:Unknown". The four formats map to uppercase bdi: tokens.
        /// </summary>
        public static Dictionary<BrPhoenixFileType, string> PhoenixFileTypeTable = new Dictionary<BrPhoenixFileType, string>
        {
            { BrPhoenixFileType.UNKNOWN, "" },
            { BrPhoenixFileType.Undefined, "bdi:Unknown" },
            { BrPhoenixFileType.TIFF, "bdi:TIFF" },
            { BrPhoenixFileType.JPEG, "bdi:JPEG" },
            { BrPhoenixFileType.PDF, "bdi:PDF" },
            { BrPhoenixFileType.XPS, "bdi:XPS" }
        };

        /// <summary>
        /// The four real members map to psk: tokens that repeat the member name, for example Draft
        /// gives "psk:Draft".
        /// </summary>
        public static Dictionary<BrXsQName, string> XsQNameTable = new Dictionary<BrXsQName, string>
        {
            { BrXsQName.UNKNOWN, "" },
            { BrXsQName.Default, "psk:Default" },
            { BrXsQName.High, "psk:High" },
            { BrXsQName.Normal, "psk:Normal" },
            { BrXsQName.Draft, "psk:Draft" }
        };
        /// <summary>
        /// The tokens are unprefixed and equal to the member names, for example NTLMv2 gives
        /// "NTLMv2".
        /// </summary>
        public static Dictionary<BrAuthMethod, string> AuthMethodTable = new Dictionary<BrAuthMethod, string>
        {
            { BrAuthMethod.UNKNOWN, "" },
            { BrAuthMethod.Auto, "Auto" },
            { BrAuthMethod.Kerberos, "Kerberos" },
            { BrAuthMethod.NTLMv2, "NTLMv2" }
        };

        /// <summary>
        /// Every real token is spelled exactly like its member name, so the table only adds the
        /// empty token for UNKNOWN.
        /// </summary>
        public static Dictionary<BrStsItemName, string> StsItemNameTable = new Dictionary<BrStsItemName, string>
        {
            { BrStsItemName.UNKNOWN, "" },
            { BrStsItemName.prtAlertSeverityLevel, "prtAlertSeverityLevel" },
            { BrStsItemName.prtAlertTrainingLevel, "prtAlertTrainingLevel" },
            { BrStsItemName.prtAlertGroup, "prtAlertGroup" },
            { BrStsItemName.prtAlertGroupIndex, "prtAlertGroupIndex" },
            { BrStsItemName.prtAlertLocation, "prtAlertLocation" },
            { BrStsItemName.prtAlertCode, "prtAlertCode" }
        };
        /// <summary>
        /// This is the unprefixed counterpart of PageOutputColorTable: Mono gives "Mono", where the
        /// prefixed table gives "psk:Monochrome", so the two tables are not interchangeable.
        /// </summary>
        public static Dictionary<BrColorMode, string> ColorModeTable = new Dictionary<BrColorMode, string>
        {
            { BrColorMode.UNKNOWN, "" },
            { BrColorMode.Mono, "Mono" },
            { BrColorMode.Gray, "Gray" },
            { BrColorMode.Color, "Color" },
            { BrColorMode.Auto, "Auto" }
        };
        /// <summary>
        /// All eight real tokens equal their member names, including the values such as Receipt and
        /// Graph that have no prefixed counterpart in this class.
        /// </summary>
        public static Dictionary<BrCopyQuality, string> CopyQualityTable = new Dictionary<BrCopyQuality, string>
        {
            { BrCopyQuality.UNKNOWN, "" },
            { BrCopyQuality.Auto, "Auto" },
            { BrCopyQuality.Text, "Text" },
            { BrCopyQuality.Photo, "Photo" },
            { BrCopyQuality.Receipt, "Receipt" },
            { BrCopyQuality.Best, "Best" },
            { BrCopyQuality.Normal, "Normal" },
            { BrCopyQuality.Fast, "Fast" },
            { BrCopyQuality.Graph, "Graph" }
        };
        /// <summary>
        /// Times4x6 gives "4times6" and is the only entry whose token differs from its member name;
        /// every other real size maps to its own name.
        /// </summary>
        public static Dictionary<BrDocSize, string> DocSizeTable = new Dictionary<BrDocSize, string>
        {
            { BrDocSize.UNKNOWN, "" },
            { BrDocSize.A3, "A3" },
            { BrDocSize.A4, "A4" },
            { BrDocSize.A5, "A5" },
            { BrDocSize.A6, "A6" },
            { BrDocSize.B4, "B4" },
            { BrDocSize.B5, "B5" },
            { BrDocSize.B6, "B6" },
            { BrDocSize.Legal, "Legal" },
            { BrDocSize.Letter, "Letter" },
            { BrDocSize.Hagaki, "Hagaki" },
            { BrDocSize.BusinessCard, "BusinessCard" },
            { BrDocSize.Executive, "Executive" },
            { BrDocSize.Times4x6, "4times6" },
            { BrDocSize.PhotoL, "PhotoL" },
            { BrDocSize.Photo2L, "Photo2L" },
            { BrDocSize.Ledger, "Ledger" }
        };
        /// <summary>
        /// Trays map to short codes rather than names: Manual gives "MP", and Tray1 through Tray8
        /// give "T1" through "T8". Only Auto keeps its full name.
        /// </summary>
        public static Dictionary<BrFeedTray, string> FeedTrayTable = new Dictionary<BrFeedTray, string>
        {
            { BrFeedTray.UNKNOWN, "" },
            { BrFeedTray.Auto, "Auto" },
            { BrFeedTray.Manual, "MP" },
            { BrFeedTray.Tray1, "T1" },
            { BrFeedTray.Tray2, "T2" },
            { BrFeedTray.Tray3, "T3" },
            { BrFeedTray.Tray4, "T4" },
            { BrFeedTray.Tray5, "T5" },
            { BrFeedTray.Tray6, "T6" },
            { BrFeedTray.Tray7, "T7" },
            { BrFeedTray.Tray8, "T8" }
        };
        /// <summary>
        /// Unprefixed tokens equal to the member names; unlike PhoenixFileTypeTable, it has no
        /// Undefined entry.
        /// </summary>
        public static Dictionary<BrFileType, string> FileTypeTable = new Dictionary<BrFileType, string>
        {
            { BrFileType.UNKNOWN, "" },
            { BrFileType.TIFF, "TIFF" },
            { BrFileType.JPEG, "JPEG" },
            { BrFileType.PDF, "PDF" },
            { BrFileType.XPS, "XPS" }
        };
        /// <summary>
        /// Most tokens drop the Nup prefix, for example Nup9in1 gives "9in1". Two do not follow the
        /// member name directly: Nup2in1IDLR gives "2in1ID-LR", and To2x1 gives "1to2x1". The
        /// poster entries keep their names in lowercase.
        /// </summary>
        public static Dictionary<BrLayout, string> LayoutTable = new Dictionary<BrLayout, string>
        {
            { BrLayout.UNKNOWN, "" },
            { BrLayout.Normal, "Normal" },
            { BrLayout.Nup2in1, "2in1" },
            { BrLayout.Nup4in1, "4in1" },
            { BrLayout.Nup9in1, "9in1" },
            { BrLayout.Nup16in1, "16in1" },
            { BrLayout.Nup25in1, "25in1" },
            { BrLayout.Nup2in1ID, "2in1ID" },
            { BrLayout.Nup2in1IDLR, "2in1ID-LR" },
            { BrLayout.To2x1, "1to2x1" },
            { BrLayout.Poster1to2x1, "poster1to2x1" },
            { BrLayout.Poster1to2x2, "poster1to2x2" },
            { BrLayout.Poster1to3x3, "poster1to3x3" }
        };
        /// <summary>
        /// Unprefixed counterpart of PageOrientationTable; the tokens equal the member names.
        /// </summary>
        public static Dictionary<BrLayoutOrientation, string> LayoutOrientationTable = new Dictionary<BrLayoutOrientation, string>
        {
            { BrLayoutOrientation.UNKNOWN, "" },
            { BrLayoutOrientation.Portrait, "Portrait" },
            { BrLayoutOrientation.Landscape, "Landscape" }
        };
        /// <summary>
        /// In4x6 and In5x7 give "4times6" and "5times7". MexicoLegal and IndiaLegal give tokens
        /// containing a space ("Mexico Legal", "India Legal"), so any code that splits on
        /// whitespace would cut these tokens in two.
        /// </summary>
        public static Dictionary<BrPaperSize, string> PaperSizeTable = new Dictionary<BrPaperSize, string>
        {
            { BrPaperSize.UNKNOWN, "" },
            { BrPaperSize.A3, "A3" },
            { BrPaperSize.A4, "A4" },
            { BrPaperSize.A5, "A5" },
            { BrPaperSize.A5L, "A5L" },
            { BrPaperSize.A6, "A6" },
            { BrPaperSize.B4, "B4" },
            { BrPaperSize.B5, "B5" },
            { BrPaperSize.B6, "B6" },
            { BrPaperSize.Legal, "Legal" },
            { BrPaperSize.Letter, "Letter" },
            { BrPaperSize.Executive, "Executive" },
            { BrPaperSize.In4x6, "4times6" },
            { BrPaperSize.In5x7, "5times7" },
            { BrPaperSize.PhotoL, "PhotoL" },
            { BrPaperSize.Photo2L, "Photo2L" },
            { BrPaperSize.Hagaki, "Hagaki" },
            { BrPaperSize.Ledger, "Ledger" },
            { BrPaperSize.Folio, "Folio" },
            { BrPaperSize.MexicoLegal, "Mexico Legal" },
            { BrPaperSize.IndiaLegal, "India Legal" }
        };
        /// <summary>
        /// This is the only table here with no UNKNOWN entry, so every member to be looked up must
        /// be listed, or the indexer throws. Each token is the member name without its leading R;
        /// for example, R141_A4_to_A3 gives "141_A4_to_A3". Several entries share a leading number
        /// (141, 123, 115, 86, 81, 78, 69, 46, 83), so that number alone does not identify an
        /// entry.
        /// </summary>
        public static Dictionary<BrPaperSizeScale, string> PaperSizeScaleTable = new Dictionary<BrPaperSizeScale, string>
        {
            { BrPaperSizeScale.R198_4times6_to_A4, "198_4times6_to_A4" },
            { BrPaperSizeScale.R186_4times6_to_Letter, "186_4times6_to_Letter" },
            { BrPaperSizeScale.R141_A5_to_A4, "141_A5_to_A4" },
            { BrPaperSizeScale.R100, "100" },
            { BrPaperSizeScale.R97_Letter_to_A4, "97_Letter_to_A4" },
            { BrPaperSizeScale.R93_A4_to_Letter, "93_A4_to_Letter" },
            { BrPaperSizeScale.R83, "83" },
            { BrPaperSizeScale.R69_A4_to_A5, "69_A4_to_A5" },
            { BrPaperSizeScale.R47_A4_to_4times6, "47_A4_to_4times6" },
            { BrPaperSizeScale.R46_Letter_to_4times6, "46_Letter_to_4times6" },
            { BrPaperSizeScale.R240_PhotoL_to_A4, "240_PhotoL_to_A4" },
            { BrPaperSizeScale.R204_Hagaki_to_A4, "204_Hagaki_to_A4" },
            { BrPaperSizeScale.R141_A4_to_A3, "141_A4_to_A3" },
            { BrPaperSizeScale.R130_Letter_to_Ledger, "130_Letter_to_Ledger" },
            { BrPaperSizeScale.R123_A4_to_B4, "123_A4_to_B4" },
            { BrPaperSizeScale.R123_A5_to_B5, "123_A5_to_B5" },
            { BrPaperSizeScale.R115_B4_to_A3, "115_B4_to_A3" },
            { BrPaperSizeScale.R115_B5_to_A4, "115_B5_to_A4" },
            { BrPaperSizeScale.R113_PhotoL_to_Hagaki, "113_PhotoL_to_Hagaki" },
            { BrPaperSizeScale.R104_Executive_to_Letter, "104_Executive_to_Letter" },
            { BrPaperSizeScale.R86_A3_to_B4, "86_A3_to_B4" },
            { BrPaperSizeScale.R86_A4_to_B5, "86_A4_to_B5" },
            { BrPaperSizeScale.R85_Letter_to_Executive, "85_Letter_to_Executive" },
            { BrPaperSizeScale.R83_Legal_to_A4, "83_Legal_to_A4" },
            { BrPaperSizeScale.R81_B4_to_A4, "81_B4_to_A4" },
            { BrPaperSizeScale.R81_B5_to_A5, "81_B5_to_A5" },
            { BrPaperSizeScale.R78_Legal_to_Letter, "78_Legal_to_Letter" },
            { BrPaperSizeScale.R78, "78" },
            { BrPaperSizeScale.R69_A3_to_A4, "69_A3_to_A4" },
            { BrPaperSizeScale.R69_B4_to_B5, "69_B4_to_B5" },
            { BrPaperSizeScale.R64_Ledger_to_Letter, "64_Ledger_to_Letter" },
            { BrPaperSizeScale.R46_A4_to_Hagaki, "46_A4_to_Hagaki" },
            { BrPaperSizeScale.R40_A4_to_PhotoL, "40_A4_to_PhotoL" }
        };
        /// <summary>
        /// Every real token equals its member name, including the codes BP61 and BP71.
        /// </summary>
        public static Dictionary<BrPaperType, string> PaperTypeTable = new Dictionary<BrPaperType, string>
        {
            { BrPaperType.UNKNOWN, "" },
            { BrPaperType.Plain, "Plain" },
            { BrPaperType.Inkjet, "Inkjet" },
            { BrPaperType.BP61, "BP61" },
            { BrPaperType.BP71, "BP71" },
            { BrPaperType.Thin, "Thin" },
            { BrPaperType.Recycled, "Recycled" },
            { BrPaperType.Other, "Other" }
        };
        /// <summary>
        /// Unprefixed tokens equal to the member names; Auto is listed last, but dictionary lookups
        /// do not depend on that order.
        /// </summary>
        public static Dictionary<BrPrintQuality, string> PrintQualityTable = new Dictionary<BrPrintQuality, string>
        {
            { BrPrintQuality.UNKNOWN, "" },
            { BrPrintQuality.Normal, "Normal" },
            { BrPrintQuality.Photo, "Photo" },
            { BrPrintQuality.Text, "Text" },
            { BrPrintQuality.FinePhoto, "FinePhoto" },
            { BrPrintQuality.Fine, "Fine" },
            { BrPrintQuality.Auto, "Auto" }
        };
        /// <summary>
        /// This color variant offers Off, Low, Normal and High. The mono table below differs, so
        /// values cannot be carried across by name alone.
        /// </summary>
        public static Dictionary<BrRemoveBackgroundColor, string> RemoveBackgroundColorTable = new Dictionary<BrRemoveBackgroundColor, string>
        {
            { BrRemoveBackgroundColor.UNKNOWN, "" },
            { BrRemoveBackgroundColor.Off, "Off" },
            { BrRemoveBackgroundColor.Low, "Low" },
            { BrRemoveBackgroundColor.Normal, "Normal" },
            { BrRemoveBackgroundColor.High, "High" }
        };
        /// <summary>
        /// Unlike the color table, this one has Auto and Medium and no Normal; for example, Medium
        /// gives "Medium".
        /// </summary>
        public static Dictionary<BrRemoveBackgroundMono, string> RemoveBackgroundMonoTable = new Dictionary<BrRemoveBackgroundMono, string>
        {
            { BrRemoveBackgroundMono.UNKNOWN, "" },
            { BrRemoveBackgroundMono.Off, "Off" },
            { BrRemoveBackgroundMono.Auto, "Auto" },
            { BrRemoveBackgroundMono.Low, "Low" },
            { BrRemoveBackgroundMono.Medium, "Medium" },
            { BrRemoveBackgroundMono.High, "High" }
        };
        /// <summary>
        /// This is the unprefixed counterpart of PageResolutionTable: Dpi300 gives "300", where
        /// that table gives "bdi:300". Auto gives "Auto", while its Automatic member gives
        /// "bdi:Automatic".
        /// </summary>
        public static Dictionary<BrResolution, string> ResolutionTable = new Dictionary<BrResolution, string>
        {
            { BrResolution.UNKNOWN, "" },
            { BrResolution.High, "High" },
            { BrResolution.Normal, "Normal" },
            { BrResolution.Low, "Low" },
            { BrResolution.Dpi600, "600" },
            { BrResolution.Dpi400, "400" },
            { BrResolution.Dpi300, "300" },
            { BrResolution.Dpi200, "200" },
            { BrResolution.Dpi150, "150" },
            { BrResolution.Dpi100, "100" },
            { BrResolution.Dpi200x100, "200x100" },
            { BrResolution.Auto, "Auto" }
        };
        /// <summary>
        /// Unprefixed counterpart of DocumentLoaderTable: Auto gives "Auto", where that table gives
        /// "bdi:Automatic".
        /// </summary>
        public static Dictionary<BrScanTray, string> ScanTrayTable = new Dictionary<BrScanTray, string>
        {
            { BrScanTray.UNKNOWN, "" },
            { BrScanTray.Auto, "Auto" },
            { BrScanTray.FB, "FB" },
            { BrScanTray.ADF, "ADF" }
        };
        /// <summary>
        /// A generic three-level scale; the tokens equal the member names.
        /// </summary>
        public static Dictionary<BrSelection3, string> Selection3Table = new Dictionary<BrSelection3, string>
        {
            { BrSelection3.UNKNOWN, "" },
            { BrSelection3.High, "High" },
            { BrSelection3.Normal, "Normal" },
            { BrSelection3.Low, "Low" }
        };
        /// <summary>
        /// A generic five-level scale with the same level names as ContrastTable and DensityTable
        /// but without the bdi: prefix.
        /// </summary>
        public static Dictionary<BrSelection5, string> Selection5Table = new Dictionary<BrSelection5, string>
        {
            { BrSelection5.UNKNOWN, "" },
            { BrSelection5.Highest, "Highest" },
            { BrSelection5.Higher, "Higher" },
            { BrSelection5.Normal, "Normal" },
            { BrSelection5.Lower, "Lower" },
            { BrSelection5.Lowest, "Lowest" }
        };

        /// <summary>
        /// These private fields are declared above VcardFileTypeTable on purpose. Static
        /// initializers run in textual order, so moving them below the table would leave them null
        /// when the table copies their values.
        /// </summary>
        private static string FILETYPE_PDF = "pdf";
        /// <summary>
        /// The variant tokens are lowercase and hyphenated, and the order of words differs between
        /// them: PdfA gives "pdf-a", and SecurePdf gives "secure-pdf".
        /// </summary>
        private static string FILETYPE_PDF_A = "pdf-a";
        private static string FILETYPE_PDF_SECURE = "secure-pdf";
        private static string FILETYPE_PDF_SIGNED = "signed-pdf";
        private static string FILETYPE_JPEG = "jpeg";
        private static string FILETYPE_TIFF = "tiff";
        private static string FILETYPE_XPS = "xps";

        /// <summary>
        /// The entries store the strings the fields held when the table was built. Reassigning a
        /// FILETYPE_ field later leaves the table unchanged.
        /// </summary>
        public static Dictionary<BrVcardFileType, string> VcardFileTypeTable = new Dictionary<BrVcardFileType, string>
        {
            {BrVcardFileType.UNKNOWN, "" },
            {BrVcardFileType.Pdf, FILETYPE_PDF },
            {BrVcardFileType.PdfA, FILETYPE_PDF_A },
            {BrVcardFileType.SecurePdf, FILETYPE_PDF_SECURE },
            {BrVcardFileType.SignedPdf, FILETYPE_PDF_SIGNED },
            {BrVcardFileType.Jpeg, FILETYPE_JPEG },
            {BrVcardFileType.Tiff, FILETYPE_TIFF },
            {BrVcardFileType.Xps, FILETYPE_XPS }
        };

        /// <summary>
        /// As with the file-type fields, these must stay above VcardColorTypeTable so they are set
        /// before the table reads them.
        /// </summary>
        private static string COLORTYPE_MONO = "mono";
        private static string COLORTYPE_COLOR = "color";
        private static string COLORTYPE_GRAYSCALE = "grayscale";

        /// <summary>
        /// The tokens are lowercase words taken from the fields above; GrayScale gives "grayscale",
        /// and UNKNOWN keeps the empty token.
        /// </summary>
        public static Dictionary<BrVcardColorType, string> VcardColorTypeTable = new Dictionary<BrVcardColorType, string>
        {
            { BrVcardColorType.UNKNOWN, "" },
            { BrVcardColorType.Mono, COLORTYPE_MONO },
            { BrVcardColorType.GrayScale, COLORTYPE_GRAYSCALE },
            { BrVcardColorType.Color, COLORTYPE_COLOR }
        };

    }
}
