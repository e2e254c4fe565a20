/*
 * Supplies the macOS pieces that the Apple fax image creator base class needs: unwrapping and
 * wrapping CGImage objects, a drawing context sized in whole pixels, string measurement, and a
 * fixed black Arial font.
 */
using System;
using System.Runtime.InteropServices;

using CoreGraphics;

namespace Norvirex.Imaging
{
    internal class MacBrFaxImageCreator : AbstractAppleBrFaxImageCreator
    {
        protected override CoreGraphics.CGImage GetCGImage(IBrImage image)
        {
            return image.GetNativeImageObject() as CGImage;
        }

        protected override IBrImage CreateBrImage(CoreGraphics.CGImage cgimage)
        {
            return new MacBrImage(cgimage);
        }

        protected override IAppleBrImageContext CreateImageContext(CoreGraphics.CGSize size)
        {
            // The casts truncate, so a size of 612.9 by 792.5 yields a context of 612 by 792.
            return new MacBrImageContext((int)size.Width, (int)size.Height);
        }

        protected override CoreGraphics.CGSize GetSizeFromString(string str, IBrFont font)
        {
            return str.GetSize(font);
        }

        protected override IBrFont CreateFaxTextFont()
        {
            return new MacFaxTextFont();
        }

        private class MacFaxTextFont : IBrFont
        {
            private const float PixelsPerEm = 16.000000F;
            private const float FontSizeOf1Em = 16.000000F;

            public object GetNativeFont()
            {
                return CoreGraphics.CGFont.CreateWithFontName(_fontName);
            }

            private readonly string _fontName = "Arial";
            

            public NFloat GetFontSize()
            {
                CoreGraphics.CGFont font = CoreGraphics.CGFont.CreateWithFontName(_fontName);
                // Scales the font so that its ascent plus descent spans 30 units. The 16s cancel
                // out, leaving 30 * UnitsPerEm / (|Descent| + |Ascent|). With an ascent plus
                // descent of 1.2 em, that gives 16 / 19.2 * 30 = 25.
                float realFontSizeOf1Em = (float)(Math.Abs(font.Descent) + Math.Abs(font.Ascent)) / (float)font.UnitsPerEm * FontSizeOf1Em;
                return (NFloat)(FontSizeOf1Em / realFontSizeOf1Em * 30f);
            }

            public CGColor GetFontColor()
            {
                return new CGColor(0.000000f, 0.000000f, 0.000000f);
            }
        }
    }
}
