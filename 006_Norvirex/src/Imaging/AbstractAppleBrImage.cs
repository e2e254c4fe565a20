/*
 * Implements the shared image operations for Apple-platform images on top of abstract hooks that
 * subclasses supply: the backing CGImage, CIImage and size, a drawing-context factory, and
 * conversion of CoreGraphics or CoreImage results back into an instance. DrawTransformedImage can
 * run the drawn image through a CoreImage color matrix. It then composites that image over this
 * one in a fresh context and hands the result to Replace. GetPixels and ApplyColorEffect copy the
 * CGImage bytes into a managed array and ask GetColorFormat where each channel of a 32-bit pixel
 * sits. GetPixels then repacks the bytes into the requested layout, while ApplyColorEffect adjusts
 * them and rebuilds a CGImage with the same format. The paths that change the image end in
 * Replace, which by its contract takes ownership of the new image.
 */
using Norvirex.IO;
using Norvirex;
using CoreGraphics;
using CoreImage;
using System;
using System.Runtime.InteropServices;

namespace Norvirex.Imaging
{
    /// <summary>
    /// Abstract class for implementing Apple-specific Image.<br/>
    /// Apple have two image classes.<br/>
    ///  * CGContext: Low-Level Image. High performance but limited filters.
    ///  * CIImage:   High-Level Image. Slower performance but available many filters.
    /// It is not realized at at once in the this class,
    /// after a method is called, it is realized if neccesary.
    /// <br/>
    /// The this class cannot be instantiate directly.
    /// Use in class AppleCGImage or class AppleCIImage inherit this class.
    /// </summary>
    internal abstract class AbstractAppleBrImage : IBrImage
    {
        /// <summary>
        /// background color of Grayscale
        /// </summary>
        private const byte BackGroundGrayscaleColor = 0xff;

        /// <summary>
        /// This class is constructor methods for inherit classes.
        /// </summary>
        protected AbstractAppleBrImage() { }

        /// <summary>
        /// Obtains a CGImage.<br/>
        /// Usually, need not to clear CGImage is to be held within the class.<br/>
        /// When the CGImage is received from a CIContext, need to call CGImage.Dispose() for release.
        /// </summary>
        /// <returns>CGImage instance</returns>
        protected abstract CGImage GetCGImage();

        /// <summary>
        /// Obtains a CIImage.<br/>
        /// When CIImage is not is to be held within the class,
        /// it returns null.
        /// </summary>
        /// <returns>CIImage instance</returns>
        protected abstract CIImage GetCIImage();

        /// <summary>
        /// Obtains a CGSize
        /// </summary>
        /// <returns>CGSize instance</returns>
        protected abstract CGSize GetCGSize();

        /// <summary>
        /// Creates and obtains a IAppleBrImageContext with the same attribute of the image.
        /// </summary>
        /// <returns>IAppleBrImageContext instance</returns>
        protected abstract IAppleBrImageContext CreateImageContext();

        /// <summary>
        /// Converts a specified CIImage to this class.
        /// Disposing of a CIImage instance specified by arg, is done by the caller.
        /// </summary>
        /// <param name="ciImage">CIImage instance</param>
        /// <returns>instance of this class object</returns>
        protected abstract AbstractAppleBrImage ConvertImage(CIImage ciImage);

        /// <summary>
        /// Converts a specified CGImage to this class.
        /// Disposing of a CGImage instance specified by arg, is done by the caller.
        /// </summary>
        /// <param name="cgImage">CGImage instance</param>
        /// <returns>instance of this class object</returns>
        protected abstract AbstractAppleBrImage ConvertImage(CGImage cgImage);

        #region IBrImage implements
        /// <summary>
        /// Gets a image width size as pixel.
        /// </summary>
        /// <value>image width (pixel)</value>
        public abstract int Width { get; }

        /// <summary>
        /// Gets a image height size as pixel.
        /// </summary>
        /// <value>image height (pixel)</value>
        public abstract int Height { get; }

        /// <summary>
        /// Disposing of this class.<br/>
        /// Call when M#aking this instance unnecessary
        /// </summary>
        public abstract void Dispose();

        /// <summary>
        /// gets native Image objescr.<br/>
        /// In AppleImage, returns CGImage or CIImage.
        /// </summary>
        /// <returns>Native image object</returns>
        public abstract object GetNativeImageObject();

        /// <summary>
        /// Reproduction of a image instance with the same attribute of a specified image.
        /// When this method is ended, arg newImage will be disposed by the method.
        /// </summary>
        /// <param name="newImage">image instance of IBrImage</param>
        public abstract void Replace(IBrImage newImage);

        /// <summary>
        /// Saves the image to a specified file.
        /// </summary>
        /// <param name="file">destination file</param>
        /// <param name="format">image format</param>
        /// <param name="quality">image quality</param>
        public abstract void SaveTo(IBrFileInfo file, BrImageFormat format, int quality = 80);

