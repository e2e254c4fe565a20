using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Norvirex.Common.Device;
using static Norvirex.Common.DeviceControl.BrOID.OID_PrintIPrintInfo;
using static Norvirex.Common.DeviceControl.BrOID.OID_PrintIPrintInfo.BRJPCInfo;


namespace Norvirex.Common
{
	/// <summary>
	/// Defines the spec of printer.<br />
	/// This is used to XUX specify printer behavior in UI side.
	/// </summary>
	[DataContract]
	public class BrPrinterSpec {
		/// <summary>
		/// This is used to define control behavior or IP address setting method.
		/// </summary>
		[DataMember]
		public BrPrinterModelType PrinterType {
			get { return printerType; }
			// The face direction's default follows the type, which the factories' initializers set
			// after the constructor has run.
			set {
				printerType = value;
				SupportPrintOutputFaceDirection = GetDefaultPrintOutputFaceDirection(value);
			}
		}

		private BrPrinterModelType printerType;
		
		/// <summary>
		/// The implemented default PDL FOR PRINTER.
		/// </summary>
		[DataMember]
		public BrPrinterPDL DefaultPDLType { get; set; }

		/// <summary>
		/// The PDL list which is available on device.
		/// </summary>
		[DataMember]
		public HashSet<BrPrinterPDL> SupportPDLTypes { get; set; } 

		/// <summary>
		/// The Media Size list which is available on device.
		/// </summary>
		[DataMember]
		public List<BrMediaSize> SupportMedia { get; set; }

		/// <summary>
		/// The Media Size list which is available on device in landscape orientation.
		/// </summary>
		[DataMember]
		public List<BrMediaSize> SupportLandscapeMedia { get; set; }

		/// <summary>
		/// Defines Duplex print is supported or not.
		/// </summary>
		[DataMember]
		public bool SupportPrintDuplex { get; set; }

		/// <summary>
		/// Color Processing list.<br />
		/// If this printer support only colro print, set <see cref="FullColor"/>.<br />
		/// If this printer support monochrome print only, set <see cref="BlackAndWhite" />.
		/// </summary>
		[DataMember]
		public List<BrColorProcessing> SupportPrintColor { get; set; }

		/// <summary>
		/// This property is used to indicate printer connection information.
		/// Convert object requires by print process.
		/// </summary>
		[DataMember]
		public BRJPCInfo BRJPCSpec { get; set; }

		/// <summary>
		/// This property indicates the printer support auto rotation for PDF page.<br />
		/// Normal driver doesn't support image rotation even if printer support automatic page flip.
		/// </summary>
		[DataMember]
		public bool SupportBrGenericAutoRotate { get; set; }

		/// <summary>
		/// Defines whether the printer supports "copy from image" print job.
		/// </summary>
		[DataMember]
		public bool SupportCopyPrint { get; set; }

		/// <summary>
		/// Describes the list of available output trays.
		/// </summary>
		[DataMember]
		public List<BrPaperEjectionTray> OutputTrays { get; set; }

		/// <summary>
		/// Describes the list of available input trays.
		/// </summary>
		[DataMember]
		public List<BrPaperFeedingTray> InputTrays { get; set; }

		/// <summary>
		/// Defines whether the printer supports label jobs or not.<br />
		/// (via XUX API defined requirement)
		/// </summary>
		[DataMember]
		public bool SupportLabelPrint { get; set; }

		/// <summary>
		/// Describes the list of available label format.
		/// </summary>
		[DataMember]
		public List<BrLabelFormat> LabelPrintFormats { get; set; }

		/// <summary>
		/// Defines whether the printer provides page rotate command for print job or not.
		/// </summary>
		[DataMember]
		public bool PrinterPageRotateCommandSuppress { get; set; }

		/// <summary>
		/// Defines printer constraint analysis.
		/// </summary>
		[DataMember]
		public Device.BrPrintConstraint Constraint { get; set; }

		/// <summary>
		/// Defines the output face direction type.
		/// </summary>
		[DataMember]
		public BrPrintOutputFaceDirection SupportPrintOutputFaceDirection { get; set; }

