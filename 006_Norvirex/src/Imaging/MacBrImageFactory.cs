/*
 * Creates MacBrImage objects from several sources: image files, JPEG streams, raw BrPixels
 * buffers, existing CGImage objects and plain white canvases. Raw pixel buffers are reshaped into
 * 32-bit layouts that CoreGraphics can read, and the BrPixels object passed in is updated along
 * the way. Gray conversion goes through the image's own Gray8 pixels and then this same raw-pixel
 * path.
 */
using System;
using System.Linq;
using Norvirex.IO;
using ImageIO;
using CoreGraphics;
using System.IO;
using Foundation;
using System.Collections.Generic;

namespace Norvirex.Imaging
{
    internal class MacBrImageFactory : IBrImageFactory
    {
        /// <summary>
        /// Only the first image of the file is used. A file with no images makes First throw
        /// InvalidOperationException.
        /// </summary>
        public IBrImage CreateImageObject(IBrFileInfo image)
        {
            return new MacBrImage(GetCGImage(image.GetAbsolutePath()).First());
        }

        /// <summary>
        /// Lazy iterator: the image source stays open until enumeration ends or the enumerator is
        /// disposed, which First does after taking one item.
        /// </summary>
        private IEnumerable<CGImage> GetCGImage(string src)
        {
            using (var cis = CGImageSource.FromUrl(NSUrl.FromFilename(src)))
            {
                for (var i = 0; i < cis.ImageCount; i++)
                {
                    yield return cis.CreateImage(i, new CGImageOptions());
                }
            }
        }

        /// <summary>
        /// Decodes JPEG data from the stream with interpolation on and the default rendering
        /// intent.
        /// </summary>
        public IBrImage CreateImageObject(Stream jpegStream, int width, int height)
        {
            using (var ds = new CGDataProvider(NSData.FromStream(jpegStream)))
            {
                return new MacBrImage(CGImage.FromJPEG(ds, null, true, CGColorRenderingIntent.Default));
            }
        }