        /// <summary>
        /// Drawing of an image made graphics conversion.
        /// If the image is CIImage, clipRect was ignored. 
        /// colorMartix has is valid if Apple platform. On linux, it is ignored.
        /// if colorMatrix is null, it is treated as identical transformation.
        /// </summary>
        /// <param name="drawnImage"></param>
        /// <param name="affineMatrix"></param>
        /// <param name="clipRect"></param>
        /// <param name="colorMatrix"></param>
        public void DrawTransformedImage(IBrImage drawnImage, BrAffineMatrix affineMatrix,
                BrRectangle clipRect = null, BrColorMatrix colorMatrix = null)
        {
            // The cast requires every IBrImage passed here to derive from this class; any other
            // implementation throws InvalidCastException before anything is drawn.
            var afterImage = (AbstractAppleBrImage)drawnImage;
            // The size is read before any color conversion, so the draw rectangle is based on the
            // drawn image's own dimensions.
            var size = afterImage.GetCGSize();
            // Set only when afterImage has been replaced by a new instance from ConvertImage, so
            // that only this copy is disposed at the end and the caller's drawnImage stays alive.
            var isAfterConverted = false;

            // The drawn image is placed at the origin in its own coordinates; where it lands on
            // this image is decided by the transform concatenated just before drawing.
            var drawnImageRect = new CGRect(new CGPoint(0, 0), size);
            // The fields map in order onto CGAffineTransform(xx, yx, xy, yy, x0, y0), so the
            // result has the same meaning as BrAffineMatrix.TransformPoints: x' = A·x + C·y + Tx
            // and y' = B·x + D·y + Ty.
            var afAffineMatrix = new CGAffineTransform((nfloat)affineMatrix.A,
                    (nfloat)affineMatrix.B,
                    (nfloat)affineMatrix.C,
                    (nfloat)affineMatrix.D,
                    (nfloat)affineMatrix.Tx,
                    (nfloat)affineMatrix.Ty);
            // Assigned from GetImage inside the context block and passed to Replace after the
            // context has been disposed.
            IBrImage newImage;
            
            //If a color matrix exists, gets a CGImage of a after image from it.
            if (colorMatrix != null)
            {
                // CoreImage filters need a CIImage; a subclass without one returns null here, and
                // in that case the CIImage is wrapped around the CGImage below.
                var ciImage = afterImage.GetCIImage();
                // True only when the CIImage is created here; an image returned by GetCIImage
                // belongs to afterImage and must not be disposed by this method.
                var isCIImageCreated = ciImage == null;
                if (ciImage == null)
                {
                    ciImage = new CIImage(afterImage.GetCGImage());
                }

                // This using disposes the input CIImage once the filter output has been taken, when
                // it was created here; the variable is reassigned to the output inside the block.
                using (isCIImageCreated ? ciImage : null)
                {
                    // CIColorMatrix computes each output channel as the dot product of the input
                    // RGBA with one row vector plus the matching bias component, on values in
                    // 0..1. For example, VectorR = {0.5, 0, 0, 0, 0.1} turns a red input of 0.8
                    // into 0.5·0.8 + 0.1 = 0.5.
                    var colorMat = new CIColorMatrix();
                    // Elements 0 to 3 of each row are the weights of input R, G, B and A, and the
                    // row given to RVector decides output red.
                    colorMat.RVector = new CIVector(
                        (nfloat)colorMatrix.VectorR[0],
                        (nfloat)colorMatrix.VectorR[1],
                        (nfloat)colorMatrix.VectorR[2],
                        (nfloat)colorMatrix.VectorR[3]);
                    colorMat.GVector = new CIVector(
                        (nfloat)colorMatrix.VectorG[0],
                        (nfloat)colorMatrix.VectorG[1],
                        (nfloat)colorMatrix.VectorG[2],
                        (nfloat)colorMatrix.VectorG[3]);
                    colorMat.BVector = new CIVector(
                        (nfloat)colorMatrix.VectorB[0],
                        (nfloat)colorMatrix.VectorB[1],
                        (nfloat)colorMatrix.VectorB[2],
                        (nfloat)colorMatrix.VectorB[3]);
                    colorMat.AVector = new CIVector(
                        (nfloat)colorMatrix.VectorA[0],
                        (nfloat)colorMatrix.VectorA[1],
                        (nfloat)colorMatrix.VectorA[2],
                        (nfloat)colorMatrix.VectorA[3]);
                    // The fifth element of each row is its constant term, so the bias is assembled
                    // column-wise from index 4 of the R, G, B and A rows. The BrColorMatrix
                    // constructor checks that every vector holds five elements.
                    colorMat.BiasVector = new CIVector(
                        (nfloat)colorMatrix.VectorR[4],
                        (nfloat)colorMatrix.VectorG[4],
                        (nfloat)colorMatrix.VectorB[4],
                        (nfloat)colorMatrix.VectorA[4]);
                    colorMat.InputImage = ciImage;

                    // The filter output is captured here, before the block ends, and from this
                    // point ciImage refers to the filtered image that the rest of the method
                    // draws.
                    ciImage = colorMat.OutputImage;
                }

                // The output CIImage is disposed once ConvertImage returns, because ConvertImage
                // leaves disposal of its argument to the caller; the converted instance is then
                // owned by this method.
                using (ciImage)
                {
                    afterImage = ConvertImage(ciImage);
                    isAfterConverted = true;
                }
            }
            
            //Creates a new context.
            var newContext = CreateImageContext();

            // The context has this image's attributes, and it is disposed when the block ends,
            // after the composite has been taken out with GetImage.
            using (newContext)
            {
                //Copyes the base image as background
                var fullRect = new CGRect(new CGPoint(0, 0), this.GetCGSize());
                // This image is drawn first across its full size as the background, and the drawn
                // image is painted over it, so the result is this image with the transformed image
                // on top. SaveState and RestoreState bracket the clip and the transform so that
                // both apply only to the second draw.
                newContext.Draw(this, fullRect);

                //Saves the context state
                newContext.SaveState();

                //Sets the clip area
                if (clipRect != null)
                {
                    // The clip is set before ConcatCTM, so clipRect is read in this image's
                    // untransformed coordinates, not in the drawn image's coordinates. Without a
                    // clipRect the drawn image may cover any part of the background.
                    var maskRect = new CGRect();
                    maskRect.X = (nfloat)clipRect.X;
                    maskRect.Y = (nfloat)clipRect.Y;
                    maskRect.Width = (nfloat)clipRect.Width;
                    maskRect.Height = (nfloat)clipRect.Height;
                    newContext.ClipToRect(maskRect);
                }

                //Concats the transform matrix
                newContext.ConcatCTM(afAffineMatrix);

                //Draws the extended image
                newContext.Draw(afterImage, drawnImageRect);

                //Restores the context states to restore the view area.
                newContext.RestoreState();

                // The image is taken after RestoreState, when both draws are complete in the
                // context.
                newImage = newContext.GetImage();
            }

            // Only the converted copy is disposed; the caller's drawnImage is left to the caller.
            if (isAfterConverted) { afterImage.Dispose(); }

            // Replace takes ownership of newImage and, per its contract, disposes it when it
            // finishes.
            this.Replace(newImage);
        }
        
