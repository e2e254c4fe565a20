/*
 * Wraps a CoreGraphics CGImage as an IBrImage for the Mac platform, keeping its width, height and
 * size cached whenever the wrapped image changes. It also converts CoreImage results back into
 * CGImages, creates matching drawing contexts, and saves the image to a file as JPEG, PNG, BMP or
 * TIFF through ImageIO. CommonParams holds the 32-bit ARGB bitmap layout that this type, its
 * drawing context and the image factory use.
 */
using System;
using AppKit;
using Norvirex.IO;
using CoreGraphics;

namespace Norvirex.Imaging
{
    internal class MacBrImage : AbstractAppleBrImage
    {
        CGImage _cgimage;

        CGSize _cgsize;

        /// <summary>
        /// Every assignment goes through this setter so _width, _height and _cgsize always match
        /// the current CGImage. The setter reads value.Width, so it needs a non-null image.
        /// </summary>
        CGImage CgImage
        {
            get =>_cgimage;

            set
            {
                _cgimage = value;
                _width = (int)value.Width;
                _height = (int)value.Height;
                _cgsize = new CGSize(_width, _height);
            }
        }

        int _width;
        int _height;

        internal MacBrImage(CGImage image) => CgImage = image;
      
        protected override CGImage GetCGImage() => CgImage;

        protected override CoreImage.CIImage GetCIImage() => new CoreImage.CIImage(CgImage);

        protected override CGSize GetCGSize() => _cgsize;

        /// <summary>
        /// The new context has the same pixel size as this image.
        /// </summary>
        protected override IAppleBrImageContext CreateImageContext() => new MacBrImageContext(_width, _height);

        /// <summary>
        /// Renders the CIImage into a CGImage the size of its extent (truncated to whole pixels)
        /// through a CIContext backed by a bitmap context in the CommonParams layout.
        /// </summary>
        protected override AbstractAppleBrImage ConvertImage(CoreImage.CIImage ciImage)
        {
            var width = (int)ciImage.Extent.Width;
            var height = (int)ciImage.Extent.Height;
            using (var cgContext = new CGBitmapContext(null, width, height, CommonParams.BitsPerComponent, width * CommonParams.BytesPerPixel, CommonParams.ColorSpace, CommonParams.ImageBitmapFlags))
            {
                using (var context = CoreImage.CIContext.FromContext(cgContext))
                    return new MacBrImage(context.CreateCGImage(ciImage, ciImage.Extent));
            }
        }

        protected override AbstractAppleBrImage ConvertImage(CGImage cgImage)
        {
            return new MacBrImage(cgImage);
        }

        public override int Width => _width;

        public override int Height => _height;

        public override object GetNativeImageObject() => CgImage;

        /// <summary>
        /// Disposes the current CGImage and adopts the native object of newImage, which must be a
        /// CGImage or the cast throws. The adopted object is later disposed by this instance's
        /// Dispose.
        /// </summary>
        public override void Replace(IBrImage newImage)
        {
            if (CgImage != null)
                CgImage.Dispose();

            CgImage = (CGImage)newImage.GetNativeImageObject();
        }

        /// <summary>
        /// Unsupported formats throw ArgumentException before anything is written to the file.
        /// </summary>
        public override void SaveTo(IBrFileInfo file, BrImageFormat format, int quality = 80)
        {
            var nsMutableData = new Foundation.NSMutableData();

            string ImageUTTypeFormat = null;
            switch (format)
            {
                case BrImageFormat.JPEG:
                    ImageUTTypeFormat = MobileCoreServices.UTType.JPEG;
                    break;
                case BrImageFormat.PNG:
                    ImageUTTypeFormat = MobileCoreServices.UTType.PNG;
                    break;
                case BrImageFormat.BMP:
                    ImageUTTypeFormat = MobileCoreServices.UTType.BMP;
                    break;
                case BrImageFormat.TIFF:
                    ImageUTTypeFormat = MobileCoreServices.UTType.TIFF;
                    break;
                default:
                    throw new ArgumentException(string.Format("{0} is not supported.", format.ToString()));
            }

            var options = CreateImageDestinationOptions(format, quality);

            // Encodes exactly one image into the in-memory buffer; Close finishes the encoding so
            // the buffer holds the complete file data.
            var imageDestination = ImageIO.CGImageDestination.Create(nsMutableData, ImageUTTypeFormat, 1);
            imageDestination.AddImage(CgImage, options);
            imageDestination.Close();

            using (nsMutableData)
            using (var nsDataStream = nsMutableData.AsStream())
            using (var outStream = file.Open(BrFileMode.OpenOrCreate))
            {
                nsDataStream.CopyTo(outStream);
                // Cuts the file at the end of the written data, so bytes left over from a longer
                // existing file do not remain.
                outStream.SetLength(outStream.Position);
            }
        }

        /// <summary>
        /// For TIFF the quality only chooses compression: 0 means none, any other value means LZW.
        /// Other formats get a lossy quality between 0 and 1.
        /// </summary>
        private ImageIO.CGImageDestinationOptions CreateImageDestinationOptions(BrImageFormat format, int quality)
        {
            var options = new ImageIO.CGImageDestinationOptions();
            if (format == BrImageFormat.TIFF)
            {
                // 1: Use no compression.
                // 5: Use LZW compression.
                Foundation.NSNumber compressionType;
                if (quality == 0)
                {
                    compressionType = new Foundation.NSNumber(1ul);
                }
                else
                {
                    compressionType = new Foundation.NSNumber(5ul);
                }
                options.TiffDictionary = new CGImagePropertiesTiff();
                options.TiffDictionary.Dictionary.SetValueForKey(compressionType, ImageIO.CGImageProperties.TIFFCompression);
            }
            else
            {
                float lossyCompressionQuality;
                // A quality below 0 becomes 0; a value inside 0..100 is divided by 100, so the
                // default 80 gives 0.8.
                if (quality < 0)
                    lossyCompressionQuality = 0;
                else if (quality > 100)
                    lossyCompressionQuality = 100.0f;
                else
                    lossyCompressionQuality = quality / 100.0f;

                options.LossyCompressionQuality = lossyCompressionQuality;
            }
            return options;
        }

        public override void Dispose()
        {
            if (CgImage != null)
                CgImage.Dispose();
        }

        /// <summary>
        /// 8 bits per channel, 4 bytes per pixel, big-endian 32-bit words with premultiplied alpha
        /// first, so each pixel is stored in memory as A, R, G, B.
        /// </summary>
        internal static class CommonParams
        {
            public const CGBitmapFlags ImageBitmapFlags = CGBitmapFlags.ByteOrder32Big | CGBitmapFlags.PremultipliedFirst;
            /// <summary>
            /// A new generic RGB colour space is created on each access.
            /// </summary>
            public static CGColorSpace ColorSpace => CGColorSpace.CreateGenericRgb();
            public const int BitsPerComponent = 8;
            public const int BytesPerPixel = 4;
            public const int BitsPerPixel = 32;
        }
    }
}