		/// <summary>
		/// Shared body for the BHmini9 and BHML9 families. The printer size chooses the base media
		/// list, and ISO_A6 is always appended.
		/// </summary>
		private static BrPrinterSpec BH9SeriesPrinterSpec(BrMediaSize printerSize)
		{
			var printerSpec = new BrPrinterSpec {
				PrinterType = BrPrinterModelType.PRINT_INKJET,
				DefaultPDLType = BrPrinterPDL.Jpeg_BH9,
				SupportPDLTypes = new HashSet<BrPrinterPDL> { BrPrinterPDL.Jpeg_BH9 },
				SupportMedia = CreatetMediaSizeListFromPrinterSize(BrPrinterModelType.PRINT_INKJET, printerSize, new List<BrMediaSize> { BrMediaSize.ISO_A6 }),
				SupportPrintColor = new List<BrColorProcessing> { BrColorProcessing.FullColor },
				SupportPrintDuplex = false,
				BRJPCSpec = null,
				SupportBrGenericAutoRotate = false,
				SupportCopyPrint = false,
				SupportLabelPrint = false,
				LabelPrintFormats = new List<BrLabelFormat> { },
			};

			return printerSpec;
		}

		internal static BrPrinterSpec BHmini9SeriesPrinterSpec(BrMediaSize printerSize) {
			return BH9SeriesPrinterSpec(printerSize);
		}

		internal static BrPrinterSpec BHML9SeriesPrinterSpec(BrMediaSize printerSize) {
			return BH9SeriesPrinterSpec(printerSize);
		}

		/// <summary>
		/// SupportBrGenericAutoRotate is not set here, so it keeps its default of false.
		/// </summary>
		internal static BrPrinterSpec BHML11SeriesPrinterSpec(BrMediaSize printerSize) {
			var printerSpec = new BrPrinterSpec {
				PrinterType = BrPrinterModelType.PRINT_INKJET,
				DefaultPDLType = BrPrinterPDL.Jpeg_BH11,
				SupportPDLTypes = new HashSet<BrPrinterPDL> { BrPrinterPDL.Jpeg_BH11 },
				SupportMedia = CreatetMediaSizeListFromPrinterSize(BrPrinterModelType.PRINT_INKJET, printerSize, new List<BrMediaSize> { BrMediaSize.ISO_A6 }),
				SupportPrintColor = new List<BrColorProcessing> { BrColorProcessing.FullColor, BrColorProcessing.BlackAndWhite },
				SupportPrintDuplex = false,
				BRJPCSpec = null,
				SupportCopyPrint = false,
				SupportLabelPrint = false,
				LabelPrintFormats = new List<BrLabelFormat> { },
			};

			return printerSpec;
		}

		/// <summary>
		/// Fixed to the A4 media family, with ISO_A6 appended.
		/// </summary>
		internal static BrPrinterSpec BHmini11SeriesPrinterSpec() {
			var printerSpec = new BrPrinterSpec {
				PrinterType = BrPrinterModelType.PRINT_INKJET,
				DefaultPDLType = BrPrinterPDL.Jpeg_BHmini11,
				SupportPDLTypes = new HashSet<BrPrinterPDL> { BrPrinterPDL.Jpeg_BHmini11 },
				SupportMedia = CreatetMediaSizeListFromPrinterSize(BrPrinterModelType.PRINT_INKJET, BrMediaSize.ISO_A4, new List<BrMediaSize> { BrMediaSize.ISO_A6 }),
				SupportPrintColor = new List<BrColorProcessing> { BrColorProcessing.FullColor, BrColorProcessing.BlackAndWhite },
				SupportPrintDuplex = false,
				BRJPCSpec = null,
				SupportBrGenericAutoRotate = false,
				SupportCopyPrint = false,
				SupportLabelPrint = false,
				LabelPrintFormats = new List<BrLabelFormat>(),
			};

			return printerSpec;
		}