        /// <summary>
        /// Gets PixelData sequence from the image.
        /// Index[0] is Alpha channel.
        /// After index[1] and each RGB 24bit(8bit * 3) color.
        /// Access to data of 32bit depths from outside.
        /// </summary>
        /// <param name="dstFormat">ColorFormat of return value</param>
        /// <returns>Pixel information of the image</returns>
        public BrPixels GetPixels(BrPixels.BrColorFormat dstFormat = BrPixels.BrColorFormat.ARGB8888)
        {
            // The pool drains autoreleased native objects created while the pixel data is read as
            // soon as the method leaves this block.
            using (var autoreleasePool = new Foundation.NSAutoreleasePool())
            {
                // Declared outside the try so that the finally block can drop the reference on
                // every exit.
                Byte[] pixelPtr = null;
                try
                {
                    // ret starts as the requested format but is overwritten with the source layout
                    // from GetColorFormat. From then on ret describes the source bytes and
                    // dstFormat describes the output.
                    var ret = dstFormat;
                    var dcft = BrColorAlphaType.Normal;

                    var cgImage = GetCGImage();
                    // pitch is the source row length in bytes, which can be larger than 4·Width
                    // when CoreGraphics pads rows, so every source offset is computed from it
                    // rather than from the width.
                    var pitch = (int)cgImage.BytesPerRow;
                    var tmpCGImageAlpha = BrColorAlphaType.Normal;
                    // GetColorFormat throws BadImageFormatException unless the image has 32 bits
                    // per pixel in one of four byte layouts, so every branch below can take four
                    // bytes per source pixel at offset pitch·y + 4·x.
                    ret = AbstractAppleBrImage.GetColorFormat(cgImage, ref tmpCGImageAlpha);
                    dcft = tmpCGImageAlpha;

                    using (var dataProvider = cgImage.DataProvider)
                    {
                        // The copy is a managed array, so the 32-bit branches can rewrite it in
                        // place and return it.
                        pixelPtr = dataProvider.CopyData().ToArray();
                    }
                    // r0..r3 are the byte offsets of A, R, G and B inside one source pixel, and
                    // n0..n3 are the offsets in the target layout. Converting between layouts is
                    // done by reading at the r offsets and writing at the n offsets.
                    var srcQIndex = BrPixels.QuantumIndex(ret);
                    var r0 = srcQIndex.A;
                    var r1 = srcQIndex.R;
                    var r2 = srcQIndex.G;
                    var r3 = srcQIndex.B;

                    var dstQIndex = BrPixels.QuantumIndex(dstFormat);
                    var n0 = dstQIndex.A;
                    var n1 = dstQIndex.R;
                    var n2 = dstQIndex.G;
                    var n3 = dstQIndex.B;

                    // Width and Height come from the subclass, while pitch and the bytes come from
                    // the CGImage; the loops rely on both describing the same image.
                    var rawWidth = this.Width;
                    var rawHeight = this.Height;

                    switch (dstFormat)
                    {
                        case BrPixels.BrColorFormat.BGRA8888:
                        case BrPixels.BrColorFormat.RGBA8888:
                        case BrPixels.BrColorFormat.ARGB8888:
                        case BrPixels.BrColorFormat.ABGR8888:
                            // The 32-bit targets reuse the source buffer and its pitch. Each loop
                            // reads all four source bytes before writing any of them, so moving
                            // channels within the same four bytes never overwrites a value that
                            // has not been read yet.
                            if (dcft == BrColorAlphaType.Premultiplied)
                            {
                                //Premultiplyingされたアルファの除去
                                //only 32 depths

                                for (var y = 0; y < rawHeight; y++)
                                {
                                    for (var x = 0; x < rawWidth; x++)
                                    {
                                        int pix = pitch * y + 4 * x;

                                        byte A_val = pixelPtr[pix + r0];
                                        // Undoes premultiplication by scaling each channel by
                                        // 255/A: a stored R of 64 with A = 128 becomes 64·255/128
                                        // = 127. A fully transparent pixel has no recoverable
                                        // color and becomes black.
                                        byte R_val = A_val > 0 ?
                                                (byte)(pixelPtr[pix + r1] * 255 / A_val)
                                                : (byte)0;
                                        byte G_val = A_val > 0 ?
                                                (byte)(pixelPtr[pix + r2] * 255 / A_val)
                                                : (byte)0;
                                        byte B_val = A_val > 0 ?
                                                (byte)(pixelPtr[pix + r3] * 255 / A_val)
                                                : (byte)0;
                                        pixelPtr[pix + n0] = A_val;
                                        pixelPtr[pix + n1] = R_val;
                                        pixelPtr[pix + n2] = G_val;
                                        pixelPtr[pix + n3] = B_val;
                                    }
                                }
                            }
                            else if (dcft == BrColorAlphaType.Skip)
                            {
                                //32bitImage の　余白を１に設定
                                for (var y = 0; y < rawHeight; y++)
                                {
                                    for (var x = 0; x < rawWidth; x++)
                                    {
                                        var pix = pitch * y + 4 * x;
                                        // With Skip the fourth byte is padding, not alpha, so
                                        // every output pixel gets an opaque alpha of 255.
                                        byte A = 255;
                                        byte R = pixelPtr[pix + r1];
                                        byte G = pixelPtr[pix + r2];
                                        byte B = pixelPtr[pix + r3];
                                        pixelPtr[pix + n0] = A;
                                        pixelPtr[pix + n1] = R;
                                        pixelPtr[pix + n2] = G;
                                        pixelPtr[pix + n3] = B;
                                    }
                                }
                            }
                            else if (dstFormat != ret)
                            {
                                // Straight alpha in a different layout only needs the channels
                                // reordered. When the alpha is straight and the layouts already
                                // match, no branch runs and the copied bytes are returned
                                // unchanged.
                                for (var y = 0; y < rawHeight; y++)
                                {
                                    for (var x = 0; x < rawWidth; x++)
                                    {
                                        var pix = pitch * y + 4 * x;

                                        byte A_val = pixelPtr[pix + r0];
                                        byte R_val = pixelPtr[pix + r1];
                                        byte G_val = pixelPtr[pix + r2];
                                        byte B_val = pixelPtr[pix + r3];
                                        pixelPtr[pix + n0] = A_val;
                                        pixelPtr[pix + n1] = R_val;
                                        pixelPtr[pix + n2] = G_val;
                                        pixelPtr[pix + n3] = B_val;
                                    }
                                }
                            }

                            // The returned pitch is the source pitch, so consumers must step rows
                            // by it rather than by 4·width.
                            return new BrPixels(pixelPtr, rawWidth, rawHeight, pitch, dstFormat);

                        case BrPixels.BrColorFormat.RGB888:
                        case BrPixels.BrColorFormat.BGR888:
                            // The RGB targets get a new, tightly packed buffer of three bytes per
                            // pixel with no row padding. Alpha is dropped, and only the n1..n3
                            // offsets of the target are written.
                            var pPtr = new byte[rawWidth * rawHeight * 3];

                            //pitch調整
                            var pitch2 = (int)rawWidth * 3;

                            // Premultiplied color already equals color·alpha, so compositing onto
                            // white only needs 255·(1 − alpha) added: A = 128 with a stored R of
                            // 64 gives 64 + 127 = 191. Opaque pixels are copied unchanged.
                            if (dcft == BrColorAlphaType.Premultiplied)
                            {
                                //Premultiplyingされたアルファの除去
                                int pix;
                                int pix2;
                                for (var y = 0; y < rawHeight; y++)
                                {
                                    var y2 = pitch * y;
                                    var y3 = pitch2 * y;
                                    for (var x = 0; x < rawWidth; x++)
                                    {
                                        pix = y2 + 4 * x;
                                        pix2 = y3 + 3 * x;

                                        if (pixelPtr[pix + r0] != 255)
                                        {
                                            var int2 = 255 * (1.0 - pixelPtr[pix + r0] / 255.0);
                                            pPtr[pix2 + n1] = (byte)(pixelPtr[pix + r1] + int2);
                                            pPtr[pix2 + n2] = (byte)(pixelPtr[pix + r2] + int2);
                                            pPtr[pix2 + n3] = (byte)(pixelPtr[pix + r3] + int2);
                                        }
                                        else
                                        {
                                            pPtr[pix2 + n1] = pixelPtr[pix + r1];
                                            pPtr[pix2 + n2] = pixelPtr[pix + r2];
                                            pPtr[pix2 + n3] = pixelPtr[pix + r3];
                                        }
                                    }
                                }
                            }
                            else if (dcft == BrColorAlphaType.Skip)
                            {
                                // Skip pixels carry no alpha, so their color bytes are copied as
                                // they are.
                                for (var y = 0; y < rawHeight; y++)
                                {
                                    for (var x = 0; x < rawWidth; x++)
                                    {
                                        var ptr_ = pitch * y + 4 * x;
                                        byte R_val = pixelPtr[ptr_ + r1];
                                        byte G_val = pixelPtr[ptr_ + r2];
                                        byte B_val = pixelPtr[ptr_ + r3];
                                        var ptr2_ = pitch2 * y + 3 * x;
                                        pPtr[ptr2_ + n1] = R_val;
                                        pPtr[ptr2_ + n2] = G_val;
                                        pPtr[ptr2_ + n3] = B_val;
                                    }
                                }
                            }
                            else
                            {
                                //白花切
                                for (var y = 0; y < rawHeight; y++)
                                {
                                    // Straight alpha is composited onto white as color·w + 255·(1
                                    // − w), with w = A/255: R = 100 with A = 51 gives 100·0.2 +
                                    // 255·0.8 = 224. DoubleToByte caps the result at 255.
                                    for (var x = 0; x < rawWidth; x++)
                                    {
                                        var pix = pitch * y + 4 * x;
                                        var weight = pixelPtr[pix + r0] / 255.0;
                                        byte R_val = weight < 0 ? (byte)0 : DoubleToByte(pixelPtr[pix + r1] * weight + 255.0 * (1.0 - weight));
                                        byte G_val = weight < 0 ? (byte)0 : DoubleToByte(pixelPtr[pix + r2] * weight + 255.0 * (1.0 - weight));
                                        byte B_val = weight < 0 ? (byte)0 : DoubleToByte(pixelPtr[pix + r3] * weight + 255.0 * (1.0 - weight));

                                        var pix2 = pitch2 * y + 3 * x;
                                        pPtr[pix2 + n1] = R_val;
                                        pPtr[pix2 + n2] = G_val;
                                        pPtr[pix2 + n3] = B_val;
                                    }
                                }
                            }

                            return new BrPixels(
                                pPtr,
                                rawWidth,
                                rawHeight,
                                pitch2,
                                dstFormat);

                        case BrPixels.BrColorFormat.Gray8:
                        case BrPixels.BrColorFormat.Gray8withPadding:
                            // Gray8withPadding allocates rows rounded up to a multiple of 4 bytes,
                            // and rows are written and reported at that padded pitch.
                            var gPtr = new Byte[(dstFormat == BrPixels.BrColorFormat.Gray8withPadding) ? this.GetStride(rawWidth, dstFormat) * rawHeight : rawWidth * rawHeight];
                            // For width 5 the Gray8withPadding pitch is 8, which leaves three zero
                            // bytes at the end of each row; plain Gray8 uses a pitch of 5.
                            var p2Pitch = (dstFormat == BrPixels.BrColorFormat.Gray8withPadding) ? this.GetStride(rawWidth, dstFormat) : rawWidth;

                            //グレースケール化
                            //白抜けはいれていない
                            if (dcft == BrColorAlphaType.Premultiplied)
                            {
                                //Premultiplyingされたアルファの除去
                                //それから、グレースケール不可
                                for (var y = 0; y < rawHeight; y++)
                                {
                                    for (var x = 0; x < rawWidth; x++)
                                    {
                                        var pix = pitch * y + 4 * x;
                                        var weight = pixelPtr[pix + r0] / 255.0;
                                        // As in the RGB path, premultiplied channels are raised
                                        // toward white by 255·(1 − alpha) before they are
                                        // converted to gray.
                                        byte R_val = (byte)(pixelPtr[pix + r1] + 255.0 * (1.0 - weight));
                                        byte G_val = (byte)(pixelPtr[pix + r2] + 255.0 * (1.0 - weight));
                                        byte B_val = (byte)(pixelPtr[pix + r3] + 255.0 * (1.0 - weight));

                                        var pix2 = p2Pitch * y + x;
                                        // Luma uses the weights 0.3, 0.59 and 0.11, which sum to
                                        // 1, so white stays 255 and pure red gives 76.5, truncated
                                        // to 76.
                                        gPtr[pix2] = (byte)(R_val * 0.3 + G_val * 0.59 + B_val * 0.11);
                                    }
                                }
                            }
                            else if (dcft == BrColorAlphaType.Skip)
                            {
                                // Skip pixels are converted directly, and their padding byte is
                                // not read.
                                for (var y = 0; y < rawHeight; y++)
                                {
                                    for (var x = 0; x < rawWidth; x++)
                                    {
                                        var ptr_ = pitch * y + 4 * x;
                                        byte R_val = pixelPtr[ptr_ + r1];
                                        byte G_val = pixelPtr[ptr_ + r2];
                                        byte B_val = pixelPtr[ptr_ + r3];

                                        var pix2 = p2Pitch * y + x;
                                        gPtr[pix2] = (byte)(R_val * 0.3 + G_val * 0.59 + B_val * 0.11);
                                    }
                                }
                            }
                            else
                            {
                                //白花切
                                for (var y = 0; y < rawHeight; y++)
                                {
                                    for (var x = 0; x < rawWidth; x++)
                                    {
                                        var pix = pitch * y + 4 * x;
                                        // Straight alpha is first composited onto white with the
                                        // same weighting as the RGB path and then reduced to gray,
                                        // so a fully transparent pixel becomes white.
                                        var weight = pixelPtr[pix + r0] / 255.0;
                                        byte R_val = weight < 0 ? (byte)0 : DoubleToByte(pixelPtr[pix + r1] * weight + 255 * (1.0 - weight));
                                        byte G_val = weight < 0 ? (byte)0 : DoubleToByte(pixelPtr[pix + r2] * weight + 255 * (1.0 - weight));
                                        byte B_val = weight < 0 ? (byte)0 : DoubleToByte(pixelPtr[pix + r3] * weight + 255 * (1.0 - weight));

                                        var pix2 = p2Pitch * y + x;
                                        gPtr[pix2] = (byte)(R_val * 0.3 + G_val * 0.59 + B_val * 0.11);
                                    }
                                }
                            }

                            // The gray result is held in its own buffer, so the source array is
                            // released before returning.
                            pixelPtr = null;

                            return new BrPixels(
                                gPtr,
                                rawWidth,
                                rawHeight,
                                p2Pitch,
                                dstFormat);

                        case BrPixels.BrColorFormat.WB1:
                        case BrPixels.BrColorFormat.BW1:
                            // m1 is the offset of the first of the three color bytes and m2 is the
                            // offset of the alpha byte, both taken from the source layout: ARGB
                            // and ABGR store alpha first, while BGRA and RGBA store it last.
                            int m1, m2;

                            switch (ret)
                            {
                                case BrPixels.BrColorFormat.ARGB8888:
                                case BrPixels.BrColorFormat.ABGR8888:
                                    m1 = 1;
                                    m2 = 0;
                                    break;

                                case BrPixels.BrColorFormat.BGRA8888:
                                case BrPixels.BrColorFormat.RGBA8888:
                                    m1 = 0;
                                    m2 = 3;
                                    break;

                                default:
                                    throw new ArgumentException(
                                        "arg faxBaseImage has unsupported ColorFormat: " + (ret.ToString()));
                            }

                            using (var colorSpaceRef = CGColorSpace.CreateGenericGrayGamma2_2())
                            {
                                // A 1-bit gray image of the same size is built so that
                                // CoreGraphics reports the row length it uses for 1-bit data;
                                // within this block it is read only for BytesPerRow.
                                using (var tempContext = new CGImage(
                                    rawWidth,
                                    rawHeight,
                                    1,
                                    1,
                                    (rawWidth + 7) / 8,
                                    colorSpaceRef,
                                    CGImageAlphaInfo.None,
                                    cgImage.DataProvider,
                                    null,
                                    true,
                                    CGColorRenderingIntent.Default))
                                {
                                    var lPitch = (int)tempContext.BytesPerRow;

                                    // A new array starts as all zeros, so bits only need to be set
                                    // for the pixels that pass the threshold.
                                    gPtr = new byte[lPitch * rawHeight];

                                    // Comparing max + min of the three channels with 256 is the
                                    // same as comparing HSL lightness, (max + min)/2, with 128.
                                    var blackBorder = 256;

                                    int pix2;
                                    int wpix;
                                    byte wR, wG, wB;
                                    byte wmx, wmn;

                                    for (var y = 0; y < rawHeight; y++)
                                    {
                                        for (var x = 0; x < rawWidth; x++)
                                        {
                                            pix2 = 4 * x + pitch * y;
                                            var W = pixelPtr[pix2 + m2];

                                            // The three color bytes are read in memory order,
                                            // which is B, G, R for the BGRA and ABGR layouts. The
                                            // order does not matter, because only the largest and
                                            // smallest of the three are used.
                                            wR = pixelPtr[pix2 + m1];
                                            wG = pixelPtr[pix2 + m1 + 1];
                                            wB = pixelPtr[pix2 + m1 + 2];

                                            wmx = wR > wG ? wR : wG;
                                            wmx = wmx > wB ? wmx : wB;
                                            wmn = wR < wG ? wR : wG;
                                            wmn = wmn < wB ? wmn : wB;

                                            // BW1 sets a bit for light pixels, where max + min is
                                            // above 256, and WB1 sets one for dark pixels, where
                                            // it is below 256; a sum of exactly 256 sets a bit in
                                            // neither. The pixel (200, 100, 50) sums to 250, so
                                            // its bit is set only in WB1.
                                            if (!((dstFormat == BrPixels.BrColorFormat.BW1) ?
                                                        wmx + wmn <= blackBorder :
                                                        wmx + wmn >= blackBorder))
                                            {
                                                // Bits are packed most significant first, eight
                                                // pixels per byte: x = 10 falls in byte 1 of the row
                                                // with mask 0x80 >> 2 = 0x20.
                                                wpix = (x >> 3) + lPitch * y;
                                                gPtr[wpix] |= (byte)(0x80 >> (x & 0x7));
                                            }
                                        }
                                    }

                                    return new BrPixels(gPtr, rawWidth, rawHeight, lPitch, dstFormat);
                                }
                            }

                        // Requested formats that have no conversion here are rejected with
                        // NotSupportedException.
                        default:
                            throw new NotSupportedException(
                                string.Format("It is not supported for {0} to get pixels.", dstFormat.ToString()));
                    }
                }
                finally
                {
                    // Runs on every exit from the try, including returns from inside the switch
                    // and thrown exceptions, so each call to GetPixels forces a full garbage
                    // collection.
                    pixelPtr = null;
                    GC.Collect();
                }
            }
        }

