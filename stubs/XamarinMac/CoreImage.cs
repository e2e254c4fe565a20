// Plain stand-in for the macOS binding CoreImage: an image wrapper and the colour-matrix filter, computed on the CPU.
using System;
using CoreGraphics;
using Foundation;

namespace CoreImage
{
    public class CIImage : NSObject
    {
        internal readonly CGImage Image;

        public CIImage(CGImage image) { Image = image; }

        public CGRect Extent => new CGRect(0, 0, Image.Width, Image.Height);
    }

    public class CIVector : NSObject
    {
        public CIVector(nfloat x, nfloat y, nfloat z, nfloat w)
        {
            X = x; Y = y; Z = z; W = w;
        }

        public nfloat X { get; }
        public nfloat Y { get; }
        public nfloat Z { get; }
        public nfloat W { get; }
    }

    public abstract class CIFilter : NSObject
    {
        public CIImage InputImage { get; set; }

        public abstract CIImage OutputImage { get; }
    }

    /// <summary>Each output channel is its vector dotted with (r, g, b, a) plus its bias, on straight values in 0..1.</summary>
    public class CIColorMatrix : CIFilter
    {
        public CIVector RVector { get; set; } = new CIVector(1, 0, 0, 0);
        public CIVector GVector { get; set; } = new CIVector(0, 1, 0, 0);
        public CIVector BVector { get; set; } = new CIVector(0, 0, 1, 0);
        public CIVector AVector { get; set; } = new CIVector(0, 0, 0, 1);
        public CIVector BiasVector { get; set; } = new CIVector(0, 0, 0, 0);

        public override CIImage OutputImage
        {
            get
            {
                if (InputImage == null)
                    return null;
                var image = InputImage.Image;
                var argb = image.ToStraightArgb();
                for (var i = 0; i < argb.Length; i += 4)
                {
                    double a = argb[i] / 255.0, r = argb[i + 1] / 255.0, g = argb[i + 2] / 255.0, b = argb[i + 3] / 255.0;
                    argb[i] = Apply(AVector, BiasVector.W, r, g, b, a);
                    argb[i + 1] = Apply(RVector, BiasVector.X, r, g, b, a);
                    argb[i + 2] = Apply(GVector, BiasVector.Y, r, g, b, a);
                    argb[i + 3] = Apply(BVector, BiasVector.Z, r, g, b, a);
                }
                return new CIImage(CGImage.FromStraightArgb((int)image.Width, (int)image.Height, argb));
            }
        }

        static byte Apply(CIVector v, nfloat bias, double r, double g, double b, double a) =>
            (byte)Math.Round(Math.Clamp(v.X * r + v.Y * g + v.Z * b + v.W * a + bias, 0, 1) * 255);
    }

    /// <summary>Renders images in the bit layout of the bitmap context it was made from.</summary>
    public class CIContext : NSObject
    {
        readonly CGBitmapContext target;

        CIContext(CGBitmapContext target) { this.target = target; }

        /// <summary>
        /// A context that is not a bitmap context leaves the target null in this stub, so
        /// CreateCGImage falls back to 8-bit device RGB, big-endian premultiplied-first pixels;
        /// Core Image accepts any CGContext.
        /// </summary>
        public static CIContext FromContext(CGContext context) => new CIContext(context as CGBitmapContext);

        public CGImage CreateCGImage(CIImage image, CGRect fromRect)
        {
            int width = (int)fromRect.Width, height = (int)fromRect.Height;
            var bitsPerComponent = target?.BitsPerComponent ?? 8;
            var colorSpace = target?.ColorSpace ?? CGColorSpace.CreateDeviceRGB();
            var flags = target?.BitmapInfo ?? (CGBitmapFlags.ByteOrder32Big | CGBitmapFlags.PremultipliedFirst);
            var bytesPerPixel = target == null ? 4 : (int)target.BitsPerPixel / 8;
            using (var context = new CGBitmapContext(null, width, height, bitsPerComponent, width * bytesPerPixel, colorSpace, flags))
            {
                context.DrawImage(new CGRect(-fromRect.X, -fromRect.Y, image.Extent.Width, image.Extent.Height), image.Image);
                return context.ToImage();
            }
        }
    }
}
