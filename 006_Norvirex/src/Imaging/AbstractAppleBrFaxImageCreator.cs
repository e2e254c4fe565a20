/*
 * Turns a base fax image into a pure black-and-white copy and renders a one-line fax header strip,
 * using CoreGraphics for the pixel and drawing work. Subclasses provide the platform pieces:
 * conversion between IBrImage and CGImage, creation of a drawing context, the text font and string
 * measuring. Binarization copies the source pixel bytes, rewrites every 4-byte pixel as opaque
 * black or white, and wraps the bytes in a new CGImage with the source's geometry and bitmap info.
 * The header is drawn white-filled with three black, non-antialiased text runs and returned with
 * its pixel height.
 */
using System;
using System.Linq;
using Norvirex.IO;
using CoreGraphics;

namespace Norvirex.Imaging
{
    internal abstract class AbstractAppleBrFaxImageCreator : AbstractBrFaxImageCreator
    {        
        /// <summary>IBrImageからCGImageに変換する</summary>
        protected abstract CGImage GetCGImage(IBrImage image);
        /// <summary>CGImageからIBrImageに変換する</summary>
        protected abstract IBrImage CreateBrImage(CGImage cgimage);
        /// <summary>IAppleBrImageContextを描画可能なサイズで作成する</summary>
        protected abstract IAppleBrImageContext CreateImageContext(CGSize size);
        /// <summary>指定されたフォントでstrが描いたときのサイズを返す</summary>
        protected abstract CGSize GetSizeFromString(string str, IBrFont font);
        /// <summary>FAX文章画像の描画に使用するフォントを返却する</summary>
        protected abstract IBrFont CreateFaxTextFont();

        /// <summary>
        /// Accepts only 32-bit, 8-bit-per-channel layouts. Any other colour format throws
        /// ArgumentException before the pixels are read.
        /// </summary>
        protected override IBrImage CreateSimpleBinarizedFaxImage(IBrImage faxBaseImage, int bwThreshold)
        {
            using (var faxBaseCGImage = GetCGImage(faxBaseImage))
            {
                var width = (int)faxBaseCGImage.Width;
                var height = (int)faxBaseCGImage.Height;
                var bitsPerComponent = (int)faxBaseCGImage.BitsPerComponent;
                var bitsPerPixel = (int)faxBaseCGImage.BitsPerPixel;
                var bytesPerRow = (int)faxBaseCGImage.BytesPerRow;
                var colorSpace = faxBaseCGImage.ColorSpace;
                var bitmapInfo = faxBaseCGImage.BitmapInfo;
                var shouldInterpolate = faxBaseCGImage.ShouldInterpolate;
                var intent = faxBaseCGImage.RenderingIntent;

                var alphaType = AbstractAppleBrImage.BrColorAlphaType.Normal;
                bool premultiplied = (alphaType == AbstractAppleBrImage.BrColorAlphaType.Premultiplied);
                var colorFormat = AbstractAppleBrImage.GetColorFormat(faxBaseCGImage, ref alphaType);
                int horStep, ptr, gap;
                // horStep is where the three colour bytes start inside a pixel and ptr is where
                // the alpha byte is: alpha-first layouts use alpha at byte 0 and colour at 1..3,
                // alpha-last layouts use colour at 0..2 and alpha at 3.
                switch (colorFormat)
                {
                    case BrPixels.BrColorFormat.ARGB8888:
                    case BrPixels.BrColorFormat.ABGR8888:
                        horStep = 1;
                        ptr = 0;
                        break;
                    case BrPixels.BrColorFormat.BGRA8888:
                    case BrPixels.BrColorFormat.RGBA8888:
                        horStep = 0;
                        ptr = 3;
                        break;
                    default:
                        throw new ArgumentException("arg faxBaseImage has unsupported ColorFormat: " + colorFormat.ToString());
                }

                // CopyData gives a copy of the pixel bytes, so the loop below edits this array and
                // not the source image.
                byte[] imageDataArray;
                using (var pix = faxBaseCGImage.DataProvider)
                using (var data = pix.CopyData())
                {
                    imageDataArray = data.ToArray();
                }
                // Comparing max+min against twice the threshold is the same as comparing the
                // average of the brightest and darkest channel against bwThreshold, with no
                // division.
                gap = bwThreshold * 2;

                for (var yIndex = 0; yIndex < height; yIndex++)
                {
                    // Walks each row in 4-byte steps up to bytesPerRow, so any row padding beyond
                    // width*4 bytes is processed as pixels too.
                    for (var xIndex = 0; xIndex < bytesPerRow; xIndex += 4)
                    {
                        var start = yIndex * bytesPerRow + xIndex;

                        var alphaBytesIndex = start + ptr;
                        var rBytesIndex = start + horStep + 0;
                        var gBytesIndex = start + horStep + 1;
                        var bBytesIndex = start + horStep + 2;

                        byte a = imageDataArray[alphaBytesIndex];
                        byte r = imageDataArray[rBytesIndex];
                        byte g = imageDataArray[gBytesIndex];
                        byte b = imageDataArray[bBytesIndex];

                        // Only the largest and smallest channel are used and all three colour
                        // bytes get the same value, so it does not matter whether the layout is
                        // RGB or BGR order.
                        var max = r > g ? r : g;
                        max = max > b ? max : b;
                        var min = r < g ? r : g;
                        min = min < b ? min : b;

                        // When premultiplied is true the threshold is scaled by the alpha byte,
                        // otherwise it is gap itself.
                        int th;
                        if (premultiplied)
                            th = gap * a;
                        else
                            th = gap;

                        // Example with bwThreshold 128 (gap 256): pixel 200,50,10 gives 200+10=210
                        // < 256, so it becomes black; pixel 255,255,255 gives 510, so it becomes
                        // white. Alpha is set to 0xFF in both cases, so the result is fully
                        // opaque.
                        if (max + min < th)
                        {
                            imageDataArray[alphaBytesIndex] = 0xFF;
                            imageDataArray[rBytesIndex] = 0x00;
                            imageDataArray[gBytesIndex] = 0x00;
                            imageDataArray[bBytesIndex] = 0x00;
                        }
                        else
                        {
                            imageDataArray[alphaBytesIndex] = 0xFF;
                            imageDataArray[rBytesIndex] = 0xFF;
                            imageDataArray[gBytesIndex] = 0xFF;
                            imageDataArray[bBytesIndex] = 0xFF;
                        }
                    }
                }
                // The new image reuses the source's width, height, bit depths, row stride, colour
                // space and bitmap info, so the edited bytes are read with the same layout they
                // were read from.
                var newPix = new CGDataProvider(imageDataArray, 0, imageDataArray.Length);
                var newImagePiece = new CGImage(width, height, bitsPerComponent, bitsPerPixel, bytesPerRow, colorSpace, bitmapInfo, newPix, null, shouldInterpolate, intent);
                return CreateBrImage(newImagePiece);
            }
        }