		/// <summary>
		/// Fixed to the A3 media family. This family also sets landscape sizes and duplex.
		/// </summary>
		internal static BrPrinterSpec BHS13SeriesPrinterSpec() {
			var printerSpec = new BrPrinterSpec {
				PrinterType = BrPrinterModelType.PRINT_INKJET,
				DefaultPDLType = BrPrinterPDL.Jpeg_BHS13,
				SupportPDLTypes = new HashSet<BrPrinterPDL> { BrPrinterPDL.Jpeg_BHS13 },
				SupportMedia = CreatetMediaSizeListFromPrinterSize(BrPrinterModelType.PRINT_INKJET, BrMediaSize.ISO_A3, new List<BrMediaSize> { BrMediaSize.ISO_A6 }),
				SupportLandscapeMedia = new List<BrMediaSize> { BrMediaSize.ISO_A4, BrMediaSize.NA_Letter, BrMediaSize.JIS_B5, BrMediaSize.ISO_B5 },
				SupportPrintColor = new List<BrColorProcessing> { BrColorProcessing.FullColor, BrColorProcessing.BlackAndWhite },
				SupportPrintDuplex = true,
				BRJPCSpec = null,
				SupportBrGenericAutoRotate = false,
				SupportCopyPrint = false,
				SupportLabelPrint = false,
				LabelPrintFormats = new List<BrLabelFormat>(),
			};

			return printerSpec;
		}

		internal static BrPrinterSpec BHmini15SeriesPrinterSpec(bool duplexPrintSupport, bool labelPrintSupport) {
			var printerSpec = new BrPrinterSpec {
				PrinterType        = BrPrinterModelType.PRINT_INKJET,
				DefaultPDLType     = BrPrinterPDL.BrCommonPDL_AutoPageFlip,
				SupportPDLTypes    = new HashSet<BrPrinterPDL> { BrPrinterPDL.BrCommonPDL_AutoPageFlip },
				SupportMedia       = labelPrintSupport ? CreatetMediaSizeListFromPrinterSize(BrPrinterModelType.PRINT_INKJET, BrMediaSize.ISO_A4, new List<BrMediaSize>(){ BrMediaSize.ISO_A6, BrMediaSize.Label}) : CreatetMediaSizeListFromPrinterSize(BrPrinterModelType.PRINT_INKJET, BrMediaSize.ISO_A4, new List<BrMediaSize> { BrMediaSize.ISO_A6 }),
				SupportPrintColor  = new List<BrColorProcessing> { BrColorProcessing.FullColor, BrColorProcessing.BlackAndWhite },
				SupportPrintDuplex = duplexPrintSupport,
				BRJPCSpec          = null,
				SupportBrGenericAutoRotate = false,
				SupportCopyPrint           = true,
				SupportLabelPrint          = labelPrintSupport,
				LabelPrintFormats          = labelPrintSupport ? new List<BrLabelFormat>( ) {BrLabelFormat.BRJPC, BrLabelFormat.HBP } : new List<BrLabelFormat> { },
			};
		
			return printerSpec;
		}

		internal static BrPrinterSpec BHS15SeriesPrinterSpec(bool duplexPrintSupport, bool A3PrintSupport) {
			var printerSpec = new BrPrinterSpec {
				PrinterType = BrPrinterModelType.PRINT_INKJET,
				DefaultPDLType = BrPrinterPDL.BrCommonPDL_AutoPageFlip,
				SupportPDLTypes = new HashSet<BrPrinterPDL> { BrPrinterPDL.BrCommonPDL_AutoPageFlip },
				SupportMedia = A3PrintSupport? CreatetMediaSizeListFromPrinterSize(BrPrinterModelType.PRINT_INKJET, BrMediaSize.ISO_A3, new List<BrMediaSize> { BrMediaSize.ISO_A6 }):
					CreatetMediaSizeListFromPrinterSize(BrPrinterModelType.PRINT_INKJET, BrMediaSize.ISO_A4, new List<BrMediaSize> { BrMediaSize.ISO_A6 }),
				SupportLandscapeMedia = new List<BrMediaSize> { BrMediaSize.ISO_A4, BrMediaSize.NA_Letter, BrMediaSize.JIS_B5, BrMediaSize.ISO_B5, BrMediaSize.NA_Executive },
				SupportPrintColor = new List<BrColorProcessing> { BrColorProcessing.FullColor, BrColorProcessing.BlackAndWhite },
				SupportPrintDuplex = duplexPrintSupport,
				BRJPCSpec = null,
				SupportBrGenericAutoRotate = false,
				SupportCopyPrint = true,
				SupportLabelPrint = false,
				LabelPrintFormats = new List<BrLabelFormat>(),
			};

			return printerSpec;
		}

		/// <summary>
		/// Small helper that bundles media, quality and resolution into one QualityInfo.
		/// </summary>
		private static QualityInfo CreateQualityInfo(MediaType media, QualityType quality, ResolutionType resolution) {
			return new QualityInfo() { Media = media, Quality = quality, Resolution = resolution };
		}

