/*
 * Runs a round trip through Current.ImageFactory. A 2x2 PNG is loaded and drawn at twice its size,
 * two pixels to the right, onto a white 6 x 4 page. The page is then brightened, saved in each
 * format of the theory and reloaded. Pixels are compared as ARGB bytes. JPEG is lossy, so its case
 * allows each channel to drift by up to 12.
 */
using System;
using System.IO;
using Norvirex.Environment;
using Norvirex.Imaging;
using Xunit;

namespace Installer.Tests.Imaging
{
    public class ImageFactoryTests : IDisposable
    {
        // 2x2 RGB PNG: red, green / blue, white.
        const string Png2x2 = "iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAIAAAD91JpzAAAAEklEQVR42mP4z8DAAMIM/4EAAB/uBfvxq7p3AAAAAElFTkSuQmCC";

        readonly string dir = Path.Combine(Path.GetTempPath(), "imgfactory-" + Guid.NewGuid().ToString("N"));

        public ImageFactoryTests() => Directory.CreateDirectory(dir);

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>
        /// Asks for ARGB8888 so the four bytes come in alpha, red, green, blue order. It indexes by
        /// BytesPerRow rather than width times four, because rows may be padded.
        /// </summary>
        static byte[] Argb(IBrImage image, int x, int y)
        {
            var pixels = image.GetPixels(BrPixels.BrColorFormat.ARGB8888);
            var at = y * pixels.BytesPerRow + x * 4;
            return new[] { pixels.PixelsData[at], pixels.PixelsData[at + 1], pixels.PixelsData[at + 2], pixels.PixelsData[at + 3] };
        }

        [Theory]
        [InlineData(BrImageFormat.PNG, 0)]
        [InlineData(BrImageFormat.BMP, 0)]
        [InlineData(BrImageFormat.TIFF, 0)]
        [InlineData(BrImageFormat.JPEG, 12)]
        public void LoadedImageIsTransformedBrightenedAndSaved(BrImageFormat format, int tolerance)
        {
            var source = Path.Combine(dir, "source.png");
            File.WriteAllBytes(source, Convert.FromBase64String(Png2x2));
            var factory = Current.ImageFactory;

            using (var loaded = factory.CreateImageObject(Current.FileSystem.CreateBrFileInfo(source)))
            using (var page = factory.CreateWhiteImageObject(6, 4))
            {
                Assert.Equal(2, loaded.Width);
                // Twice the size, two pixels in from the left: column 0-1 stay white.
                var matrix = BrAffineMatrix.MakeScalingMatrix(2, 2);
                matrix.AppendTranslate(2, 0);
                page.DrawTransformedImage(loaded, matrix);
                Assert.Equal(new byte[] { 255, 255, 255, 255 }, Argb(page, 1, 0));
                Assert.Equal(new byte[] { 255, 255, 0, 0 }, Argb(page, 3, 1));
                Assert.Equal(new byte[] { 255, 0, 255, 0 }, Argb(page, 4, 0));
                Assert.Equal(new byte[] { 255, 0, 0, 255 }, Argb(page, 2, 3));

                // Brightness 25 adds 127 * 25 / 50 = 63 to each channel, clamped at 255.
                page.ApplyColorEffect(new BrColorEffect { Brightness = 25 });
                // Red stays at 255 because the sum is clamped, while green and blue rise from 0 to
                // 63.
                Assert.Equal(new byte[] { 255, 255, 63, 63 }, Argb(page, 3, 1));

                var saved = Current.FileSystem.CreateBrFileInfo(Path.Combine(dir, "saved." + format));
                page.SaveTo(saved, format, 100);
                using (var reloaded = factory.CreateImageObject(saved))
                {
                    Assert.Equal(6, reloaded.Width);
                    Assert.Equal(4, reloaded.Height);
                    // Compares against the in-memory page rather than a literal, so only the
                    // encode and decode loss counts against the tolerance.
                    var expected = Argb(page, 4, 2);
                    var actual = Argb(reloaded, 4, 2);
                    for (var i = 0; i < 4; i++)
                        Assert.InRange(actual[i], expected[i] - tolerance, expected[i] + tolerance);
                }
            }
        }
    }
}
