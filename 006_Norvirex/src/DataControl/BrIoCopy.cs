/*
 * Holds the settings of a copy job as XML-serializable properties, most of them strings.
 * Enum-valued settings are turned into text by looking the enum up in a BrEnumDictionaries table
 * and passing the result through BrSerioCmdUtility.StringOrNull, and are read back through the
 * matching nameValueOf. On/off flags are kept as bool text and parsed on read, with null read as
 * false. Static isApplicable helpers test a caps list or caps object before a setting is used. A
 * static table built once maps each BrPaperSizeScale to a PaperSizeScale for setPaperSizeScale,
 * and toJsonObject adds a subset of the settings to the base JSON.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Norvirex.DataControl
{
    /// <summary>
    /// Summary description for BrIoCopy.
    /// </summary>
    public class BrIoCopy : BrIoBase
    {
        
 /// <summary>
 /// Before this body runs, property initializers set all six ack URLs to DUMMY_URL; the other
 /// settings stay null, or zero for numCopies, until a setter is called.
 /// </summary>
 public BrIoCopy()
      :base()
    {
    }
            /// <summary>
            /// Runs once, before the type is first used, and fills the table read by
            /// setPaperSizeScale. Dictionary.Add throws on a repeated key, so listing a
            /// BrPaperSizeScale value twice makes the type fail to initialize, and every later use
            /// of BrIoCopy then throws TypeInitializationException.
            /// </summary>
            static BrIoCopy()
            {
                Dictionary<BrPaperSizeScale, PaperSizeScale> tbl = new Dictionary<BrPaperSizeScale, PaperSizeScale>();
                // An entry built from a paper pair gets a FromTo with both ends set and leaves
                // ratio null, so its getRatio returns BrIoBase.INVALID (-1).
                tbl.Add(BrPaperSizeScale.R198_4times6_to_A4, new PaperSizeScale(BrPaperSize.In4x6, BrPaperSize.A4));
                tbl.Add(BrPaperSizeScale.R186_4times6_to_Letter, new PaperSizeScale(BrPaperSize.In4x6, BrPaperSize.Letter));
                tbl.Add(BrPaperSizeScale.R141_A5_to_A4, new PaperSizeScale(BrPaperSize.A5, BrPaperSize.A4));
                // The three ratio-only entries (R100, R83 and R78) store their number as text and
                // leave fromTo null; for R100, ratio becomes "100" and getRatio returns 100.
                tbl.Add(BrPaperSizeScale.R100, new PaperSizeScale(100));
                tbl.Add(BrPaperSizeScale.R97_Letter_to_A4, new PaperSizeScale(BrPaperSize.Letter, BrPaperSize.A4));
                tbl.Add(BrPaperSizeScale.R93_A4_to_Letter, new PaperSizeScale(BrPaperSize.A4, BrPaperSize.Letter));
                tbl.Add(BrPaperSizeScale.R83, new PaperSizeScale(83));
                tbl.Add(BrPaperSizeScale.R69_A4_to_A5, new PaperSizeScale(BrPaperSize.A4, BrPaperSize.A5));
                tbl.Add(BrPaperSizeScale.R47_A4_to_4times6, new PaperSizeScale(BrPaperSize.A4, BrPaperSize.In4x6));
                tbl.Add(BrPaperSizeScale.R46_Letter_to_4times6, new PaperSizeScale(BrPaperSize.Letter, BrPaperSize.In4x6));
                tbl.Add(BrPaperSizeScale.R240_PhotoL_to_A4, new PaperSizeScale(BrPaperSize.PhotoL, BrPaperSize.A4));
                tbl.Add(BrPaperSizeScale.R204_Hagaki_to_A4, new PaperSizeScale(BrPaperSize.Hagaki, BrPaperSize.A4));
                tbl.Add(BrPaperSizeScale.R141_A4_to_A3, new PaperSizeScale(BrPaperSize.A4, BrPaperSize.A3));
                tbl.Add(BrPaperSizeScale.R130_Letter_to_Ledger, new PaperSizeScale(BrPaperSize.Letter, BrPaperSize.Ledger));
                tbl.Add(BrPaperSizeScale.R123_A4_to_B4, new PaperSizeScale(BrPaperSize.A4, BrPaperSize.B4));
                tbl.Add(BrPaperSizeScale.R123_A5_to_B5, new PaperSizeScale(BrPaperSize.A5, BrPaperSize.B5));
                tbl.Add(BrPaperSizeScale.R115_B4_to_A3, new PaperSizeScale(BrPaperSize.B4, BrPaperSize.A3));
                tbl.Add(BrPaperSizeScale.R115_B5_to_A4, new PaperSizeScale(BrPaperSize.B5, BrPaperSize.A4));
                tbl.Add(BrPaperSizeScale.R104_Executive_to_Letter, new PaperSizeScale(BrPaperSize.Executive, BrPaperSize.Letter));
                tbl.Add(BrPaperSizeScale.R86_A3_to_B4, new PaperSizeScale(BrPaperSize.A3, BrPaperSize.B4));
                tbl.Add(BrPaperSizeScale.R86_A4_to_B5, new PaperSizeScale(BrPaperSize.A4, BrPaperSize.B5));
                tbl.Add(BrPaperSizeScale.R85_Letter_to_Executive, new PaperSizeScale(BrPaperSize.Letter, BrPaperSize.Executive));
                tbl.Add(BrPaperSizeScale.R83_Legal_to_A4, new PaperSizeScale(BrPaperSize.Legal, BrPaperSize.A4));
                tbl.Add(BrPaperSizeScale.R81_B4_to_A4, new PaperSizeScale(BrPaperSize.B4, BrPaperSize.A4));
                tbl.Add(BrPaperSizeScale.R81_B5_to_A5, new PaperSizeScale(BrPaperSize.B5, BrPaperSize.A5));
                tbl.Add(BrPaperSizeScale.R78_Legal_to_Letter, new PaperSizeScale(BrPaperSize.Legal, BrPaperSize.Letter));
                tbl.Add(BrPaperSizeScale.R78, new PaperSizeScale(78));
                tbl.Add(BrPaperSizeScale.R69_A3_to_A4, new PaperSizeScale(BrPaperSize.A3, BrPaperSize.A4));
                tbl.Add(BrPaperSizeScale.R69_B4_to_B5, new PaperSizeScale(BrPaperSize.B4, BrPaperSize.B5));
                tbl.Add(BrPaperSizeScale.R64_Ledger_to_Letter, new PaperSizeScale(BrPaperSize.Ledger, BrPaperSize.Letter));
                tbl.Add(BrPaperSizeScale.R46_A4_to_Hagaki, new PaperSizeScale(BrPaperSize.A4, BrPaperSize.Hagaki));
                tbl.Add(BrPaperSizeScale.R40_A4_to_PhotoL, new PaperSizeScale(BrPaperSize.A4, BrPaperSize.PhotoL));
                tbl.Add(BrPaperSizeScale.R113_PhotoL_to_Hagaki, new PaperSizeScale(BrPaperSize.PhotoL, BrPaperSize.Hagaki));
                // The field is assigned only after the whole table is built, so no reader sees a
                // partly filled table.
                paperSizeScaleDictionary = tbl;
            }
            /// <summary>
            /// PaperSizeScale content
            /// </summary>
            public class PaperSizeScale
            {
                /// <summary>
                /// Text form of the scale percentage; as a public field it is written by
                /// XmlSerializer. Each of the two value constructors sets either this or fromTo,
                /// never both.
                /// </summary>
                [XmlElement("Ratio")]
                public string ratio;

                /// <summary>
                /// Set only by the paper-pair constructor or by deserialization; ratio-only entries
                /// leave it null, so callers must check it before reading From or To.
                /// </summary>
                [XmlElement("FromTo")]
                public FromTo fromTo;

                /// <summary>
                /// parameter Ratio sets and gets
                /// </summary>
                /// <param name="ratio">Ratio</param>
                /// <returns>Ratio</returns>
                public void setRatio(int ratio)
                {
                    // Negative input is clamped to 0 before being stored as text: setRatio(-5)
                    // stores "0", setRatio(141) stores "141".
                    int p_ratio = (ratio < 0) ? 0 : ratio;
                    this.ratio = p_ratio.ToString();
                }
                public int getRatio()
                {
                    // An entry made from a paper pair never sets ratio, so this returns -1 for it.
                    if (this.ratio == null)
                    {
                        return BrIoBase.INVALID;
                    }
                    // Convert.ToInt32 throws FormatException on text that is not a number, for
                    // instance after deserializing a bad Ratio element; BrIoCopy.getRatio returns
                    // -1 in that case instead.
                    return Convert.ToInt32(this.ratio);
                }

                /// <summary>
                /// parameter From and To sets and gets
                /// </summary>
                /// <param name="from">From</param>
                /// <param name="to">To</param>
                /// <returns>From and To</returns>
                public FromTo getFromTo()
                {
                    return this.fromTo;
                }
                public void setFromTo(FromTo fromTo)
                {
                    this.fromTo = fromTo;
                }

                /// <summary>
                /// XmlSerializer needs a public parameterless constructor to create the object
                /// during deserialization; both fields then stay null until the XML fills them.
                /// </summary>
                public PaperSizeScale()
                {
                }
                public PaperSizeScale(int ratio)
                {
                    this.setRatio(ratio);
                }
                public PaperSizeScale(BrPaperSize from, BrPaperSize to)
                {
                    // Both ends go through the setters, so each holds the table text for its
                    // BrPaperSize rather than the enum itself.
                    this.fromTo = new FromTo();
                    fromTo.setFrom(from);
                    fromTo.setTo(to);
                }
            }
            /// <summary>
            /// FromTo content
            /// </summary>
            public class FromTo
            {
                /// <summary>
                /// From and To hold paper size text, not enum values; getFrom and getTo return that
                /// text exactly as stored.
                /// </summary>
                [XmlElement("From")]
                public string from;

                [XmlElement("To")]
                public string to;

                /// <summary>
                /// parameter from sets and gets
                /// </summary>
                /// <param name="from">from</param>
                /// <returns>from</returns>
                public void setFrom(BrPaperSize from)
                {
                    // The enum is looked up in BrEnumDictionaries.PaperSizeTable and the result
                    // passed through StringOrNull before being kept.
                    this.from = BrSerioCmdUtility.StringOrNull(BrEnumDictionaries.PaperSizeTable[from]);
                }
                public string getFrom()
                {
                    return this.from;
                }

                /// <summary>
                /// parameter to sets and gets
                /// </summary>
                /// <param name="to">to</param>
                /// <returns>to</returns>
                public void setTo(BrPaperSize to)
                {
                    this.to = BrSerioCmdUtility.StringOrNull(BrEnumDictionaries.PaperSizeTable[to]);
                }
                public string getTo()
                {
                    return this.to;
                }
            }
            /// <summary>
            /// RemoveBackgroundDetail content
            /// </summary>
            public class RemoveBackgroundDetail
            {
                /// <summary>
                /// Both settings hold text. Each setter looks its enum up in its own table, and
                /// each getter turns the text back through the matching nameValueOf, so a round
                /// trip needs the two mappings to agree.
                /// </summary>
                [XmlElement("RemoveBackgroundMono")]
                public string removeBackgroundMono { get; set; }
                [XmlElement("RemoveBackgroundColor")]
                public string removeBackgroundColor { get; set; }

                /// <summary>
                /// parameter removeBackgroundMono sets and gets
                /// </summary>
                /// <param name="removeBackgroundMono">removeBackgroundMono</param>
                /// <returns>removeBackgroundMono</returns>
                public void setRemoveBackgroundMono(BrRemoveBackgroundMono removeBackgroundMono)
                {
                    this.removeBackgroundMono =
                        BrSerioCmdUtility.StringOrNull(BrEnumDictionaries.RemoveBackgroundMonoTable[removeBackgroundMono]);
                }
                public BrRemoveBackgroundMono getRemoveBackgroundMono()
                {
                    // Whatever nameValueOf returns for null or unrecognised text is handed
                    // straight to the caller.
                    return BrSerioRemoveBackgroundMono.nameValueOf(this.removeBackgroundMono);
                }

                /// <summary>
                /// parameter removeBackgroundColor sets and gets
                /// </summary>
                /// <param name="removeBackgroundColor">removeBackgroundColor</param>
                /// <returns>removeBackgroundColor</returns>
                public void setRemoveBackgroundColor(BrRemoveBackgroundColor removeBackgroundColor)
                {
                    this.removeBackgroundColor =
                        BrSerioCmdUtility.StringOrNull(BrEnumDictionaries.RemoveBackgroundColorTable[removeBackgroundColor]);
                }
                public BrRemoveBackgroundColor getRemoveBackgroundColor()
                {
                    return BrSerioRemoveBackgroundColor.nameValueOf(this.removeBackgroundColor);
                }
            }

        /// <summary>
        /// DUMMY_URL is the default for this and the other ack URL properties, so each one is
        /// present in the XML unless a caller replaces it with null.
        /// </summary>
        [XmlElement("CmdRecvAckUrl")]
        public string cmdRecvAckUrl { get; set; } = DUMMY_URL;

        [XmlElement("JobStatusAckUrl")]
        public string jobStatusAckUrl { get; set; } = DUMMY_URL;

        /// <summary>
        /// Stored as text; setScanTray and getScanTray convert to and from BrScanTray.
        /// </summary>
        [XmlElement("ScanTray")]
        public string scanTray { get; set;}

        /// <summary>
        /// pageScanAckUrl sets and gets
        /// </summary>
        /// <param name="pageScanAckUrl">pageScanAckUrl</param>
        /// <returns>pageScanAckUrl</returns>
        [XmlElement("PageScanAckUrl", IsNullable = false)]
        public string pageScanAckUrl { get; set; } = DUMMY_URL;

        /// <summary>
        /// parameter scanTray sets and gets
        /// </summary>
        /// <param name="scanTray">scanTray</param>
        /// <returns>scanTray</returns>
        public void setScanTray(BrScanTray scanTray)
        {
            // Pattern shared by the enum setters below: the enum indexes its BrEnumDictionaries
            // table, the text found there goes through StringOrNull, and the result is stored; the
            // paired getter reads it back with nameValueOf.
            this.scanTray = BrSerioCmdUtility.StringOrNull(BrEnumDictionaries.ScanTrayTable[scanTray]);
        }
        public BrScanTray getScanTray()
        {
            return BrSerioScanTray.nameValueOf(this.scanTray);
        }

        [XmlElement("ColorMode")]
        public string colorMode { get; set;}

        /// <summary>
        /// parameter colorMode sets and gets
        /// </summary>
        /// <param name="colorMode">colorMode</param>
        /// <returns>colorMode</returns>
        public void setColorMode(BrColorMode colorMode)
        {
            this.colorMode = BrSerioCmdUtility.StringOrNull(BrEnumDictionaries.ColorModeTable[colorMode]);
        }
        public BrColorMode getColorMode()
        {
            // Hands back nameValueOf's result for whatever text is stored, including null for a
            // mode that was never set.
            return BrSerioColorMode.nameValueOf(this.colorMode);
        }
        
        [XmlElement("CopyQuality")]
        public string copyQuality { get; set;}
 
        /// <summary>
        /// parameter copyQuality sets and gets
        /// </summary>
        /// <param name="copyQuality">copyQuality</param>
        /// <returns>copyQuality</returns>
        public void setCopyQuality(BrCopyQuality copyQuality)
        {
            this.copyQuality = BrSerioCmdUtility.StringOrNull(BrEnumDictionaries.CopyQualityTable[copyQuality]);
        }
        public BrCopyQuality getCopyQuality()
        {
            return BrSerioCopyQuality.nameValueOf(this.copyQuality);
        }
        
        [XmlElement("Density")]
        public string density { get; set; }
        
        /// <summary>
        /// parameter density sets and gets
        /// </summary>
        /// <param name="density">density</param>
        /// <returns>density</returns>
        public void setDensity(BrSelection5 density)
        {
            // Density and contrast share BrSelection5 and Selection5Table, so both are written and
            // read with the same mapping.
            this.density = BrSerioCmdUtility.StringOrNull(BrEnumDictionaries.Selection5Table[density]);
        }
        public BrSelection5 getDensity()
        {
            return BrSerioSelection5.nameValueOf(this.density);
        }
        
        [XmlElement("Contrast")]
        public string contrast { get; set; }
        
        /// <summary>
        /// parameter contrast sets and gets
        /// </summary>
        /// <param name="contrast">contrast</param>
        /// <returns>contrast</returns>
        public void setContrast(BrSelection5 contrast)
        {
            this.contrast = BrSerioCmdUtility.StringOrNull(BrEnumDictionaries.Selection5Table[contrast]);
        }
        public BrSelection5 getContrast()
        {
            return BrSerioSelection5.nameValueOf(this.contrast);
        }
        
        [XmlElement("FeedTray")]
        public string feedTray { get; set; }
        
        /// <summary>
        /// parameter feedTray sets and gets
        /// </summary>
        /// <param name="feedTray">feedTray</param>
        /// <returns>feedTray</returns>
        public void setFeedTray(BrFeedTray feedTray)
        {
            this.feedTray = BrSerioCmdUtility.StringOrNull(BrEnumDictionaries.FeedTrayTable[feedTray]);
        }
        public BrFeedTray getFeedTray()
        {
            return BrSerioFeedTray.nameValueOf(this.feedTray);
        }

        /// <summary>
        /// Scale percentage for the copy itself, kept as text; it is separate from the ratio inside
        /// paperSizeScale.
        /// </summary>
        [XmlElement("Ratio")]
        public string ratio { get; set; }
 
        /// <summary>
        /// parameter Ratio sets and gets
        /// </summary>
        /// <param name="ratio">Ratio</param>
        /// <returns>Ratio</returns>
        public void setRatio(int ratio)
        {
            // Negative values become 0, so setRatio(-20) stores "0"; larger values are stored as
            // given, such as "200".
            int p_ratio = (ratio < 0) ? 0 : ratio;
            this.ratio = p_ratio.ToString();
        }
        public int getRatio()
        {
            // An unset ratio reads as BrIoBase.INVALID (-1).
            if (this.ratio == null) {
                return BrIoBase.INVALID;
            }
            int n_ratio;
            // TryParse keeps a malformed value from throwing: "abc" returns -1, while "150"
            // returns 150.
            if(!int.TryParse(this.ratio, out n_ratio)) {
                return BrIoBase.INVALID;
            }
            return n_ratio;
        }
            
        /// <summary>
        /// parameter Ratio applicable
        /// </summary>
        /// <param name="printCaps">printCaps</param>
        /// <returns>true if you can specify the Ratio</returns>
        public static bool isApplicableRatio(IBrSerioPrintCaps printCaps)
        {
            // Without a caps object, Ratio counts as not applicable.
            if (printCaps == null) {
                return false;
            }
            // Ratio is applicable only when the caps object returns a non-null page scaling scale
            // for a null argument.
            if (printCaps.getPageScalingScale(null) == null) {
                return false;
            }
            return true;
        }

        [XmlElement("Layout")]
        public string layout { get; set; }
 
        /// <summary>
        /// parameter Layout sets and gets
        /// </summary>
        /// <param name="layout">Layout</param>
        /// <returns>Layout</returns>
        public void setLayout(BrLayout layout)
        {
            // Layout and its orientation are separate elements with separate tables; setting one
            // leaves the other unchanged.
            this.layout = BrSerioCmdUtility.StringOrNull(BrEnumDictionaries.LayoutTable[layout]);
        }
        public BrLayout getLayout()
        {
            return BrSerioLayout.nameValueOf(this.layout);
        }
            
        [XmlElement("LayoutOrientation")]
        public string layoutOrientation { get; set; }
 
        /// <summary>
        /// parameter layoutOrientation sets and gets
        /// </summary>
        /// <param name="layoutOrientation">Layout</param>
        /// <returns>Layout</returns>
        public void setLayoutOrientation(BrLayoutOrientation layoutOrientation)
        {
            this.layoutOrientation = BrSerioCmdUtility.StringOrNull(BrEnumDictionaries.LayoutOrientationTable[layoutOrientation]);
        }
        public BrLayoutOrientation getLayoutOrientation()
        {
            return BrSerioLayoutOrientation.nameValueOf(this.layoutOrientation);
        }
            
        [XmlElement("DuplexScanEnable")]
        public string duplexScanEnable { get; set; }
        
        /// <summary>
        /// parameter DuplexScanEnable sets and gets
        /// </summary>
        /// <param name="DuplexScanEnable">DuplexScanEnable</param>
        /// <returns>DuplexScanEnable</returns>
        public void setDuplexScanEnable(bool duplexScanEnable)
        {
            // bool.ToString gives "True" or "False"; the getters lower-case the text before
            // parsing it.
            this.duplexScanEnable = duplexScanEnable.ToString();
        }
        public void setScanDocumentDuplex(BrDocumentDuplex documentDuplex)
        {
            // Only TwoSidedLongEdge stores "True"; OneSided and TwoSidedShortEdge both store
            // "False", and any other value, such as UNKNOWN, clears the setting to null.
            switch(documentDuplex) {
            case BrDocumentDuplex.OneSided:
                this.duplexScanEnable = false.ToString();
                break;
            case BrDocumentDuplex.TwoSidedLongEdge:
                this.duplexScanEnable = true.ToString();
                break;
            case BrDocumentDuplex.TwoSidedShortEdge:
                this.duplexScanEnable = false.ToString();
                break;
            default:
                this.duplexScanEnable = null;
                break;
            }
        }
        public bool isDuplexScanEnable()
        {
            // An unset flag reads as false.
            if (this.duplexScanEnable == null) {
                return false;
            }
            // bool.Parse throws FormatException on any text other than true or false, so a bad
            // DuplexScanEnable element surfaces here and in toJsonObject.
            return bool.Parse(this.duplexScanEnable.ToLower());
        }
        public BrDocumentDuplex getScanDocumentDuplex()
        {
            // Unset maps to UNKNOWN rather than OneSided, unlike isDuplexScanEnable, which reads
            // unset as false.
            if (this.duplexScanEnable == null) {
                return BrDocumentDuplex.UNKNOWN;
            }
            // A true flag is reported as TwoSidedLongEdge, the only value that sets it.
            return bool.Parse(this.duplexScanEnable.ToLower()) ?
                BrDocumentDuplex.TwoSidedLongEdge : BrDocumentDuplex.OneSided;
        }
            
        /// <summary>
        /// parameter DuplexScanEnable applicable
        /// </summary>
        /// <param name="capslist">printCaps specific DuplexScanCaps</param>
        /// <returns>true if you can specify the DuplexScanEnable</returns>
        public static bool isApplicableDuplexScanEnable(List<BrDocumentDuplex> capslist)
        {
            // True when the caps list offers either two-sided value; a list holding only OneSided,
            // or a null list, gives false.
            if (capslist == null) {
                return false;
            }
            if (capslist.Contains(BrDocumentDuplex.TwoSidedLongEdge)) {
                return true;
            }
            if (capslist.Contains(BrDocumentDuplex.TwoSidedShortEdge)) {
                return true;
            }
            return false;
        }

        [XmlElement("DuplexPrintEnable")]
        public string duplexPrintEnable { get; set; }
        
        /// <summary>
        /// parameter DuplexPrintEnable sets and gets
        /// </summary>
        /// <param name="DuplexPrintEnable">DuplexPrintEnable</param>
        /// <returns>DuplexPrintEnable</returns>
        public void setDuplexPrintEnable(bool duplexPrintEnable)
        {
            this.duplexPrintEnable = duplexPrintEnable.ToString();
        }
        public void setPrintDocumentDuplex(BrDocumentDuplex documentDuplex)
        {
            // Print duplex writes two elements together: OneSided clears shortEdgeBinding, the
            // two-sided values set it to match the binding edge, and any other value clears both.
            switch(documentDuplex) {
            case BrDocumentDuplex.OneSided:
                this.duplexPrintEnable = bool.FalseString;
                this.shortEdgeBinding = null;
                break;
            case BrDocumentDuplex.TwoSidedLongEdge:
                this.duplexPrintEnable = bool.TrueString;
                this.shortEdgeBinding = bool.FalseString;
                break;
            case BrDocumentDuplex.TwoSidedShortEdge:
                this.duplexPrintEnable = bool.TrueString;
                this.shortEdgeBinding = bool.TrueString;
                break;
            default:
                this.duplexPrintEnable = null;
                this.shortEdgeBinding = null;
                break;
            }
        }
        public bool isDuplexPrintEnable()
        {
            if (this.duplexPrintEnable == null) {
                return false;
            }
            // Same parsing rules as isDuplexScanEnable: null reads as false and unreadable text
            // throws FormatException.
            return bool.Parse(this.duplexPrintEnable.ToLower());
        }
        /// <summary>
        /// Decoding reverses setPrintDocumentDuplex: "False" gives OneSided whatever
        /// shortEdgeBinding holds, "True" with "True" gives TwoSidedShortEdge, "True" with "False"
        /// gives TwoSidedLongEdge, and "True" with no binding gives UNKNOWN.
        /// </summary>
        public BrDocumentDuplex getPrintDocumentDuplex()
        {
            if (this.duplexPrintEnable == null) {
                return BrDocumentDuplex.UNKNOWN;
            }
            if (!bool.Parse(this.duplexPrintEnable.ToLower())) {
                return BrDocumentDuplex.OneSided;
            }
            // Reached when setDuplexPrintEnable(true) was called without a binding being set, or
            // the XML had no ShortEdgeBinding element.
            if (this.shortEdgeBinding == null) {
                return BrDocumentDuplex.UNKNOWN;
            }
            return bool.Parse(this.shortEdgeBinding.ToLower()) ?
                BrDocumentDuplex.TwoSidedShortEdge : BrDocumentDuplex.TwoSidedLongEdge;
        }
            
        /// <summary>
        /// parameter DuplexPrintEnable applicable
        /// </summary>
        /// <param name="capslist">printCaps specific DuplexPrintCaps</param>
        /// <returns>true if you can specify the DuplexPrintEnable</returns>
        public static bool isApplicableDuplexPrintEnable(List<BrDocumentDuplex> capslist)
        {
            // Same test as for scan duplex, run on the print caps list.
            if (capslist == null) {
                return false;
            }
            if (capslist.Contains(BrDocumentDuplex.TwoSidedLongEdge)) {
                return true;
            }
            if (capslist.Contains(BrDocumentDuplex.TwoSidedShortEdge)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Also written by setPrintDocumentDuplex, so whichever of the two setters runs last
        /// decides the stored value.
        /// </summary>
        [XmlElement("ShortEdgeBinding")]
        public string shortEdgeBinding { get; set; }
        
        /// <summary>
        /// parameter ShortEdgeBinding sets and gets
        /// </summary>
        /// <param name="ShortEdgeBinding">ShortEdgeBinding</param>
        /// <returns>ShortEdgeBinding</returns>
        public void setShortEdgeBinding(bool shortEdgeBinding)
        {
            this.shortEdgeBinding = shortEdgeBinding.ToString();
        }
        public bool isShortEdgeBinding()
        {
            if (this.shortEdgeBinding == null) {
                return false;
            }
            return bool.Parse(this.shortEdgeBinding.ToLower());
        }
            
        /// <summary>
        /// parameter ShortEdgeBinding applicable
        /// </summary>
        /// <param name="capslist">printCaps specific DuplexPrintCaps</param>
        /// <returns>true if you can specify the ShortEdgeBinding</returns>
        public static bool isApplicableShortEdgeBinding(List<BrDocumentDuplex> capslist)
        {
            // Only TwoSidedShortEdge makes the binding choice applicable; TwoSidedLongEdge alone
            // does not.
            if (capslist == null) {
                return false;
            }
            if (capslist.Contains(BrDocumentDuplex.TwoSidedShortEdge)) {
                return true;
            }
            return false;
        }

        [XmlElement("Sorting")]
        public string sorting { get; set; }

        /// <summary>
        /// parameter Sorting sets and gets
        /// </summary>
        /// <param name="Sorting">Sorting</param>
        /// <returns>Sorting</returns>
        public void setSorting(bool sorting)
        {
            // Stored as "True" or "False" and read back with the same null-as-false parsing as the
            // duplex flags.
            this.sorting = sorting.ToString();
        }
        public bool isSorting()
        {
            if (this.sorting == null) {
                return false;
            }
            return bool.Parse(this.sorting.ToLower());
        }

        /// <summary>
        /// parameter Sorting applicable
        /// </summary>
        /// <param name="capslist">printCaps specific CollateCaps</param>
        /// <returns>true if you can specify the Sorting</returns>
        public static bool isApplicableSorting(List<BrDocumentCollate> capslist)
        {
            // Sorting is applicable only when the collate caps include Collated; a null list gives
            // false.
            if (capslist == null) {
                return false;
            }
            if (capslist.Contains(BrDocumentCollate.Collated)) {
                return true;
            }
            return false;
        }

        [XmlElement("NumCopies")]
        public int numCopies {get; set;}

        /// <summary>
        /// parameter numCopies sets and gets
        /// </summary>
        /// <param name="numCopies">numCopies</param>
        /// <returns>numCopies</returns>
        public void setNumCopies(int numCopies)
        {
            // No range check: zero or negative counts are stored and serialized as given; a new
            // object holds 0.
            this.numCopies = numCopies;
        }
        public int getNumCopies()
        {
            return this.numCopies;
        }
            
        /// <summary>
        /// Filled by setPaperSizeScale with a table entry, or by XmlSerializer from the
        /// PaperSizeScale element; when null it is left out of the XML.
        /// </summary>
        [XmlElement("PaperSizeScale")]
        public PaperSizeScale paperSizeScale { get; set; }

        [XmlElement("FitToPage")]
        public string fitToPage { get; set;}

        /// <summary>
        /// parameter fitToPage sets and gets
        /// </summary>
        /// <param name="fitToPage">fitToPage</param>
        /// <returns>fitToPage</returns>
        public void setFitToPage(bool fitToPage)
        {
            // Unlike the other flags, this text is lower-cased, so it is stored as "true" or
            // "false".
            this.fitToPage = fitToPage.ToString().ToLower();
        }
            
        /// <summary>
        /// Private, so XmlSerializer neither writes nor reads it: after deserialization
        /// getPaperSizeScale returns the enum's default value even when paperSizeScale holds data.
        /// </summary>
        private BrPaperSizeScale brPaperSizeScale;
        /// <summary>
        /// Built once by the static constructor and shared by every instance.
        /// </summary>
        private static Dictionary<BrPaperSizeScale, PaperSizeScale> paperSizeScaleDictionary;

        /// <summary>
        /// PaperSizeScale sets and gets
        /// </summary>
        /// <param name="paperSizeScale">paperSizeScale</param>
        /// <returns>paperSizeScale</returns>
        public BrPaperSizeScale getPaperSizeScale()
        {
            return this.brPaperSizeScale;
        }
        public void setPaperSizeScale(BrPaperSizeScale paperSizeScale)
        {
            // The enum is stored before the lookup, so a value missing from the table leaves
            // brPaperSizeScale changed but paperSizeScale unchanged when the indexer throws
            // KeyNotFoundException.
            this.brPaperSizeScale = paperSizeScale;
            // The assigned object is the table's own instance, shared with every other BrIoCopy
            // that picked the same value, so changing its ratio or fromTo changes that table
            // entry.
            this.paperSizeScale = paperSizeScaleDictionary[paperSizeScale];
        }
                                            
        [XmlElement("PaperSize")]
        public string paperSize { get; set;}
 
        /// <summary>
        /// parameter paperSize sets and gets
        /// </summary>
        /// <param name="paperSize">paperSize</param>
        /// <returns>paperSize</returns>
        public void setPaperSize(BrPaperSize paperSize)
        {
            // Paper size follows the enum-to-text pattern with PaperSizeTable, the same table
            // FromTo uses for its two ends.
            this.paperSize = BrSerioCmdUtility.StringOrNull(BrEnumDictionaries.PaperSizeTable[paperSize]);
        }
        public BrPaperSize getPaperSize()
        {
            return BrSerioPaperSize.nameValueOf(this.paperSize);
        }
        
        [XmlElement("PaperType")]
        public string paperType { get; set;}
        
        /// <summary>
        /// parameter paperType sets and gets
        /// </summary>
        /// <param name="paperType">paperType</param>
        /// <returns>paperType</returns>
        public void setPaperType(BrPaperType paperType)
        {
            // Paper type has its own table and is set independently of paperSize.
            this.paperType = BrSerioCmdUtility.StringOrNull(BrEnumDictionaries.PaperTypeTable[paperType]);
        }
        public BrPaperType getPaperType()
        {
            return BrSerioPaperType.nameValueOf(this.paperType);
        }
                                    
        /// <summary>
        /// Null by default and left out of the XML when null; callers build a
        /// RemoveBackgroundDetail and hand it in whole.
        /// </summary>
        [XmlElement("RemoveBackgroundDetail")]
        public RemoveBackgroundDetail removeBackgroundDetail { get; set; }

        /// <summary>
        /// parameter removeBackgroundDetail sets and gets
        /// </summary>
        /// <param name="removeBackgroundDetail">removeBackgroundDetail</param>
        /// <returns>removeBackgroundDetail</returns>
        public void setRemoveBackgroundDetail(RemoveBackgroundDetail removeBackgroundDetail)
        {
            this.removeBackgroundDetail = removeBackgroundDetail;
        }
        public RemoveBackgroundDetail getRemoveBackgroundDetail()
        {
            return this.removeBackgroundDetail;
        }

        /// <summary>
        /// parameter numCopies applicable
        /// </summary>
        /// <param name="printCaps">printCaps</param>
        /// <returns>true if you can specify the numCopies</returns>
        public static bool isApplicableNumCopies(IBrSerioPrintCaps printCaps)
        {
            // Without a caps object, NumCopies counts as not applicable.
            if (printCaps == null) {
                return false;
            }
            // The copy count is applicable only when getDocumentCopiesAllPage(null) returns a
            // non-null value.
            if (printCaps.getDocumentCopiesAllPage(null) == null) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// serialization
        /// </summary>
        /// <returns>BrJsonObject</returns>
        public override BrJsonObject toJsonObject()
        {
            // Starts from the base object holding __any, then adds enum settings by the ToString
            // names of the getters' results, Ratio as a number (-1 when unset or malformed) and
            // flags as bools (false when unset).
            BrJsonObject json = base.toJsonObject();
            // Keys for enum settings are the enum type names, such as "BrScanTray", while Density
            // and Contrast use literal keys, since both share BrSelection5 and its type name would
            // give them the same key.
            json.put(typeof(BrScanTray).Name, this.getScanTray().ToString());
            json.put(typeof(BrColorMode).Name, this.getColorMode().ToString());
            json.put(typeof(BrCopyQuality).Name, this.getCopyQuality().ToString());
            json.put("Density", this.getDensity().ToString());
            json.put("Contrast", this.getContrast().ToString());
            json.put(typeof(BrFeedTray).Name, this.getFeedTray().ToString());
            json.put("Ratio", this.getRatio());
            json.put(typeof(BrLayout).Name, this.getLayout().ToString());
            json.put(typeof(BrLayoutOrientation).Name, this.getLayoutOrientation().ToString());
            // A stored flag that bool.Parse cannot read makes this call throw FormatException.
            json.put("DuplexScanEnable", this.isDuplexScanEnable());
            json.put("DuplexPrintEnable", this.isDuplexPrintEnable());
            json.put("ShortEdgeBinding", this.isShortEdgeBinding());
            json.put("Sorting", this.isSorting());
            // NumCopies goes in as the stored int, 0 if never set.
            json.put("NumCopies", this.getNumCopies());
            return json;
        }

        /// <summary>
        /// set JOB created and completed event notice URL to request command (optional)
        /// </summary>
        /// <param name="jobFinAckUrl">URL for notification</param>
        /// <returns>jobFinAckUrl</returns>
        [XmlElement("JobFinAckUrl")]
        public string jobFinAckUrl { get; set; } = DUMMY_URL;

        /// <summary>
        /// uri of print page notification event callback originator identifier
        /// </summary>
        /// <param name="pagePrintAckUrl">uri of print page notification event callback originator identifier</param>
        /// <returns>pagePrintAckUrl</returns>
        [XmlElement("PagePrintAckUrl", IsNullable = false)]
        public string pagePrintAckUrl { get; set; } = DUMMY_URL;

        /// <summary>
        /// uri of sub command notification event callback originator identifier
        /// </summary>
        /// <param name="SubCommandAckUrl">uri of sub command notification event callback originator identifier</param>
        /// <returns>SubCommandAckUrl</returns>
        [XmlElement("SubCommandAckUrl")]
        public string SubCommandAckUrl { get; set; } = DUMMY_URL;
    }
}
