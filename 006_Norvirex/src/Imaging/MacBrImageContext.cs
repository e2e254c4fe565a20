/*
 * Puts a top-left-origin drawing API over a CoreGraphics bitmap context, whose own origin is
 * bottom-left. Rectangle fills, clips, image draws and text positions are flipped against the
 * context height before they reach CoreGraphics; the other calls pass straight through. Results
 * are read back as MacBrImage snapshots. Helper extensions measure strings with CoreText and copy
 * affine transforms.
 */
using AppKit;
using CoreGraphics;

namespace Norvirex.Imaging
{
    internal class MacBrImageContext : IAppleBrImageContext
    {
        CGBitmapContext _cgcontext;

        /// <summary>
        /// The context allocates its own pixel buffer in the MacBrImage.CommonParams layout, with a
        /// stride of width*4 bytes.
        /// </summary>
        public MacBrImageContext(int width, int height)
        {
            _cgcontext = new CGBitmapContext(null,
                width, height, MacBrImage.CommonParams.BitsPerComponent, width * MacBrImage.CommonParams.BytesPerPixel, MacBrImage.CommonParams.ColorSpace, MacBrImage.CommonParams.ImageBitmapFlags);
        }

        /// <summary>
        /// Draws the image inside a saved graphics state, so the caller's transform and other state
        /// are restored afterwards.
        /// </summary>
        public void Draw(AbstractAppleBrImage image, CGRect drawRectOnContext)
        {
            // 作画用transform行列を生成
            _cgcontext.SaveState();
            // Cancels the current CTM with its inverse and then applies a matrix that combines
            // that CTM with two Y flips, one about the image height and one about the context
            // height, so the image lands in the same top-left coordinates used by FillRect and
            // ClipToRect.
            var matrixContext2World = _cgcontext.GetCTM().Copy();
            _cgcontext.ConcatCTM(matrixContext2World.Invert());
            var matrixInversionY = CGAffineTransform.MakeIdentity();
            matrixInversionY.Scale(1, -1);
            matrixInversionY.Translate(0, image.Height);
            matrixInversionY.Multiply(matrixContext2World);
            matrixInversionY.Scale(1, -1);
            matrixInversionY.Translate(0, _cgcontext.Height);
            _cgcontext.ConcatCTM(matrixInversionY);
            _cgcontext.DrawImage(drawRectOnContext, (CGImage)image.GetNativeImageObject());
            _cgcontext.RestoreState();
        }

        public void SaveState()
        {
            _cgcontext.SaveState();
        }

        public void RestoreState()
        {
            _cgcontext.RestoreState();
        }

        /// <summary>
        /// Converts a top-left rectangle to CoreGraphics coordinates: with context height 100, a
        /// rect at y 10 and height 20 becomes y = 100 - 30 = 70.
        /// </summary>
        public void ClipToRect(CGRect rect)
        {
            CGRect clipingOnWorld = new CGRect(rect.Location, rect.Size);
            clipingOnWorld.Y = _cgcontext.Height - (rect.Y + rect.Height);
            _cgcontext.ClipToRect(clipingOnWorld);
        }

        public void ConcatCTM(CGAffineTransform matrix)
        {
            _cgcontext.ConcatCTM(matrix);
        }

        public void ScaleCTM(nfloat xScale, nfloat yScale)
        {
            _cgcontext.ScaleCTM(xScale, yScale);
        }

        /// <summary>
        /// Returns a snapshot of the current pixels; later drawing on this context does not change
        /// the returned image.
        /// </summary>
        public AbstractAppleBrImage GetImage()
        {
            return new MacBrImage(_cgcontext.ToImage());
        }

        public void Dispose()
        {
            _cgcontext.Dispose();
        }

        public void SetFillColor(CGColor color)
        {
            _cgcontext.SetFillColor(color);
        }

