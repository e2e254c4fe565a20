/*
 * Renders a source image file onto a fax-sized page and reduces it to black and white.
 * FaxDocumentSize turns a media size into a page size in inches, with the width set by the fax
 * scan width, and a horizontal centering offset. CreateFaxImageWithCustomHeader combines these
 * with a vertical resolution scale from CalculateHeightScale to build draw transforms. It draws
 * the user image and an optional subclass-rendered header onto a white canvas, then passes the
 * canvas to halftone dithering or to the subclass's simple threshold. CreateFaxImage and
 * CreateFaxImagePreview both go through that path; the preview also shrinks to a size limit and
 * saves a JPEG. GetImagingInfo repeats the layout arithmetic without drawing, and
 * CalculateUniformFitMatrix is a standalone fit-and-center helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using Norvirex.Imaging;
using Norvirex.IO;
using Norvirex.Environment;
using Norvirex.Common;
using Norvirex.Common.Device;
using Norvirex.Common.DeviceControl;
using static Norvirex.Common.BrDeviceMasterData;

namespace Norvirex.Imaging
{
	public abstract class AbstractBrFaxImageCreator : IBrFaxImageCreator
	{
		/// <summary>
		/// Holds the inches for one fax page: _maxWidth is the full fax line width, and _width and
		/// _height are the nominal paper size. Instances in the static table act as templates, and
		/// callers get fresh copies from GetFaxDocumentSize.
		/// </summary>
		public class FaxDocumentSize
		{
			private bool _withCustomHeader { get; set; }
			private float _maxWidth { get; set; }
			private float _width { get; set; }
			private float _height { get; set; }
			private const float MM_PER_INCH = 25.4f;
			/// <summary>
			/// Inches removed from the page height when no custom header is drawn, as subtracted in
			/// PaperSize.
			/// </summary>
			private const float DeviceHeaderHeight = 0.15f;

			// Fax Media size and Image Length offset
			//   set to different for no custom header 
			//    ___________
			//    |    O___ |
			//    |Header  ||
			//    |        ||
			//    |        ||
			//    |        ||
			//    -------------
			//    _____________
			//    |  O___    |
			//    |  H    |  |
			//    |  e    |  |
			//    |  a    |  |
			//    |  d    |  |
			//    |  e    |  |
			//    |  r    |  |
			//    |NoHeader  |
			//    ------------
			private static Dictionary<BrMediaSize, FaxDocumentSize> SupportSizeTable = new Dictionary<BrMediaSize, FaxDocumentSize>(){
				{ BrMediaSize.ISO_A4,   new FaxDocumentSize(){ _maxWidth = 8.64f, _width =  (210f / MM_PER_INCH), _height = (297f / MM_PER_INCH) } },
				{ BrMediaSize.NA_Letter,new FaxDocumentSize(){ _maxWidth = 8.64f, _width =  8.5f, _height = 11f } },
				{ BrMediaSize.NA_Legal, new FaxDocumentSize(){ _maxWidth = 8.64f, _width =  8.5f, _height = 14f } },
				{ BrMediaSize.JIS_B4,   new FaxDocumentSize(){ _maxWidth = 10.240f, _width =  (257f / MM_PER_INCH), _height =  (364f / MM_PER_INCH) } },
				{ BrMediaSize.ISO_A3,   new FaxDocumentSize(){ _maxWidth = 12.16f, _width =  (297f / MM_PER_INCH), _height =  (420f / MM_PER_INCH) } },
				{ BrMediaSize.NA_Ledger,new FaxDocumentSize(){ _maxWidth = 12.16f, _width =  11f, _height = 17f } }
			};

			/// <summary>
			/// The width is always the fax line width rather than the paper width, so narrower
			/// paper sits inside a wider image. Example: A4 without a header gives 8.64 by 297 /
			/// 25.4 - 0.15, about 11.54 inches; with a header the full 11.69 is kept.
			/// </summary>
			public BrInchSize PaperSize
			{
				get {
					float replaceWidth = _maxWidth;
					float replaceHeight = _withCustomHeader ? _height : _height - DeviceHeaderHeight;
					return new BrInchSize (replaceWidth, replaceHeight); 
				}
			}

			/// <summary>
			/// Centers the paper horizontally inside the fax line width; the vertical offset is
			/// always zero. Example: A4 gives (8.64 - 8.268) / 2, about 0.186 inch, which becomes
			/// 37 pixels at 200 DPI.
			/// </summary>
			public BrInchPoint ImageOffset
			{
				get { 
					float replaceWidthOffset = ( _maxWidth - _width ) / 2;
					float replaceHeightOffset = 0.0f;
					return new BrInchPoint ( replaceWidthOffset, replaceHeightOffset );
				}
			}

			//If SupportSizeTable have a size A4/A3/B4.../Ledger, we got it; If not, we use A4 only;
			public static FaxDocumentSize GetFaxDocumentSize(BrMediaSize targetMediaSize, bool withCustomHeader)
			{
				FaxDocumentSize returnValue;
				FaxDocumentSize documentA4 = SupportSizeTable [BrMediaSize.ISO_A4];

				if (SupportSizeTable.ContainsKey (targetMediaSize)) {
					returnValue = SupportSizeTable [targetMediaSize];
				} 
				else {
					returnValue = documentA4;
				}

				// A new instance is built from the chosen template, so the per-call header flag
				// never alters the shared static table. Media missing from the table falls back to
				// the A4 template.
				return new FaxDocumentSize(){ _withCustomHeader = withCustomHeader, _maxWidth = returnValue._maxWidth, _width = returnValue._width, _height = returnValue._height };
			}
		}

		private const int WIDTH_A4_BASE_MODEL = 1728;//8.64inch * 200dpi 
		private const int WIDTH_B4_BASE_MODEL = 2048;//10.24inch * 200dpi
		private const int WIDTH_A3_BASE_MODEL = 2432;//12.16inch * 200dpi
		/// <summary>
		/// The header constants are in screen pixels. GetImagingInfo uses HeaderAreaHeight,
		/// multiplied by the height scale, as the expected header height.
		/// </summary>
		protected const float HeaderAreaHeight = 30.0f;		//screen pixels
		protected const float HeaderFontHeight = 50.0f;		//screen pixels
		protected const float HeaderBaseWidthMargin = 0.0f;	//screen pixels
		protected const float FAX_BASE_DPI = 200.0f;
		/// <summary>
		/// Subclasses render the header at the given pixel width, with fonts scaled vertically by
		/// fontScaleY. They return the image together with its height in pixels, which
		/// CreateFaxImageWithCustomHeader adds to the vertical offset of the page content.
		/// </summary>
		protected abstract Tuple <IBrImage, float> CreateCustomHeader(int width, BrFaxImageHeaderInfo headerInfo, float fontScaleY);
		/// <summary>
		/// Subclasses turn the canvas into black and white using bwThreshold; it is reached only
		/// for the Simple pattern.
		/// </summary>
		protected abstract IBrImage CreateSimpleBinarizedFaxImage(IBrImage faxBaseImage, int bwThreshold);

		/// <summary>
		/// Chooses the binarization: Simple defers to the subclass threshold, Halftone applies the
		/// 4 by 4 ordered dither table, and any other pattern throws NotImplementedException.
		/// </summary>
		private IBrImage CreateBinarizedFaxImage(IBrImage faxBaseImage, BrFaxImageBinarizationPattern ditheringPattern, int bwThreshold)
		{
			byte[][] ditherTable;
			switch (ditheringPattern)
			{
			case BrFaxImageBinarizationPattern.Simple:
					return this.CreateSimpleBinarizedFaxImage (faxBaseImage, bwThreshold);
			case BrFaxImageBinarizationPattern.Halftone:
				ditherTable = HalfToneDitherTable;
				break;
			default:
				throw new NotImplementedException ("Unknown BrFaxImageBinarizationPattern value: " + ditheringPattern.ToString());
			}

			return CreateDitherAdaptedFaxImage (faxBaseImage, ditherTable);
		}

		/// <summary>
		/// Ordered dither thresholds from 0 to 240 in steps of 16. Each entry is multiplied by 100
		/// before it is compared with the luminance computed in CreateDitherAdaptedFaxImage.
		/// </summary>
		private static readonly byte[][] HalfToneDitherTable = new byte[][] {
			new byte[] { 160, 64, 96, 128 },
			new byte[] { 192, 0,  32, 224 },
			new byte[] { 112, 144,176, 80 },
			new byte[] { 48,  240,208, 16 }
		};

		/// <summary>
		/// Turns each pixel into pure black or pure white by comparing its luminance, from 0 to
		/// 25500, with the dither threshold for its position. The result is written into a new byte
		/// buffer with the same layout, and the image factory builds a fresh image from it.
		/// </summary>
		private static IBrImage CreateDitherAdaptedFaxImage(IBrImage faxBaseImage, byte[][] ditherTable) 
		{
			int ditherIndexX = ditherTable.Length;
			int ditherIndexY = ditherTable [0].Length;

			int[][] fDitherTable = new int[ditherIndexX][];

			// ditherTable.Length should be 4 in all cases 
			for (int x = 0; x < ditherIndexX; x++)
			{
				fDitherTable [x] = new int[ditherIndexY];
				for (int y = 0; y < ditherIndexY; y++)
				{
					// Scaling by 100 puts the thresholds on the same scale as luminance, whose
					// weights 30, 59 and 11 sum to 100.
					fDitherTable[x][y] = ditherTable[x][y] * 100;
				}
			}

			BrPixels.BrColorFormat originalImageFormat = BrPixels.BrColorFormat.ARGB8888;
			BrPixels originalFaxImagePixel = faxBaseImage.GetPixels (originalImageFormat);
			byte[] orginalFaxImage = originalFaxImagePixel.PixelsData;

			// Byte offsets of each channel inside one ARGB8888 pixel, so the loop does not depend
			// on channel order.
			BrPixels.BrQuantumIndex orginalImageColorFormat = BrPixels.QuantumIndex (originalImageFormat);
			int aOffset = orginalImageColorFormat.A;
			int rOffset = orginalImageColorFormat.R;
			int gOffset = orginalImageColorFormat.G;
			int bOffset = orginalImageColorFormat.B;

			//ARGB pixels data is 4-bytes
			int bytesPixelCount = originalFaxImagePixel.BytesPerRow / originalFaxImagePixel.Width;
			// The output buffer matches the source length and row stride, so the same offsets
			// address both buffers; any bytes the loop never writes stay zero.
			byte[] newFaxImage = new byte[orginalFaxImage.Length];
			for (int y = 0; y < originalFaxImagePixel.Height; ++y) {

				//scanline
				long lineNum = y * originalFaxImagePixel.BytesPerRow;
				for (int x = 0; x < originalFaxImagePixel.Width; ++x) {

					//pixel
					//ARGB8888
					long pixeNum = lineNum + (x * bytesPixelCount);

					long newAOffset = pixeNum + aOffset;
					long newROffset = pixeNum + rOffset;
					long newGOffset = pixeNum + gOffset;
					long newBOffset = pixeNum + bOffset;

					// Weighted luminance from 0 (black) to 25500 (white); alpha is not considered.
					int luminance = orginalFaxImage [newROffset] * 30 + orginalFaxImage [newGOffset] * 59 + orginalFaxImage [newBOffset] * 11;

					// Rows of the table are chosen by y and columns by x, so the table tiles every
					// 4 pixels. Example: a mid gray of 128 gives 12800, so the seven thresholds
					// above it (16000 to 24000) produce black in 7 of every 16 pixels.
					if (fDitherTable[y % ditherIndexX][x % ditherIndexY] > luminance) 
					{
						//Color.Black
						newFaxImage [newAOffset] = 255; //A --> Alpha Channel; Alpha Channel's value is 255
						newFaxImage [newROffset] = 0; //R --> Red Channel
						newFaxImage [newGOffset] = 0; //G --> Green Channel
						newFaxImage [newBOffset] = 0; //B --> Blue Channel
					}
					else 
					{
						//Color.White
						newFaxImage [newAOffset] = 255; 
						newFaxImage [newROffset] = 255;
						newFaxImage [newGOffset] = 255;
						newFaxImage [newBOffset] = 255;
					}
				}
			}

			// to create an new FaxImage 
			originalFaxImagePixel.PixelsData = newFaxImage;
			// PixelsData now holds the dithered bytes with the original width, height and stride,
			// and the factory builds the result from them.
			return Environment.Current.ImageFactory.CreateImageObject (originalFaxImagePixel);
		}

		/// <summary>
		/// Works in inches first and pixels second: page size and margins come from
		/// FaxDocumentSize, the horizontal resolution is 200 DPI, and the vertical one is 200 times
		/// the height scale. Non-zero maxWidth and maxHeight (both are required) shrink the canvas
		/// and both draw transforms for previews. Only NoScaling and FitToPaper are accepted; any
		/// other scale throws NotSupportedException.
		/// </summary>
		private IBrImage CreateFaxImageWithCustomHeader(IBrFileInfo sourceFile, BrFaxImageParameters faxParam, BrFaxImageHeaderInfo headerInfo, int maxWidth = 0, int maxHeight = 0)
		{
			// scaling target paper-size image to fax-image, so we use printer-scaling method
			BrPrintScale imageScallingType;
			if (faxParam.Scale == BrFaxScaling.NoScaling)
			{
				imageScallingType = BrPrintScale.NoScaling;
			}
			else if (faxParam.Scale == BrFaxScaling.FitToPaper)
			{
				imageScallingType = BrPrintScale.UniformFitToPrintableArea;
			}
			else
			{
				throw new NotSupportedException("unknown imageParams.Scale: " + faxParam.Scale.ToString());
			}

			// A null headerInfo means no header, which also keeps the 0.15 inch height reduction
			// in FaxDocumentSize.
			bool needCustomHeader = headerInfo != null;
			FaxDocumentSize faxDocumentSize = FaxDocumentSize.GetFaxDocumentSize(faxParam.PaperSize, needCustomHeader);

			BrInchSize docPaperSize = faxDocumentSize.PaperSize;
			BrInchPoint pageMarginPoint = faxDocumentSize.ImageOffset;
			float heightScale = AbstractBrFaxImageCreator.CalculateHeightScale(faxParam.Quality);

			// Squashes the page content vertically by the height scale. The content is laid out at
			// 200 by 200 DPI below, while the canvas may have only 100 lines per inch.
			var offsetMatrix = BrAffineMatrix.MakeScalingMatrix(1.0f, heightScale);
			// Content area: the paper width inside the centering margins on both sides; the
			// vertical margin is zero, so the full height remains here.
			BrInchSize contentPaperSize = new BrInchSize (docPaperSize.Width - pageMarginPoint.X * 2, docPaperSize.Height - pageMarginPoint.Y * 2);
			
			float dpiX = AbstractBrFaxImageCreator.FAX_BASE_DPI;
			float dpiY = AbstractBrFaxImageCreator.FAX_BASE_DPI * heightScale;

			int displayOffsetXPixel = (int)(pageMarginPoint.X * dpiX);
			int displayOffsetYPixel = (int)(pageMarginPoint.Y * dpiY);

			var qualityScale = AbstractBrFaxImageCreator.CalculateHeightScale(faxParam.Quality);

			// prepare for custom header if needed
			IBrImage customHeader = null;
			BrAffineMatrix headerOffsetMatrix = BrAffineMatrix.MakeIdentityMatrix ();
			if (needCustomHeader)
			{
				// The header spans the content width in pixels, about 8.268 * 200 = 1653 for A4.
				var screenWidth = (int)(contentPaperSize.Width * dpiX);
				var fontScaleY = (float)qualityScale;
				var result = CreateCustomHeader (screenWidth, headerInfo, fontScaleY);
				customHeader = result.Item1;

				var displayHeaderHeightPixel = (int)result.Item2;
				displayOffsetYPixel += displayHeaderHeightPixel; // shift for header

				// Content height shrinks by the whole vertical offset converted back to inches.
				// Because the page margin is zero, this equals the header height; for example, a
				// 15 pixel header at 100 DPI removes 0.15 inch.
				contentPaperSize.Height -= displayOffsetYPixel / dpiY; // for header image
			}
			// Page content moves right by the centering margin and down past the header, while the
			// header moves only right and stays at the top row.
			offsetMatrix.AppendTranslate (displayOffsetXPixel, displayOffsetYPixel);
			headerOffsetMatrix.AppendTranslate(displayOffsetXPixel, 0);

			// Canvas size in pixels. Example: A4 at Standard quality gives 8.64 * 200 = 1728 wide
			// by about 11.69 * 100 = 1169 high.
			var faxDocImageSize = new BrPageImageCreator.BrImageSizeInt ((int)(docPaperSize.Width * AbstractBrFaxImageCreator.FAX_BASE_DPI), (int)(docPaperSize.Height * dpiY));
			// calculate again for this logic only
			if (maxWidth != 0 && maxHeight != 0)
			{
				// For previews, GetLessThanMaxSize fits the full canvas inside maxWidth by
				// maxHeight and returns the factor. That factor is appended to both transforms so
				// the content and the header shrink together.
				var docDrawImageSize = new BrPageImageCreator.BrImageSizeInt ((int)(docPaperSize.Width * dpiX), (int)(docPaperSize.Height * dpiY));

				float scale;
				BrPageImageCreator.BrImageSizeInt size = new BrPageImageCreator.BrImageSizeInt (maxWidth, maxHeight);
				faxDocImageSize = BrPageImageCreator.GetLessThanMaxSize (docDrawImageSize, size, out scale);

				offsetMatrix.AppendScaling (scale, scale);
				headerOffsetMatrix.AppendScaling (scale, scale);
			}


			var associatedFiles = new List<IBrFileInfo>();
			associatedFiles.Add(sourceFile);

			BrPageImageCreator pageImageCreator = new BrPageImageCreator ();
            // Autorelease pools bound the lifetime of native objects created while loading and
            // drawing the images.
            using (var pool = new NSAutoreleasePool())
            {
                using (var userImage = Norvirex.Environment.Current.ImageFactory.CreateImageObject(sourceFile))
                {
                    // customHeader may be null here; a using statement on null disposes nothing.
                    using (customHeader)
                    {

                        // The user image is laid out at 200 by 200 DPI into the content area with
                        // no offset. The margins, header shift and vertical squashing are added
                        // afterwards through offsetMatrix.
                        var pimgParams = new BrPageImageParams()
                        {
                            Orientation = faxParam.Orientation,
                            Layout = BrPrintLayout.L_1in1,
                            ScalingType = imageScallingType,
                            DPI = new BrResolution(200, 200),
                            MediaSize = contentPaperSize,
                            Offset = new BrInchPoint(0, 0)
                        };

                        var pimgOrientation = pimgParams.Orientation;
                        BrPageImageCreator.BrImageSize userImageSize = new BrPageImageCreator.BrImageSize(userImage.Width, userImage.Height);
                        BrPageImageCreator.BrDrawingParam cropParam = BrPageImageCreator.BrDrawingParam.Create(pimgParams, userImageSize, false, ref pimgOrientation);

                        BrAffineMatrix matrixToImage;
                        BrRectangle cropRect;

                        // The layout transform and the crop rectangle both receive offsetMatrix,
                        // so the crop stays aligned with the drawn image on the fax canvas.
                        BrPageImageCreator.CreateMatrixAndRectForDrawing(cropParam, userImageSize, 0, true, true, 1.0f, out matrixToImage, out cropRect);
                        matrixToImage.Append(offsetMatrix);
                        cropRect = BrPageImageCreator.TransformRectangle(cropRect, offsetMatrix);

                        using (var pool2 = new NSAutoreleasePool())
                        {
                            // Drawing starts on a white canvas, so areas outside the content and
                            // header stay white before binarization.
                            using (var faxBaseImage = Norvirex.Environment.Current.ImageFactory.CreateWhiteImageObject(faxDocImageSize.WidthPixel, faxDocImageSize.HeightPixel))
                            {
                                faxBaseImage.DrawTransformedImage(userImage, matrixToImage, cropRect);

                                if (customHeader != null)
                                {
                                    // The header is drawn after the user image, so it lies over
                                    // anything beneath it at the top of the page.
                                    faxBaseImage.DrawTransformedImage(customHeader, headerOffsetMatrix);
                                }

                                // Binarizes the composed canvas using the pattern and threshold
                                // from the parameters.
                                return this.CreateBinarizedFaxImage(faxBaseImage, faxParam.BinarizationPattern, faxParam.BWThreshold);
                            }
                        }
                    }
                }
            }
		}

		/// <summary>
		/// Returns the vertical DPI divided by 200: Standard gives 100 / 200 = 0.5, and every other
		/// resolution gives 200 / 200 = 1.0.
		/// </summary>
		private static float CalculateHeightScale(BrFaxResolution res)
		{
			float dpi;
			switch (res)
			{
			case BrFaxResolution.Standard:
				dpi = AbstractBrFaxImageCreator.FAX_STANDARD_DPI;
				break;
			default:
				dpi = AbstractBrFaxImageCreator.FAX_FINE_DPI;
				break;
			}
			return dpi / AbstractBrFaxImageCreator.FAX_BASE_DPI;
		}

		private const float FAX_STANDARD_DPI = 100.0f;
		private const float FAX_FINE_DPI = 200.0f;
		private const float FAX_SUPERFINE_DPI = 400.0f;

		#region IBrFaxImageCreator
		/// <summary>
		/// Full-size fax image with no preview size limit.
		/// </summary>
		public IBrImage CreateFaxImage(IBrFileInfo sourceFile, BrFaxImageParameters param, BrFaxImageHeaderInfo headerInfo)
		{
			return this.CreateFaxImageWithCustomHeader (sourceFile, param, headerInfo);
		}

		/// <summary>
		/// Renders a size-limited image and saves it as a JPEG at quality 100 under a random name
		/// in cacheDir. Returns that file; the rendered image is disposed once it has been saved.
		/// </summary>
		public IBrFileInfo CreateFaxImagePreview(IBrFileInfo sourceFile, BrFaxImageParameters param, BrFaxImageHeaderInfo headerInfo, int maxWidth, int maxHeight, IBrDirectoryInfo cacheDir)
		{
			using (IBrImage image = this.CreateFaxImageWithCustomHeader(sourceFile, param, headerInfo, maxWidth, maxHeight))
			{
				string tempFileName = System.IO.Path.GetRandomFileName() + ".jpg";
				IBrFileInfo outTempFile = cacheDir.CreateNewFile(tempFileName);

				image.SaveTo(outTempFile, BrImageFormat.JPEG, 100);
				return outTempFile;
			}
		}

		/// <summary>
		/// Scales the base dimensions uniformly to fit inside the new ones and centers along the
		/// axis that has room to spare. Example: base 100 by 200 into 50 by 50 gives ratios 0.5 and
		/// 0.25, so the scale is 0.25 and translateX is (50 - 25) / 2 = 12.5.
		/// </summary>
		public BrAffineMatrix CalculateUniformFitMatrix(int baseWidth, int baseHeight, int newWidth, int newHeight)
		{
			var returnValue = BrAffineMatrix.MakeIdentityMatrix ();
			var baseFloatRatio = (float)newWidth / (float)baseWidth;
			var newFloatRatio = (float)newHeight / (float)baseHeight;

			float scale;
			// True when width is the tighter ratio, so the image fills the width and is centered
			// vertically.
			bool isNewImageThin = (baseFloatRatio < newFloatRatio); 

			if (isNewImageThin)
			{
				scale = baseFloatRatio;
			}
			else
			{
				scale = newFloatRatio;
			}
			returnValue.AppendScaling (scale, scale);

			float translateX, translateY;
			// center of paper
			if (isNewImageThin)
			{
				translateX = 0.0f;
				translateY = (newHeight - baseHeight * scale) / 2;
			}
			else
			{
				translateX = (newWidth - baseWidth * scale) / 2;
				translateY = 0.0f;
			}
			returnValue.AppendTranslate (translateX, translateY);

			return returnValue;
		}

		/// <summary>
		/// Computes the same page size and printable area as CreateFaxImageWithCustomHeader without
		/// rendering anything, so callers can lay out content beforehand.
		/// </summary>
		public Tuple<FaxDocumentSize, BrPrintableArea> GetImagingInfo(BrFaxImageParameters faxParam, BrFaxImageHeaderInfo headerInfo)
		{
			bool needCustomHeader = headerInfo != null;
			FaxDocumentSize faxDocumentSize = FaxDocumentSize.GetFaxDocumentSize(faxParam.PaperSize, needCustomHeader);

			BrInchSize docPaperSize = faxDocumentSize.PaperSize;
			BrInchPoint pageMarginPoint = faxDocumentSize.ImageOffset;
			float heightScale = AbstractBrFaxImageCreator.CalculateHeightScale(faxParam.Quality);
			BrInchSize contentPaperSize = new BrInchSize (docPaperSize.Width - pageMarginPoint.X * 2, docPaperSize.Height - pageMarginPoint.Y * 2);
			var dpiX = AbstractBrFaxImageCreator.FAX_BASE_DPI;
			var dpiY = AbstractBrFaxImageCreator.FAX_BASE_DPI * heightScale;

			var displayOffsetYPixel = (int)(pageMarginPoint.Y * dpiY);
			if (needCustomHeader)
			{
				// Estimates the header height as HeaderAreaHeight times the height scale rather
				// than rendering it. For example, Standard gives 15 pixels at 100 DPI, which
				// removes 0.15 inch.
				var displayHeaderHeightPixel =  HeaderAreaHeight * heightScale;

				displayOffsetYPixel += (int)displayHeaderHeightPixel; // shift for header
				contentPaperSize.Height -= displayOffsetYPixel / dpiY; // for header image
			}

			var printableArea = new BrPrintableArea () { Width = contentPaperSize.Width, Height = contentPaperSize.Height};
			return new Tuple<FaxDocumentSize, BrPrintableArea> (faxDocumentSize, printableArea);
		}

		#endregion IBrFaxImageCreator

	}
}