        /// <summary>
        /// Returns the row length in bytes for width pixels of format, rounding the three-byte and
        /// one-byte families up to a multiple of four: RGB888 with width 5 gives 15 + 1 = 16, and
        /// Gray8 with width 5 gives 8. Formats not listed, such as RGBA8888 and BGRA8888, throw
        /// NotImplementedException. In this class only the Gray8withPadding path of GetPixels calls
        /// it.
        /// </summary>
        private Int32 GetStride(Int32 width, BrPixels.BrColorFormat format)
        {
            switch(format)
            {
                case BrPixels.BrColorFormat.ARGB8888:
                case BrPixels.BrColorFormat.ABGR8888:
                    return width * 4;

                case BrPixels.BrColorFormat.RGB888:
                case BrPixels.BrColorFormat.BGR888:
                    var rem = (width * 3) % 4;
                    return width * 3 + (rem != 0 ? 4 - rem : 0);

                case BrPixels.BrColorFormat.Gray8:
                case BrPixels.BrColorFormat.BW1:
                case BrPixels.BrColorFormat.WB1:
                case BrPixels.BrColorFormat.Gray8withPadding:
                    return (width / 4 + (width % 4 != 0 ? 1 : 0)) * 4;

                default:
                    throw new NotImplementedException(
                        string.Format("Unknown {0}: {1}", nameof(BrPixels.BrColorFormat), format));
            }
        }