        /// <summary>
        /// Returns the header image and its height in pixels. The height is 30 scaled by fontScaleY
        /// and truncated, for example 2.0 gives 60.
        /// </summary>
        protected override Tuple<IBrImage, float> CreateCustomHeader(int width, BrFaxImageHeaderInfo headerInfo, float fontScaleY)
        {
            int headerHeight = (int)(30 * fontScaleY);
            var rect = new CGRect(0f, 0f, width, headerHeight);
            AbstractAppleBrImage newImage;
            using (var imageContext = CreateImageContext(rect.Size))
            {
                // The white fill is done before any scaling, so it covers the full width by
                // headerHeight strip.
                imageContext.SetFillColor(White);
                imageContext.FillRect(rect);

                // Only the vertical axis is scaled, so the x positions computed from width below
                // stay in image pixels.
                if(fontScaleY != 1.0f)
                    imageContext.ScaleCTM(1, fontScaleY);

                var font = CreateFaxTextFont();

                imageContext.SetFillColor(Black);
                // With antialiasing off the glyph edges are not blended, so text pixels stay pure
                // black on white.
                imageContext.SetShouldAntialias(false);
                imageContext.SetAllowsAntialiasing(false);

                nfloat marginX = 0;
                nfloat posX;
                nfloat posY = 0;
                {
                    // The date and address string is drawn left-aligned at marginX.
                    string dateAddress_Id = CreateDateAndIdString(headerInfo);
                    posX = marginX;
                    imageContext.DrawString(dateAddress_Id, new CGPoint(posX, posY), font);
                }
                {
                    string sender = headerInfo.SenderName;
                    var senderTSize = GetSizeFromString(sender, font);
                    // Centres the sender name: for width 1728 and a text width of 200 the text
                    // starts at x = 764.
                    posX = (width - (float)senderTSize.Width) / 2f;
                    imageContext.DrawString(sender, new CGPoint(posX, posY), font);
                }
                {
                    string pageCounter = headerInfo.Page;
                    var pageCounterSize = GetSizeFromString(pageCounter, font);
                    // Right-aligns the page counter so its end sits marginX from the right edge.
                    posX = width - ((float)pageCounterSize.Width + marginX);
                    imageContext.DrawString(pageCounter, new CGPoint(posX, posY), font);
                }

                newImage = imageContext.GetImage();
            }
            // The context's image is rewrapped through the environment's image factory from its
            // native object, and the height goes back as a float for the caller.
            return new Tuple<IBrImage, float>(Norvirex.Environment.Current.ImageFactory.CreateImageObject(newImage.GetNativeImageObject()), headerHeight);
        }

        /// <summary>
        /// Builds a leading space, the date, a run of spaces, then the sender address.
        /// </summary>
        private string CreateDateAndIdString(BrFaxImageHeaderInfo headerInfo)
        {
            return " " + headerInfo.Date + "        " + headerInfo.SenderAddress;
        }

        /// <summary>
        /// Opaque RGB white and black used for the header background and text.
        /// </summary>
        readonly CGColor White = new CGColor(1.0f, 1.0f, 1.0f);
        readonly CGColor Black = new CGColor(0.0f, 0.0f, 0.0f);
    }

}