		internal static BrPrinterSpec SuperLow4C() {
			var printerSpec = new BrPrinterSpec {
				PrinterType = BrPrinterModelType.PRINT_LASER,
				DefaultPDLType = BrPrinterPDL.PostScript,
				SupportPDLTypes = new HashSet<BrPrinterPDL> { BrPrinterPDL.PostScript },
				SupportMedia = CreatetMediaSizeListFromPrinterSize(BrPrinterModelType.PRINT_LASER, BrMediaSize.ISO_A4, new List<BrMediaSize> { }),
				SupportPrintColor = new List<BrColorProcessing> { BrColorProcessing.FullColor, BrColorProcessing.BlackAndWhite },
				SupportPrintDuplex = true,
				BRJPCSpec = null,
				SupportBrGenericAutoRotate = false,
				SupportCopyPrint = false,
				SupportLabelPrint = false,
				LabelPrintFormats = new List<BrLabelFormat> { },
			};

			return printerSpec;
		}

		internal static BrPrinterSpec VirtualPrinter(BrPrinterModelType modelType, BrMediaSize printerSize)
		{
			var printerSpec = new BrPrinterSpec {
				PrinterType = modelType,
				DefaultPDLType = BrPrinterPDL.BrCommonPDL_AutoPageFlip,
				SupportPDLTypes = new HashSet<BrPrinterPDL> { BrPrinterPDL.BrCommonPDL_AutoPageFlip },
				SupportMedia = CreatetMediaSizeListFromPrinterSize(modelType, printerSize, null),
				SupportPrintColor = new List<BrColorProcessing> { BrColorProcessing.FullColor, BrColorProcessing.BlackAndWhite },
				SupportPrintDuplex = true,
				SupportBrGenericAutoRotate = false,
				BRJPCSpec = null,
				SupportCopyPrint = false,
				SupportLabelPrint = false,
				LabelPrintFormats = new List<BrLabelFormat> { },
			};
			return printerSpec;
		}

		/// <summary>
		/// Create media size list from printer spec.
		/// </summary>
		/// <param name="type">Printer model type</param>
		/// <param name="printerSize">Printer media size spec</param>
		/// <param name="extraMedia">Media size that is expected to be supported in addition</param>
		/// <returns>Media size list</returns>
		public static List<BrMediaSize> CreatetMediaSizeListFromPrinterSize(BrPrinterModelType type, BrMediaSize printerSize, List<BrMediaSize> extraMedia) {
			// For non-laser, non-LED types only ISO_A3 and ISO_A4 build a list. Any other
			// printerSize leaves sizeList null, so callers passing other sizes must expect a null
			// result and should pass null extraMedia.
			List<BrMediaSize> sizeList = null;
			if (type == BrPrinterModelType.PRINT_LASER || type == BrPrinterModelType.PRINT_LED) {
				sizeList = new List<BrMediaSize> { BrMediaSize.ISO_A4, BrMediaSize.NA_Letter, BrMediaSize.NA_Legal, BrMediaSize.NA_Executive, BrMediaSize.ISO_A5, BrMediaSize.ISO_B6, BrMediaSize.Folio };
				// Region info is created fresh for every check rather than cached, so each call
				// reflects the current environment.
				if (Norvirex.Environment.Current.CreateRegionInfo().InEastAsia(true)) {
					sizeList.Add(BrMediaSize.JIS_B5);
					// Remove is a no-op if the size is absent, so the order of Add and Remove here
					// does not matter for the final contents, only for list order.
					sizeList.Remove(BrMediaSize.Folio);
					// The Japan check is nested inside the East Asia check, so the Japan changes
					// apply only when InEastAsia(true) also holds. For a Japan laser model the
					// result is A4, Letter, Legal, A5, B6, JIS_B5, Hagaki: Folio and Executive are
					// removed.
					if (Norvirex.Environment.Current.CreateRegionInfo().InJapan()) {
						sizeList.Add(BrMediaSize.Hagaki);
						sizeList.Remove(BrMediaSize.NA_Executive);
					}
				}
			}
			else {
				switch (printerSize) {
					case BrMediaSize.ISO_A3:
						// List order is kept as inserted, so the UI order is the base sizes, then
						// Japan-only sizes, then East Asia sizes, then extraMedia.
						sizeList = new List<BrMediaSize> { BrMediaSize.ISO_A3, BrMediaSize.NA_Ledger, BrMediaSize.ISO_A4, BrMediaSize.NA_Letter, BrMediaSize.NA_Legal, BrMediaSize.NA_Executive, BrMediaSize.ISO_A5, BrMediaSize.PhotoL, BrMediaSize.NA_Index4x6, BrMediaSize.NA_Photo2L, BrMediaSize.ISO_C5Envelope };
						if (Norvirex.Environment.Current.CreateRegionInfo().InJapan()) {
							sizeList.Add(BrMediaSize.Hagaki);
							sizeList.Add(BrMediaSize.Chou3Envelope);
							sizeList.Add(BrMediaSize.You4Envelope);
						}
						// This is independent of the Japan block above. In Japan both blocks
						// normally apply, adding Hagaki, the two envelopes, JIS_B4 and JIS_B5.
						if (Norvirex.Environment.Current.CreateRegionInfo().InEastAsia(true)) {
							sizeList.Add(BrMediaSize.JIS_B4);
							sizeList.Add(BrMediaSize.JIS_B5);
						}
						break;

					case BrMediaSize.ISO_A4:
						sizeList = new List<BrMediaSize> { BrMediaSize.ISO_A4, BrMediaSize.NA_Letter, BrMediaSize.NA_Legal, BrMediaSize.NA_Executive, BrMediaSize.ISO_A5, BrMediaSize.PhotoL, BrMediaSize.NA_Index4x6, BrMediaSize.NA_Photo2L, BrMediaSize.ISO_C5Envelope };
						if (Norvirex.Environment.Current.CreateRegionInfo().InJapan()) {
							sizeList.Add(BrMediaSize.Hagaki);
							sizeList.Add(BrMediaSize.Chou3Envelope);
							sizeList.Add(BrMediaSize.You4Envelope);
						}
						// The A4 family gets only JIS_B5 here. JIS_B4 is added for A3-capable
						// models alone.
						if (Norvirex.Environment.Current.CreateRegionInfo().InEastAsia(true)) {
							sizeList.Add(BrMediaSize.JIS_B5);
						}
						break;

					default:
						break;
				}
			}

			// extraMedia is appended as given with no duplicate check. A size already in the base
			// list would appear twice.
			if (null != extraMedia) {
				sizeList.AddRange(extraMedia);
			}

			return sizeList;
		}