        /// <summary>
        /// To create Gray8 Pixels.
        /// </summary>
        /// <returns>instance of BrPixels</returns>
        public BrPixels CreateGray8Pixels()
        {
            // The CGImage is declared in a using, so it is disposed when this method returns.
            using (CGImage cgImage = this.GetCGImage())
            {
                int width = (int)(cgImage.Width);
                int height = (int)(cgImage.Height);

                // The gray context gets IntPtr.Zero as its data, so CoreGraphics allocates the
                // buffer. Its bytes per row equal the width: one byte per pixel, with no alpha.
                int pitch = width;
                using (var grayColorSpace = CGColorSpace.CreateDeviceGray())
                {
                    using (var grayContext = new CGBitmapContext(
                        IntPtr.Zero,
                        width, height,
                        8, pitch, grayColorSpace,
                        CGImageAlphaInfo.None))
                    {
                        // Drawing the color image into the gray context makes CoreGraphics perform
                        // the color-to-gray conversion, instead of the hand-weighted luma used in
                        // GetPixels.
                        CGRect drawRect = new CGRect(new CGPoint(0, 0), new CGSize(width, height));

                        ((CGContext)grayContext).DrawImage(drawRect, cgImage);
                        using (var grayImage = grayContext.ToImage())
                        {
                            Byte[] imagePtr = new Byte[pitch * height];
                            using (var dataProvider = grayImage.DataProvider)
                            {
                                using (var data = dataProvider.CopyData())
                                {
                                    // The copied bytes of the rendered gray image become the pixel
                                    // array, and the result reports a pitch equal to the width.
                                    imagePtr = data.ToArray();
                                }

                                return new BrPixels(
                                    imagePtr,
                                    width,
                                    height,
                                    width,
                                    BrPixels.BrColorFormat.Gray8);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Apply image effect
        /// </summary>
        /// <param name="effect">effect object</param>
        public void ApplyColorEffect(BrColorEffect effect)
        {
            // Holds the adjusted image. Replace runs in finally only when this has been assigned,
            // so a failure before conversion leaves this image unchanged.
            AbstractAppleBrImage faxBaseImage = null;
            try
            {
                //Get image buffer pointer
                CGImageCreator baseData;
                CGImage cgImage;
                using (CGImage blurImage = this.GetCGImage())
                {
                    // Records every format property of the source so that the edited bytes can be
                    // wrapped in a new CGImage with exactly the same layout.
                    baseData = new CGImageCreator();
                    baseData.width = (int)blurImage.Width;
                    baseData.height = (int)blurImage.Height;
                    baseData.bytesPerRow = (int)blurImage.BytesPerRow;
                    baseData.bitsPerPixel = (int)blurImage.BitsPerPixel;
                    baseData.bitsPerComponent = (int)blurImage.BitsPerComponent;
                    baseData.colorSpace = blurImage.ColorSpace;
                    baseData.bitmapFlags = blurImage.BitmapInfo;
                    baseData.shouldInterpolate = blurImage.ShouldInterpolate;
                    baseData.renderingIntent = blurImage.RenderingIntent;

                    // Each pixel takes four bytes, which holds because GetColorFormat throws for
                    // any image that is not 32 bits per pixel. Only R, G and B are changed; the
                    // alpha or padding byte keeps its value.
                    const int PIX_COLOR_SIZE = 4; //RGB + 余白
                    var bpRow = baseData.bytesPerRow;
                    var imageColorType = BrColorAlphaType.Normal;
                    var cPix = BrPixels.QuantumIndex(GetColorFormat(blurImage, ref imageColorType));
                    var cR = cPix.R;
                    var cG = cPix.G;
                    var cB = cPix.B;

                    using (var dataProvider = blurImage.DataProvider)
                    {
                        using (var data = dataProvider.CopyData())
                        {
                            baseData.pixelPtr = data.ToArray();
                        }
                    }

                    // A zero Contrast or Brightness turns off that step of the loop, so with both
                    // at zero the bytes are written back unchanged.
                    bool cType = effect.Contrast != 0;
                    bool bType = effect.Brightness != 0;

                    // Brightness is a flat offset: +50 adds 127 to every channel, and −25
                    // subtracts 63, because the int cast truncates −63.5 toward zero.
                    int bPixel = (int)(127 * effect.Brightness / 50);

                    float calBrightness;
                    // Contrast scales the distance from mid-gray by a factor built from
                    // |Contrast|/50. Contrast 25 gives 1.5, which is squared to 2.25 to increase
                    // contrast; Contrast −25 gives 1/2.25 ≈ 0.44 to reduce it.
                    calBrightness = 1.0f + (float)Math.Abs(effect.Contrast / 50);
                    if (effect.Contrast > 0)
                    {
                        //Cutting出力だと弱めにかかる
                        calBrightness *= calBrightness;
                    }
                    else if (effect.Contrast < 0)
                    {
                        //Cutting出力だと強めにかかる
                        calBrightness = 1 / (calBrightness * calBrightness);
                    }

                    for (var y = 0; y < baseData.height; y++)
                    {
                        for (var x = 0; x < baseData.width; x++)
                        {
                            var pix = y * bpRow + x * PIX_COLOR_SIZE;
                            int rV = baseData.pixelPtr[pix + cR];
                            int gV = baseData.pixelPtr[pix + cG];
                            int bV = baseData.pixelPtr[pix + cB];

                            //Contrast
                            if (cType)
                            {
                                // Each channel is normalized to 0..1, centered on 0.5, scaled and
                                // moved back: R = 200 with a factor of 2.25 becomes ((0.784 −
                                // 0.5)·2.25 + 0.5)·255 ≈ 290, which the clamp below cuts to 255.
                                float frV = (float)rV / 255.0f;
                                float fgV = (float)gV / 255.0f;
                                float fbV = (float)bV / 255.0f;

                                frV -= 0.5f;
                                fgV -= 0.5f;
                                fbV -= 0.5f;

                                frV *= calBrightness;
                                fgV *= calBrightness;
                                fbV *= calBrightness;

                                frV += 0.5f;
                                fgV += 0.5f;
                                fbV += 0.5f;

                                frV *= 255.0f;
                                fgV *= 255.0f;
                                fbV *= 255.0f;

                                // The float-to-int cast truncates toward zero, and each channel is
                                // then clamped to 0..255.
                                rV = (int)(frV);
                                gV = (int)(fgV);
                                bV = (int)(fbV);

                                if (rV < 0)
                                {
                                    rV = 0;
                                }
                                else if (255 < rV)
                                {
                                    rV = 255;
                                }

                                if (gV < 0)
                                {
                                    gV = 0;
                                }
                                else if (255 < gV)
                                {
                                    gV = 255;
                                }

                                if (bV < 0)
                                {
                                    bV = 0;
                                }
                                else if (255 < bV)
                                {
                                    bV = 255;
                                }
                            }

                            //Brightness
                            if (bType)
                            {
                                // Brightness is added after contrast, so it shifts the already
                                // stretched values, and the sum is clamped again before it is
                                // stored.
                                rV += bPixel;
                                gV += bPixel;
                                bV += bPixel;

                                if (rV < 0)
                                {
                                    rV = 0;
                                }
                                else if (255 < rV)
                                {
                                    rV = 255;
                                }

                                if (gV < 0)
                                {
                                    gV = 0;
                                }
                                else if (255 < gV)
                                {
                                    gV = 255;
                                }

                                if (bV < 0)
                                {
                                    bV = 0;
                                }
                                else if (255 < bV)
                                {
                                    bV = 255;
                                }
                            }

                            // Both adjustments end with a clamp to 0..255, so casting back to byte
                            // keeps the value.
                            baseData.pixelPtr[pix + cR] = (byte)rV;
                            baseData.pixelPtr[pix + cG] = (byte)gV;
                            baseData.pixelPtr[pix + cB] = (byte)bV;
                        }
                    }
                }

                // Builds a new CGImage around the edited copy, using the source's format, so the
                // source image's own data is not modified.
                cgImage = baseData.CreateCGImage();

                // Converts the edited image into an instance of the concrete subclass so that
                // Replace can take it.
                faxBaseImage = ConvertImage(cgImage);
            }
            finally
            {
                // Replace disposes faxBaseImage when it finishes, per its contract.
                if (faxBaseImage != null) { this.Replace(faxBaseImage); }
            }
        }
        #endregion

        #region CGimage Util
        /// <summary>
        /// Tells how the fourth byte of a 32-bit pixel is read: Normal is straight alpha,
        /// Premultiplied means the color bytes are already multiplied by alpha, and Skip means the
        /// byte is padding and the pixel is opaque.
        /// </summary>
        internal enum BrColorAlphaType
        {
            Normal = 0,
            Premultiplied = 1,
            Skip = 2
        }

        /// <summary>
        /// Get the color format and alpha format from the CGImage.
        /// </summary>
        /// <param name="cgImage">CGImage instance</param>
        /// <param name="alphaType">AlphaType instance</param>
        /// <returns>It is one of ColorFormat.ARGB8888, RGBA8888, BGRA8888, ABGR8888</returns>
        /// <exception cref="System.BadImageFormatException">thrown when the cgImage.BitsPerPixel value is not 32</exception>
        /// <exception cref="System.BadImageFormatException">unknown ColorFormat. Only ARGB, RGBA, BGRA, ABGR</exception>
        internal static BrPixels.BrColorFormat GetColorFormat(CGImage cgImage, ref BrColorAlphaType alphaType)
        {
            // The pixel loops in this class assume four bytes per pixel, so any other depth is
            // rejected here.
            if (cgImage.BitsPerPixel != 32)
            {
                throw new BadImageFormatException("Support only 32bit color.");
            }

            // BitmapInfo packs the alpha flags and the byte-order flags into one value, and these
            // masks separate them.
            var alphaInfo = cgImage.BitmapInfo & CGBitmapFlags.AlphaInfoMask;
            var byteOrder = cgImage.BitmapInfo & CGBitmapFlags.ByteOrderMask;

            // alphaType is written before the byte order is checked, so the caller's variable has
            // already changed if a BadImageFormatException follows.
            alphaType = GetAlphaType(alphaInfo);

            //CoreGraphics32bitColorのメモリ順序は下記の通り
            //32BitBIG : RGBA
            //32BitLittle : ARGB
            bool isLittleEndian;
            // With 32-bit little-endian order each pixel is stored as a little-endian word, so the
            // byte order in memory is the reverse of the channel order that the alpha flag
            // describes.
            switch (byteOrder)
            {
                case CGBitmapFlags.ByteOrder32Little:
                    isLittleEndian = true;
                    break;
                // Default byte order is big-endian, so it shares the 32-bit big memory order.
                case CGBitmapFlags.ByteOrder32Big:
                case CGBitmapFlags.ByteOrderDefault:
                    isLittleEndian = false;
                    break;
                default:
                    throw new BadImageFormatException(
                        string.Format("unexpected ByteOrder and BitsPerPixel. ByteOrder: {0}, BitsPerPixel: {1}",
                            byteOrder.ToString(),
                            cgImage.BitsPerPixel.ToString()));
            }

            BrPixels.BrColorFormat result;
            switch (alphaInfo)
            {
                // Alpha last means RGBA as a word, which is stored as RGBA in memory for
                // big-endian and as ABGR for little-endian.
                case CGBitmapFlags.PremultipliedLast:
                case CGBitmapFlags.Last:
                case CGBitmapFlags.NoneSkipLast:
                    if (isLittleEndian)
                    {
                        result = BrPixels.BrColorFormat.ABGR8888;
                    }
                    else
                    {
                        result = BrPixels.BrColorFormat.RGBA8888;
                    }
                    break;

                // Alpha first means ARGB as a word, which is stored as ARGB in memory for
                // big-endian and as BGRA for little-endian.
                case CGBitmapFlags.PremultipliedFirst:
                case CGBitmapFlags.First:
                case CGBitmapFlags.NoneSkipFirst:
                    if (isLittleEndian)
                    {
                        result = BrPixels.BrColorFormat.BGRA8888;
                    }
                    else
                    {
                        result = BrPixels.BrColorFormat.ARGB8888;
                    }
                    break;

                // Alpha settings that do not describe color plus an alpha or padding byte, such as
                // None or Only, are rejected.
                default:
                    throw new BadImageFormatException("Bad format color.");
            }

            return result;
        }

        /// <summary>
        /// Reduces the CGImage alpha flag to the three cases the pixel loops handle; straight alpha
        /// and any flag not listed map to Normal.
        /// </summary>
        private static AbstractAppleBrImage.BrColorAlphaType GetAlphaType(CGBitmapFlags alphaFlag)
        {
            var result = AbstractAppleBrImage.BrColorAlphaType.Normal;
            switch (alphaFlag)
            {
                case CGBitmapFlags.First:
                case CGBitmapFlags.Last:
                    break;
                case CGBitmapFlags.PremultipliedFirst:
                case CGBitmapFlags.PremultipliedLast:
                    result = AbstractAppleBrImage.BrColorAlphaType.Premultiplied;
                    break;

                case CGBitmapFlags.NoneSkipFirst:
                case CGBitmapFlags.NoneSkipLast:
                    result = AbstractAppleBrImage.BrColorAlphaType.Skip;
                    break;

                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Carries a copy of a CGImage's pixel bytes and format properties from reading the source
        /// to building the replacement, so the bytes can be edited in between.
        /// </summary>
        private class CGImageCreator
        {
            public byte[] pixelPtr;
            public int width;
            public int height;
            public int bytesPerRow;
            public int bitsPerPixel;
            public int bitsPerComponent;
            public CGColorSpace colorSpace;
            public CGBitmapFlags bitmapFlags;
            public bool shouldInterpolate;
            public CGColorRenderingIntent renderingIntent;

            /// <summary>
            /// Creates CGImage instance from the parameters of this instance.
            /// </summary>
            /// <returns>CGImage instance created from the parameters of this instance.</returns>
            public CGImage CreateCGImage()
            {
                // The whole managed array backs the new image, which reuses every format property
                // recorded from the source, so pixelPtr has to keep the layout those properties
                // describe.
                var dataBuf = new CGDataProvider(pixelPtr, 0, pixelPtr.Length);
                return new CGImage(
                    this.width, this.height, this.bitsPerComponent,
                    this.bitsPerPixel, this.bytesPerRow, this.colorSpace,
                    this.bitmapFlags, dataBuf, null, this.shouldInterpolate,
                    this.renderingIntent);
            }
        }
        #endregion
        #region private

        /// <summary>
        /// Caps values at 255 and truncates the rest: 254.9 gives 254, and 300 gives 255.
        /// </summary>
        private static byte DoubleToByte(Double val)
        {
            if (val < 255) { return (byte)val; }
            return 255;
        }

        /// <summary>
        /// Returns BitsPerPixel of the current CGImage; for the layouts GetColorFormat accepts this
        /// is 32.
        /// </summary>
        public int GetColorDepth()
        {
            return (int)this.GetCGImage().BitsPerPixel;
        }

        /// <summary>
        /// Maps an output format to its bit depth: Gray8 gives 8, BW1 gives 1, and every other
        /// format gives 24.
        /// </summary>
        public int GetColorDepth(BrPixels.BrColorFormat format)
        {
            if (format == BrPixels.BrColorFormat.Gray8) { return 8; }
            if (format == BrPixels.BrColorFormat.BW1) { return 1; }
            return 24; //Default return value is 24bit
        }
        #endregion
    }
}
