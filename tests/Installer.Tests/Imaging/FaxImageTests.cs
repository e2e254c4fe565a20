/*
 * Tests the fax image creator from Current: the per-media document size table, the uniform-fit
 * matrix, the imaging info with and without a header, a full halftoned render, and a thresholded
 * preview. xUnit builds a new instance for each test, so each test gets its own temp directory.
 * The constructor creates that directory and Dispose deletes it. WriteSource puts the embedded PNG
 * into the directory as the source for the render and preview tests.
 */
using System;
using System.IO;
using Norvirex.Common.Device;
using Norvirex.Environment;
using Norvirex.Imaging;
using Norvirex.IO;
using Xunit;

namespace Installer.Tests.Imaging
{
    public class FaxImageTests : IDisposable
    {
        // 4x2 RGB PNG: two black columns, then two grey (128) columns.
        const string BlackAndGreyPng = "iVBORw0KGgoAAAANSUhEUgAAAAQAAAACCAIAAADwyuo0AAAAEUlEQVR42mNgAIMGMGBA5gAAPBoGAUQZs5EAAAAASUVORK5CYII=";

        /// <summary>
        /// The GUID keeps the directory apart for each test instance, including tests that run in
        /// parallel.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "fax-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Typed as the interface, but the tests below cast it to AbstractBrFaxImageCreator, so
        /// they rely on that concrete base.
        /// </summary>
        readonly IBrFaxImageCreator creator = Current.CreateFaxImageCreator();

        public FaxImageTests() => Directory.CreateDirectory(dir);

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>
        /// Writes the embedded PNG as source.png and wraps the path in the library's file info,
        /// which is how the creator takes its input.
        /// </summary>
        IBrFileInfo WriteSource()
        {
            var path = Path.Combine(dir, "source.png");
            File.WriteAllBytes(path, Convert.FromBase64String(BlackAndGreyPng));
            return Current.FileSystem.CreateBrFileInfo(path);
        }

        /// <summary>
        /// A4, portrait and fit-to-paper are the defaults for every test. BWThreshold 128 matters
        /// only for the Simple pattern: in the preview test, grey 128 is not below it and turns
        /// white.
        /// </summary>
        static BrFaxImageParameters Params(BrFaxResolution quality, BrFaxImageBinarizationPattern pattern) => new BrFaxImageParameters
        {
            PaperSize = BrMediaSize.ISO_A4,
            Quality = quality,
            Orientation = BrPrintOrientation.Portrait,
            Scale = BrFaxScaling.FitToPaper,
            BinarizationPattern = pattern,
            BWThreshold = 128,
        };

        [Theory]
        [InlineData(BrMediaSize.ISO_A4, 8.64f, 210 / 25.4f, 297 / 25.4f)]
        [InlineData(BrMediaSize.NA_Letter, 8.64f, 8.5f, 11f)]
        [InlineData(BrMediaSize.NA_Legal, 8.64f, 8.5f, 14f)]
        [InlineData(BrMediaSize.JIS_B4, 10.24f, 257 / 25.4f, 364 / 25.4f)]
        [InlineData(BrMediaSize.ISO_A3, 12.16f, 297 / 25.4f, 420 / 25.4f)]
        [InlineData(BrMediaSize.NA_Ledger, 12.16f, 11f, 17f)]
        [InlineData(BrMediaSize.ISO_A5, 8.64f, 210 / 25.4f, 297 / 25.4f)] // not in the table: A4
        public void FaxDocumentSizeIsTheScanWidthAndLosesTheDeviceHeaderWithoutACustomOne(BrMediaSize media, float scanWidth, float width, float height)
        {
            // The flag says whether a custom header is supplied. For A4, the height without a
            // header is 297 / 25.4 - 0.15 = 11.543 inch. The X offset is (8.64 - 8.268) / 2 ≈
            // 0.186 inch, which centres the paper width inside the scan width.
            var withHeader = AbstractBrFaxImageCreator.FaxDocumentSize.GetFaxDocumentSize(media, true);
            var withoutHeader = AbstractBrFaxImageCreator.FaxDocumentSize.GetFaxDocumentSize(media, false);

            Assert.Equal(scanWidth, withHeader.PaperSize.Width, 4);
            Assert.Equal(height, withHeader.PaperSize.Height, 4);
            Assert.Equal(scanWidth, withoutHeader.PaperSize.Width, 4);
            Assert.Equal(height - 0.15f, withoutHeader.PaperSize.Height, 4);
            Assert.Equal((scanWidth - width) / 2, withoutHeader.ImageOffset.X, 4);
            Assert.Equal(0f, withHeader.ImageOffset.Y);
        }