        /// <summary>
        /// Uses the same Y flip as ClipToRect before filling with the current fill colour.
        /// </summary>
        public void FillRect(CGRect rect)
        {
            CGRect fillRectOnContext = new CGRect(rect.Location, rect.Size);
            fillRectOnContext.Y = _cgcontext.Height - (rect.Y + rect.Height);
            _cgcontext.FillRect(fillRectOnContext);
        }

        public void SetShouldAntialias(bool shouldAntialias)
        {
            _cgcontext.SetShouldAntialias(shouldAntialias);
        }

        public void SetAllowsAntialiasing(bool allowsAntialiasing)
        {
            _cgcontext.SetAllowsAntialiasing(allowsAntialiasing);
        }

        /// <summary>
        /// point is the top-left of the text. Adding the ascent moves it to the baseline, the CTM
        /// maps it to device space, and the result is flipped against the context height. It also
        /// replaces the current fill colour with the font's colour.
        /// </summary>
        public void DrawString(string str, CGPoint point, IBrFont font)
        {
            var macfont = font.GetNativeFont() as CGFont;
            // Selects the font by the CGFont's full name at the font size, with MacRoman text
            // encoding.
            _cgcontext.SelectFont(macfont.FullName, font.GetFontSize(), CGTextEncoding.MacRoman);
            _cgcontext.SetFillColor(font.GetFontColor());
            _cgcontext.SetTextDrawingMode(CGTextDrawingMode.Fill);
            var ctm = _cgcontext.GetCTM();
            var ascentSize = GetAscentSize(font);
            var scale = ctm.TransformSize(new CGSize(1, 1));
            // topMargine is the space between the cap height and the ascent. The correction is
            // zero when the CTM scale is 1; with a vertical scale of 2 and topMargine 4 it is (0.5
            // - 1) * 4 = -2.
            var topMargine = ascentSize - GetCapHeightSize(font);
            var baseMargine = new CGSize((1 / scale.Width - 1) * topMargine,
                                         (1 / scale.Height - 1) * topMargine);
            // The transformed Y is truncated to an int before the flip against the context height.
            var pointOnWorld = ctm.TransformPoint(new CGPoint(point.X, point.Y + ascentSize));
            _cgcontext.ShowTextAtPoint(pointOnWorld.X + baseMargine.Width,
                                       _cgcontext.Height - (int)pointOnWorld.Y + baseMargine.Height,
                                       str);
        }

        /// <summary>
        /// Ascent in font units converted to points: for an ascent of 1900, 2048 units per em and
        /// size 16, this gives about 14.84.
        /// </summary>
        private nfloat GetAscentSize(IBrFont font)
        {
            var macfont = font.GetNativeFont() as CGFont;
            return (nfloat)((float)System.Math.Abs(macfont.Ascent) / (float)macfont.UnitsPerEm) * font.GetFontSize();
        }

        private nfloat GetCapHeightSize(IBrFont font)
        {
            var macfont = font.GetNativeFont() as CGFont;
            return (nfloat)((float)System.Math.Abs(macfont.CapHeight) / (float)macfont.UnitsPerEm) * font.GetFontSize();
        }
    }

    /// <summary>
    /// GetSize measures a string with a CoreText font built from the CGFont's full name and size;
    /// Copy returns identity multiplied by the source matrix, which equals the source.
    /// </summary>
    internal static class MacBrImageExtensions
    {
        /// <summary>現状の解像度(px/pt = dpi/72)でのサイズを求める</summary>
        internal static CGSize GetSize(this string str, Norvirex.Imaging.IBrFont font)
        {
            var nsstr = new Foundation.NSString(str);
            var ctfont = new CoreText.CTFont((font.GetNativeFont() as CGFont).FullName, font.GetFontSize());
            var stringAttributes = new Foundation.NSDictionary(AppKit.NSStringAttributeKey.Font, ctfont);
            return nsstr.StringSize(stringAttributes);
        }

        internal const float PixelsPerEm = 16.0f;
        
        internal static CGAffineTransform Copy(this CGAffineTransform src)
        {
            CGAffineTransform dst = CGAffineTransform.MakeIdentity();
            dst.Multiply(src);
            return dst;
        }
    }
}
