/*
 * Declares the platform-neutral image contract for drawing, pixel access and saving. It also
 * declares Apple-only drawing context and font contracts built on CoreGraphics types. The format
 * enum picks the encoding when SaveTo writes an image to a file.
 */
using System;

using Norvirex.IO;
using Norvirex.Common;
using Norvirex.Common.DeviceControl;

namespace Norvirex.Imaging
{
    /// <summary>
    /// 画像フォーマットのタイプを表します。
    /// </summary>
    public enum BrImageFormat
    {
        //
        // 概要:
        //     jpeg フォーマット
        JPEG = 0,
        //
        // 概要:
        //     PNG フォーマット
        PNG = 1,
        //
        // 概要:
        //     Bitmap フォーマット
        BMP = 2,
        //
        // 概要:
        //     Tiff フォーマット
        TIFF = 3
    }

    public interface IBrImage : IDisposable
    {
        int Width { get; }
        int Height { get; }
        /// <summary>
        /// The clip rectangle and colour matrix default to null, so a plain transformed draw needs
        /// only the image and the matrix.
        /// </summary>
        void DrawTransformedImage(IBrImage drawnImage, BrAffineMatrix affineMatrix, BrRectangle clipRect = null, BrColorMatrix colorMatrix = null);
        BrPixels GetPixels(BrPixels.BrColorFormat format = BrPixels.BrColorFormat.ARGB8888);
        BrPixels CreateGray8Pixels();
        object GetNativeImageObject();
        void Replace(IBrImage newImage);
        void ApplyColorEffect(BrColorEffect effect);
        /// <summary>
        /// Saving goes through IBrFileInfo rather than a path; quality defaults to 80.
        /// </summary>
        void SaveTo(IBrFileInfo file, BrImageFormat format, int quality = 80);
        int GetColorDepth();
        int GetColorDepth(BrPixels.BrColorFormat format);
    }

    /// <summary>
    /// Apple drawing context that works on AbstractAppleBrImage with CoreGraphics rectangles and
    /// transforms; SaveState and RestoreState are the pair around clip and transform changes.
    /// </summary>
    internal interface IAppleBrImageContext : IDisposable
    {
        void Draw(AbstractAppleBrImage drawnImage, CoreGraphics.CGRect rect);
        void SaveState();
        void RestoreState();
        void ClipToRect(CoreGraphics.CGRect rect);
        void ConcatCTM(CoreGraphics.CGAffineTransform matrix);
        /// <summary>
        /// Scale factors use NFloat to match the native floating-point width of CoreGraphics.
        /// </summary>
        void ScaleCTM(System.Runtime.InteropServices.NFloat xScale, System.Runtime.InteropServices.NFloat yScale);
        AbstractAppleBrImage GetImage();
        /// <summary>
        /// 指定した矩形のFill色をセットする
        /// </summary>
        /// <param name="color"></param>
        void SetFillColor(CoreGraphics.CGColor color);
        /// <summary>
        /// 四角形を描写
        /// </summary>
        /// <param name="rect"></param>
        void FillRect(CoreGraphics.CGRect rect);
        void SetShouldAntialias(bool shouldAntialias);
        void SetAllowsAntialiasing(bool allowsAntialiasing);
        /// <summary>
        /// 座標に文字を描写
        /// </summary>
        /// <param name="str">描写する文字</param>
        /// <param name="point">描写する文字の描写開始座標</param>
        /// <param name="font">描写する文字のフォントデータ</param>
        void DrawString(string str, CoreGraphics.CGPoint point, IBrFont font);
    }

    /// <summary>
    /// Font contract that hands out the native font object with its size and colour for DrawString.
    /// </summary>
    internal interface IBrFont
    {
        Object GetNativeFont();
        System.Runtime.InteropServices.NFloat GetFontSize();
        CoreGraphics.CGColor GetFontColor();
    }
}