        [Fact]
        public void UniformFitScalesByTheTighterSideAndCentresTheOther()
        {
            var fit = (AbstractBrFaxImageCreator)creator;

            // Source 100 x 200 into a 300 x 300 box gives scales of 3 and 1.5, and the smaller
            // one, 1.5, wins. The scaled width of 150 is then centred with a translation of (300 -
            // 150) / 2 = 75.
            var tall = fit.CalculateUniformFitMatrix(100, 200, 300, 300);
            Assert.Equal(new BrAffineMatrix(1.5f, 0, 0, 1.5f, 75, 0), tall);

            var wide = fit.CalculateUniformFitMatrix(200, 100, 300, 300);
            Assert.Equal(new BrAffineMatrix(1.5f, 0, 0, 1.5f, 0, 75), wide);
        }

        [Fact]
        public void PrintableAreaIsThePaperWidthBelowTheHeader()
        {
            // Standard lines: the 15-row header at 100 dpi takes 0.15 inch off the height.
            var withHeader = creator.GetImagingInfo(Params(BrFaxResolution.Standard, BrFaxImageBinarizationPattern.Simple), new BrFaxImageHeaderInfo());
            // Item1 is the fax document size and Item2 is the printable area inside it.
            Assert.Equal(297 / 25.4f, withHeader.Item1.PaperSize.Height, 4);
            Assert.Equal(210 / 25.4f, withHeader.Item2.Width, 4);
            Assert.Equal(297 / 25.4f - 0.15f, withHeader.Item2.Height, 4);

            // Without a header the device's own header line is already off the paper height.
            var letter = Params(BrFaxResolution.Fine, BrFaxImageBinarizationPattern.Simple);
            letter.PaperSize = BrMediaSize.NA_Letter;
            var withoutHeader = creator.GetImagingInfo(letter, null);
            Assert.Equal(8.5, withoutHeader.Item2.Width, 4);
            // Letter is 11 inch high, minus the 0.15-inch device header line, which gives 10.85.
            Assert.Equal(10.85, withoutHeader.Item2.Height, 4);
        }

        [Fact]
        public void FaxImageFromAFileIsTheHalftonedPageBelowTheHeader()
        {
            var header = new BrFaxImageHeaderInfo { Date = "2024/05/01 10:00", SenderAddress = "0123", SenderName = "Sender", Page = "P.01/01" };

            using (var image = creator.CreateFaxImage(WriteSource(), Params(BrFaxResolution.Fine, BrFaxImageBinarizationPattern.Halftone), header))
            {
                // 8.64 x 11.69 inch at 200 dpi.
                Assert.Equal(1728, image.Width);
                Assert.Equal(2338, image.Height);
                var pixels = image.GetPixels();
                // Reads the second byte of the 4-byte pixel at (x, y), using BytesPerRow as the
                // stride because rows may be padded.
                int R(int x, int y) => pixels.PixelsData[y * pixels.BytesPerRow + x * 4 + 1];

                // The 4x2 source fills the 1653-pixel content width, centred below the 30-row header.
                Assert.Equal(255, R(450, 700));
                Assert.Equal(0, R(450, 1184));
                // Grey 128 is dark against 7 of the 16 dither thresholds.
                var black = 0;
                // The 4 x 4 window holds 16 pixels, one for each dither threshold, inside the grey
                // half.
                for (var y = 1184; y < 1188; y++)
                    for (var x = 1280; x < 1284; x++)
                        black += R(x, y) == 0 ? 1 : 0;
                Assert.Equal(7, black);
            }
        }

        [Fact]
        public void PreviewIsAShrunkThresholdedJpegInTheCacheFolder()
        {
            var cache = Current.FileSystem.CreateBrDirectoryInfo(Path.Combine(dir, "cache"));
            cache.Create();

            // The 432 x 432 box bounds the preview, and the cache folder is where the JPEG file is
            // written.
            var preview = creator.CreateFaxImagePreview(WriteSource(), Params(BrFaxResolution.Standard, BrFaxImageBinarizationPattern.Simple), null, 432, 432, cache);

            Assert.Equal(Path.Combine(dir, "cache"), Path.GetDirectoryName(preview.GetAbsolutePath()));
            Assert.EndsWith(".jpg", preview.GetFileName());
            using (var image = Current.ImageFactory.CreateImageObject(preview))
            {
                // 1728 x 1154 (Standard lines, no header) shrunk by a quarter.
                Assert.Equal(432, image.Width);
                // 1154 rows come from 11.543 inch at 100 lines per inch, and 1154 / 4 = 288.5 is
                // truncated to 288.
                Assert.Equal(288, image.Height);
                var pixels = image.GetPixels();
                // Black stays black; grey 128 is not below the threshold and turns white.
                Assert.InRange(pixels.PixelsData[144 * pixels.BytesPerRow + 112 * 4 + 1], 0, 40);
                Assert.InRange(pixels.PixelsData[144 * pixels.BytesPerRow + 319 * 4 + 1], 215, 255);
            }
        }
    }
}