        /// <summary>
        /// Changes the BrPixels object it is given: PixelsData, BytesPerRow and, for most formats,
        /// ColorFormat are replaced with the converted 32-bit values. The alpha flags used are not
        /// premultiplied.
        /// </summary>
        public IBrImage CreateImageObject(BrPixels pixels)
        {
            CGBitmapFlags flags;
            bool neads24BitAccurement = false;
            // 32-bit formats only choose byte order and alpha position; the other formats are
            // expanded to 4 bytes per pixel first.
            switch (pixels.ColorFormat)
            {
                case BrPixels.BrColorFormat.ARGB8888:
                    flags = CGBitmapFlags.ByteOrder32Big | CGBitmapFlags.First;
                    break;
                case BrPixels.BrColorFormat.BGRA8888:
                    flags = CGBitmapFlags.ByteOrder32Little | CGBitmapFlags.First;
                    break;
                case BrPixels.BrColorFormat.RGBA8888:
                    flags = CGBitmapFlags.ByteOrder32Big | CGBitmapFlags.Last;
                    break;
                case BrPixels.BrColorFormat.ABGR8888:
                    flags = CGBitmapFlags.ByteOrder32Little | CGBitmapFlags.Last;
                    break;
                // RGB888 gets an 0xFF alpha byte inserted before each triple below, making A,R,G,B
                // read as big-endian alpha-first.
                case BrPixels.BrColorFormat.RGB888:
                    flags = CGBitmapFlags.ByteOrder32Big | CGBitmapFlags.First;
                    neads24BitAccurement = true;
                    pixels.ColorFormat = BrPixels.BrColorFormat.ARGB8888;
                    break;
                // BGR888 also gets 0xFF before each triple, giving bytes FF,B,G,R; read as
                // little-endian 32-bit words with alpha last, these come out as R,G,B,A.
                case BrPixels.BrColorFormat.BGR888:
                    flags = CGBitmapFlags.ByteOrder32Little | CGBitmapFlags.Last;
                    neads24BitAccurement = true;
                    pixels.ColorFormat = BrPixels.BrColorFormat.ABGR8888;
                    break;
                // Each gray byte g becomes the opaque pixel FF,g,g,g, so the buffer and the row
                // stride both grow four times.
                case BrPixels.BrColorFormat.Gray8:
                    {
                        flags = CGBitmapFlags.ByteOrder32Big | CGBitmapFlags.First;
                        var grayNewPixelsData = new byte[pixels.PixelsData.Length * 4];
                        for (int i = 0; i < pixels.PixelsData.Length; i++)
                        {
                            var grayi = i * 4;
                            var gray = pixels.PixelsData[i];
                            grayNewPixelsData[grayi] = 0xff;
                            grayNewPixelsData[grayi + 1] = gray;
                            grayNewPixelsData[grayi + 2] = gray;
                            grayNewPixelsData[grayi + 3] = gray;
                        }
                        pixels.PixelsData = grayNewPixelsData;
                        pixels.ColorFormat = BrPixels.BrColorFormat.ARGB8888;
                        pixels.BytesPerRow *= 4;
                        break;
                    }
                // Each input byte holds 8 pixels, most significant bit first, and each pixel
                // becomes 4 bytes, so a 216-byte row becomes 6912 bytes, that is 1728 pixels.
                case BrPixels.BrColorFormat.BW1:
                    {
                        flags = CGBitmapFlags.ByteOrder32Big | CGBitmapFlags.First;
                        var bw1NewPixelsData = new byte[pixels.PixelsData.Length * 32];
                        for (var i = 0; i < pixels.PixelsData.Length; i++)
                        {
                            var bw1newi = i * 32;
                            for (var j = 0; j < 8; j++)
                            {
                                var bw1Newj = bw1newi + j * 4;
                                // A 0 bit becomes opaque white. A 1 bit keeps the zero colour
                                // bytes of the new array, so it is opaque black.
                                int bw1Bitj = pixels.PixelsData[i] >> (7 - j) & 0x01;
                                bw1NewPixelsData[bw1Newj] = 0xff;
                                if (bw1Bitj == 0)
                                {
                                    bw1NewPixelsData[bw1Newj + 1] = 0xff;
                                    bw1NewPixelsData[bw1Newj + 2] = 0xff;
                                    bw1NewPixelsData[bw1Newj + 3] = 0xff;
                                }
                            }
                        }
                        pixels.PixelsData = bw1NewPixelsData;
                        pixels.ColorFormat = BrPixels.BrColorFormat.ARGB8888;
                        pixels.BytesPerRow *= 32;
                        break;
                    }
                // Planar input: all red bytes, then all green, then all blue, each plane one third
                // of the buffer. The length must be a multiple of 24, otherwise
                // BadImageFormatException is thrown.
                case BrPixels.BrColorFormat.R8_G8_B8:
                    if ((pixels.PixelsData.Length % 24) != 0) throw new BadImageFormatException("Bad Format");
                    flags = CGBitmapFlags.ByteOrder32Big | CGBitmapFlags.First;
                    {
                        var r8g8b8TAndARGBPixelsSize = pixels.PixelsData.Length / 3;
                        var r8g8b8TNewPixelsData = new byte[r8g8b8TAndARGBPixelsSize * 4];
                        for (var i = 0; i < r8g8b8TAndARGBPixelsSize; i++)
                        {
                            r8g8b8TNewPixelsData[i * 4] = 0xff;
                            r8g8b8TNewPixelsData[i * 4 + 1] = pixels.PixelsData[i];
                            r8g8b8TNewPixelsData[i * 4 + 2] = pixels.PixelsData[i + r8g8b8TAndARGBPixelsSize];
                            r8g8b8TNewPixelsData[i * 4 + 3] = pixels.PixelsData[i + r8g8b8TAndARGBPixelsSize * 2];
                        }
                        pixels.PixelsData = r8g8b8TNewPixelsData;
                        pixels.BytesPerRow = (pixels.Width * 4);
                    }
                    break;
                default:
                    throw new BadImageFormatException("Unknown Format");
            }

            // Expands 3-byte pixels to 4 bytes by writing 0xFF before every third byte.
            if (neads24BitAccurement)
            {
                var pixelsSize = pixels.PixelsData.Length;
                // For example 24 bytes (8 pixels) become 32 bytes; other lengths are rejected.
                if ((pixelsSize % 24) != 0) throw new BadImageFormatException("Bad Format");
                var accuredPixelsData = new byte[(pixelsSize) * 4 / 3];
                var j = 0;
                for (var i = 0; i < pixelsSize; i++)
                {
                    if ((i % 3) == 0)
                    {
                        accuredPixelsData[j] = 0xFF;
                        j++;
                    }
                    accuredPixelsData[j] = pixels.PixelsData[i];
                    j++;
                }
                pixels.PixelsData = accuredPixelsData;
                // The stride grows by the same 4/3 factor, so 300 bytes per row becomes 400.
                pixels.BytesPerRow = (pixels.BytesPerRow * 4 / 3);
            }

            // The final CGImage is 8 bits per component, 32 bits per pixel, device RGB, using the
            // flags chosen above.
            using (var dp = new CGDataProvider(pixels.PixelsData, 0, pixels.PixelsData.Length))
                return new MacBrImage(new CGImage(pixels.Width, pixels.Height, 8, 32, pixels.BytesPerRow, CGColorSpace.CreateDeviceRGB(), flags, dp, null, false, CGColorRenderingIntent.Default));
        }

        /// <summary>
        /// Wraps the given CGImage directly; null throws ArgumentNullException and any other type
        /// throws ArgumentException.
        /// </summary>
        public IBrImage CreateImageObject(object nativeObject)
        {
            if (nativeObject == null)
                throw new ArgumentNullException("Argument must not be null.");

            if (!(nativeObject is CGImage))
                throw new ArgumentException("Argument's type must be CGImage");

            return new MacBrImage(nativeObject as CGImage);
        }

        /// <summary>
        /// A buffer of all 0xFF bytes in the premultiplied ARGB layout is opaque white.
        /// </summary>
        public IBrImage CreateWhiteImageObject(int width, int height)
        {
            try
            {
                using (var context = new CGBitmapContext(Enumerable.Repeat<byte>(0xff, width * height * 4).ToArray(), width, height, MacBrImage.CommonParams.BitsPerComponent, width * MacBrImage.CommonParams.BytesPerPixel, MacBrImage.CommonParams.ColorSpace, MacBrImage.CommonParams.ImageBitmapFlags))
                {
                    return new MacBrImage(context.ToImage());
                }
            }
            catch (Exception ex)
            {
                // Any failure while building the buffer or image is rethrown as
                // OutOfMemoryException with the original as inner exception.
                throw new OutOfMemoryException("Create CGImage is failed ", ex);
            }

        }

        /// <summary>
        /// The Gray8 pixels are expanded again by the Gray8 case above, so the result is a 32-bit
        /// image with equal red, green and blue values.
        /// </summary>
        public IBrImage Convert8bitGray(IBrImage brImage)
        {
            return CreateImageObject(brImage.CreateGray8Pixels());
        }
    }
}