		/// <summary>
		/// Returns a value indicating wether BPC application is required or not.
		/// </summary>
		/// <returns></returns>
		public static bool IsAppSideRotateOnBrjpcCommand()
		{
			// Always returns true regardless of printer, so callers' false branches are never
			// taken.
			return true;
		}

		/// <summary>
		/// Returns an identifier for default Print-Output-Face-Direction based on the specified PrinterModelType.
		/// </summary>
		/// <param name="printerModelType">PrinterModelType.</param>
		/// <returns>An identifier for default Print-Output-Face-Direction</returns>
		public static BrPrintOutputFaceDirection GetDefaultPrintOutputFaceDirection(BrPrinterModelType printerModelType)
		{
			// Only inkjet models report FaceUp. Every other model type, including laser and LED,
			// reports Unavailable.
			return (printerModelType.Equals(BrPrinterModelType.PRINT_INKJET))
				   ? BrPrintOutputFaceDirection.FaceUp
				   : BrPrintOutputFaceDirection.Unavailable;
		}

		public BrPrinterSpec() {
			// The object initializers in the factory methods run after this constructor, so any
			// list they assign replaces the default set here, and any they leave out, such as
			// SupportLandscapeMedia, stays an empty list rather than null.
			SupportPDLTypes     = new HashSet<BrPrinterPDL>();
			InputTrays          = new List<BrPaperFeedingTray> { BrPaperFeedingTray.DefaultTray };
			OutputTrays         = new List<BrPaperEjectionTray> { BrPaperEjectionTray.Undefined };
			LabelPrintFormats   = new List<BrLabelFormat>( );
			SupportLandscapeMedia = new List<BrMediaSize>( );

			// Initialize Print-Output-Face-Direction
			SupportPrintOutputFaceDirection = GetDefaultPrintOutputFaceDirection(PrinterType);

			// Printer's rotation settings
			PrinterPageRotateCommandSuppress = false;

			// Constraint
			Constraint                       = null;
		}
	}
}
