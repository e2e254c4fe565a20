// Plain stand-in for the macOS binding CoreGraphics: geometry, and a small pixel-buffer renderer (nearest neighbour, no text).
using System;
using System.Collections.Generic;
using Foundation;
using ObjCRuntime;

namespace CoreGraphics
{
    public struct CGPoint
    {
        public static readonly CGPoint Empty = default;

        public CGPoint(nfloat x, nfloat y)
        {
            X = x;
            Y = y;
        }

        public nfloat X { get; set; }
        public nfloat Y { get; set; }

        public override string ToString() => $"{{{X}, {Y}}}";
    }

    public struct CGSize
    {
        public static readonly CGSize Empty = default;

        public CGSize(nfloat width, nfloat height)
        {
            Width = width;
            Height = height;
        }

        public nfloat Width { get; set; }
        public nfloat Height { get; set; }

        public override string ToString() => $"{{{Width}, {Height}}}";
    }

    public struct CGRect
    {
        public static readonly CGRect Empty = default;

        public CGRect(nfloat x, nfloat y, nfloat width, nfloat height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public CGRect(CGPoint location, CGSize size) : this(location.X, location.Y, size.Width, size.Height) { }

        public nfloat X { get; set; }
        public nfloat Y { get; set; }
        public nfloat Width { get; set; }
        public nfloat Height { get; set; }

        public CGPoint Location
        {
            get => new CGPoint(X, Y);
            set { X = value.X; Y = value.Y; }
        }

        public CGSize Size
        {
            get => new CGSize(Width, Height);
            set { Width = value.Width; Height = value.Height; }
        }

        public nfloat GetMidX() => X + Width / 2;
        public nfloat GetMidY() => Y + Height / 2;

        public bool Contains(CGPoint point) => point.X >= X && point.X < X + Width && point.Y >= Y && point.Y < Y + Height;

        public override string ToString() => $"{{{Location}, {Size}}}";
    }

    /// <summary>
    /// Row-vector affine transform: x' = A*x + C*y + Tx, y' = B*x + D*y + Ty. The mutating
    /// Scale, Translate and Multiply append their operation: it applies after this transform.
    /// </summary>
    public struct CGAffineTransform
    {
        public nfloat A, B, C, D, Tx, Ty;

        public CGAffineTransform(nfloat a, nfloat b, nfloat c, nfloat d, nfloat tx, nfloat ty)
        {
            A = a; B = b; C = c; D = d; Tx = tx; Ty = ty;
        }

        public static CGAffineTransform MakeIdentity() => new CGAffineTransform(1, 0, 0, 1, 0, 0);
        public static CGAffineTransform MakeScale(nfloat sx, nfloat sy) => new CGAffineTransform(sx, 0, 0, sy, 0, 0);
        public static CGAffineTransform MakeTranslation(nfloat tx, nfloat ty) => new CGAffineTransform(1, 0, 0, 1, tx, ty);

        /// <summary>This becomes this × b: this transform first, then b.</summary>
        public void Multiply(CGAffineTransform b)
        {
            var a = this;
            A = a.A * b.A + a.B * b.C;
            B = a.A * b.B + a.B * b.D;
            C = a.C * b.A + a.D * b.C;
            D = a.C * b.B + a.D * b.D;
            Tx = a.Tx * b.A + a.Ty * b.C + b.Tx;
            Ty = a.Tx * b.B + a.Ty * b.D + b.Ty;
        }

        public static CGAffineTransform Multiply(CGAffineTransform a, CGAffineTransform b)
        {
            a.Multiply(b);
            return a;
        }

        public void Scale(nfloat sx, nfloat sy) => Multiply(MakeScale(sx, sy));

        public void Translate(nfloat tx, nfloat ty) => Multiply(MakeTranslation(tx, ty));

        /// <summary>The inverse; a singular transform comes back unchanged.</summary>
        public CGAffineTransform Invert()
        {
            var det = A * D - B * C;
            if (det == 0)
                return this;
            return new CGAffineTransform(D / det, -B / det, -C / det, A / det,
                (C * Ty - D * Tx) / det, (B * Tx - A * Ty) / det);
        }

        public CGPoint TransformPoint(CGPoint point) =>
            new CGPoint(A * point.X + C * point.Y + Tx, B * point.X + D * point.Y + Ty);

        public CGSize TransformSize(CGSize size) =>
            new CGSize(A * size.Width + C * size.Height, B * size.Width + D * size.Height);

        public override string ToString() => $"[{A}, {B}, {C}, {D}, {Tx}, {Ty}]";
    }

    [Flags]
    public enum CGBitmapFlags : uint
    {
        None = 0,
        PremultipliedLast = 1,
        PremultipliedFirst = 2,
        Last = 3,
        First = 4,
        NoneSkipLast = 5,
        NoneSkipFirst = 6,
        Only = 7,
        AlphaInfoMask = 0x1F,
        FloatComponents = 1 << 8,
        ByteOrderMask = 0x7000,
        ByteOrderDefault = 0,
        ByteOrder16Little = 1 << 12,
        ByteOrder32Little = 2 << 12,
        ByteOrder16Big = 3 << 12,
        ByteOrder32Big = 4 << 12,
    }

    public enum CGImageAlphaInfo : uint
    {
        None = 0,
        PremultipliedLast = 1,
        PremultipliedFirst = 2,
        Last = 3,
        First = 4,
        NoneSkipLast = 5,
        NoneSkipFirst = 6,
        Only = 7,
    }

    public enum CGColorRenderingIntent
    {
        Default,
        AbsoluteColorimetric,
        RelativeColorimetric,
        Perceptual,
        Saturation,
    }

    public enum CGTextEncoding
    {
        FontSpecific,
        MacRoman,
    }

    public enum CGTextDrawingMode
    {
        Fill,
        Stroke,
        FillStroke,
        Invisible,
        FillClip,
        StrokeClip,
        FillStrokeClip,
        Clip,
    }

    /// <summary>A colour space is its component count: 1 for grey, 3 for RGB.</summary>
    public class CGColorSpace : NativeObject
    {
        CGColorSpace(int components) { Components = components; }

        public nint Components { get; }

        public static CGColorSpace CreateDeviceRGB() => new CGColorSpace(3);
        public static CGColorSpace CreateGenericRgb() => new CGColorSpace(3);
        public static CGColorSpace CreateDeviceGray() => new CGColorSpace(1);
        public static CGColorSpace CreateGenericGrayGamma2_2() => new CGColorSpace(1);
    }

    public class CGColor : NativeObject
    {
        public CGColor(nfloat red, nfloat green, nfloat blue) : this(red, green, blue, 1) { }

        public CGColor(nfloat red, nfloat green, nfloat blue, nfloat alpha)
        {
            Components = new[] { red, green, blue, alpha };
        }

        public nfloat[] Components { get; }
        public nfloat Alpha => Components[3];
    }

    public class CGDataProvider : NativeObject
    {
        internal readonly byte[] Bytes;

        public CGDataProvider(byte[] buffer, int offset, int count)
        {
            if (offset == 0 && count == buffer.Length)
            {
                Bytes = buffer;
            }
            else
            {
                Bytes = new byte[count];
                Buffer.BlockCopy(buffer, offset, Bytes, 0, count);
            }
        }

        public CGDataProvider(NSData data) : this(data.Bytes, 0, data.Bytes.Length) { }

        public NSData CopyData() => NSData.FromArray(Bytes);
    }

    /// <summary>
    /// An image is its size, its bit layout and a byte buffer. Pixels can be read and written for
    /// 32-bit RGB (any alpha place and byte order) and 8-bit grey.
    /// </summary>
    public class CGImage : NativeObject
    {
        internal readonly byte[] Data;

        public CGImage(int width, int height, int bitsPerComponent, int bitsPerPixel, int bytesPerRow,
            CGColorSpace colorSpace, CGBitmapFlags bitmapFlags, CGDataProvider provider, nfloat[] decode,
            bool shouldInterpolate, CGColorRenderingIntent intent)
        {
            // The decode array is neither stored nor applied here, whereas CoreGraphics uses it to
            // remap each component's values when the image is drawn.
            Width = width;
            Height = height;
            BitsPerComponent = bitsPerComponent;
            BitsPerPixel = bitsPerPixel;
            BytesPerRow = bytesPerRow;
            ColorSpace = colorSpace;
            BitmapInfo = bitmapFlags;
            Data = provider.Bytes;
            ShouldInterpolate = shouldInterpolate;
            RenderingIntent = intent;
        }

        public CGImage(int width, int height, int bitsPerComponent, int bitsPerPixel, int bytesPerRow,
            CGColorSpace colorSpace, CGImageAlphaInfo alphaInfo, CGDataProvider provider, nfloat[] decode,
            bool shouldInterpolate, CGColorRenderingIntent intent)
            : this(width, height, bitsPerComponent, bitsPerPixel, bytesPerRow, colorSpace, (CGBitmapFlags)alphaInfo,
                provider, decode, shouldInterpolate, intent)
        {
        }

        public nint Width { get; }
        public nint Height { get; }
        public nint BitsPerComponent { get; }
        public nint BitsPerPixel { get; }
        public nint BytesPerRow { get; }
        public CGColorSpace ColorSpace { get; }
        public CGBitmapFlags BitmapInfo { get; }
        public bool ShouldInterpolate { get; }
        public CGColorRenderingIntent RenderingIntent { get; }

        public CGDataProvider DataProvider => new CGDataProvider(Data, 0, Data.Length);

        public static CGImage FromJPEG(CGDataProvider provider, nfloat[] decode, bool shouldInterpolate, CGColorRenderingIntent intent) =>
            ImageIO.ImageCodec.Decode(provider.Bytes);

        internal PixelLayout Layout => PixelLayout.Of((int)BitsPerPixel, BitmapInfo, (int)ColorSpace.Components);

        /// <summary>An opaque-or-not 32-bit ARGB image (big-endian, premultiplied alpha first) from straight ARGB bytes.</summary>
        internal static CGImage FromStraightArgb(int width, int height, byte[] argb)
        {
            var flags = CGBitmapFlags.ByteOrder32Big | CGBitmapFlags.PremultipliedFirst;
            var layout = PixelLayout.Of(32, flags, 3);
            var data = new byte[width * height * 4];
            for (var i = 0; i < data.Length; i += 4)
                layout.Write(data, i, argb[i], argb[i + 1], argb[i + 2], argb[i + 3]);
            return new CGImage(width, height, 8, 32, width * 4, CGColorSpace.CreateDeviceRGB(), flags,
                new CGDataProvider(data, 0, data.Length), null, true, CGColorRenderingIntent.Default);
        }

        /// <summary>The pixels as straight ARGB bytes, four per pixel, rows top to bottom.</summary>
        internal byte[] ToStraightArgb()
        {
            var layout = Layout;
            int width = (int)Width, height = (int)Height, stride = (int)BytesPerRow;
            var argb = new byte[width * height * 4];
            for (var y = 0; y < height; y++)
                for (var x = 0; x < width; x++)
                {
                    layout.Read(Data, y * stride + x * layout.BytesPerPixel, out var a, out var r, out var g, out var b);
                    var i = (y * width + x) * 4;
                    argb[i] = a; argb[i + 1] = r; argb[i + 2] = g; argb[i + 3] = b;
                }
            return argb;
        }
    }

    /// <summary>Where the channels of one pixel sit (A is the alpha or padding byte), and whether colour is premultiplied.</summary>
    internal readonly struct PixelLayout
    {
        public readonly int BytesPerPixel, A, R, G, B;
        public readonly bool HasAlpha, Premultiplied, Gray;

        PixelLayout(int bytesPerPixel, int a, int r, int g, int b, bool hasAlpha, bool premultiplied, bool gray)
        {
            BytesPerPixel = bytesPerPixel; A = a; R = r; G = g; B = b;
            HasAlpha = hasAlpha; Premultiplied = premultiplied; Gray = gray;
        }

        public static PixelLayout Of(int bitsPerPixel, CGBitmapFlags flags, int components)
        {
            var alpha = (CGImageAlphaInfo)(flags & CGBitmapFlags.AlphaInfoMask);
            if (bitsPerPixel == 8 && components == 1 && alpha == CGImageAlphaInfo.None)
                return new PixelLayout(1, 0, 0, 0, 0, false, false, true);
            // Only 8-bit grey without alpha and 32-bit RGB with 8-bit components get through. Any
            // other layout, such as 16 bits per component, throws here, although CoreGraphics can
            // handle such layouts.
            if (bitsPerPixel != 32 || components != 3)
                throw new NotSupportedException($"{bitsPerPixel}-bit pixels with {components} colour components are not supported.");
            var first = alpha == CGImageAlphaInfo.PremultipliedFirst || alpha == CGImageAlphaInfo.First || alpha == CGImageAlphaInfo.NoneSkipFirst;
            int a = first ? 0 : 3, r = first ? 1 : 0, g = r + 1, b = r + 2;
            if ((flags & CGBitmapFlags.ByteOrderMask) == CGBitmapFlags.ByteOrder32Little)
            {
                a = 3 - a; r = 3 - r; g = 3 - g; b = 3 - b;
            }
            var hasAlpha = alpha >= CGImageAlphaInfo.PremultipliedLast && alpha <= CGImageAlphaInfo.First;
            var premultiplied = alpha == CGImageAlphaInfo.PremultipliedLast || alpha == CGImageAlphaInfo.PremultipliedFirst;
            return new PixelLayout(4, a, r, g, b, hasAlpha, premultiplied, false);
        }

        /// <summary>Reads straight (not premultiplied) values; a layout without alpha reads as opaque.</summary>
        public void Read(byte[] data, int offset, out byte a, out byte r, out byte g, out byte b)
        {
            if (Gray)
            {
                a = 255;
                r = g = b = data[offset];
                return;
            }
            a = HasAlpha ? data[offset + A] : (byte)255;
            r = data[offset + R];
            g = data[offset + G];
            b = data[offset + B];
            if (Premultiplied && a != 255)
            {
                r = a == 0 ? (byte)0 : (byte)Math.Min(255, r * 255 / a);
                g = a == 0 ? (byte)0 : (byte)Math.Min(255, g * 255 / a);
                b = a == 0 ? (byte)0 : (byte)Math.Min(255, b * 255 / a);
            }
        }

        /// <summary>Writes straight values in this layout; a padding byte gets 0xFF.</summary>
        public void Write(byte[] data, int offset, byte a, byte r, byte g, byte b)
        {
            if (Gray)
            {
                data[offset] = (byte)((r * 299 + g * 587 + b * 114) / 1000);
                return;
            }
            if (Premultiplied)
            {
                r = (byte)(r * a / 255);
                g = (byte)(g * a / 255);
                b = (byte)(b * a / 255);
            }
            data[offset + A] = HasAlpha ? a : (byte)255;
            data[offset + R] = r;
            data[offset + G] = g;
            data[offset + B] = b;
        }
    }

    public class CGFont : NativeObject
    {
        CGFont(string name) { FullName = name; }

        /// <summary>Any name gives a font with plain metrics: 1000 units per em, ascent 800, descent -200, cap height 700.</summary>
        public static CGFont CreateWithFontName(string name) => new CGFont(name);

        public string FullName { get; }
        /// <summary>
        /// The metrics are fixed numbers that are the same for every name, while CoreGraphics reads
        /// them from the font it finds and gives null for a name it cannot find.
        /// </summary>
        public int UnitsPerEm => 1000;
        public int Ascent => 800;
        public int Descent => -200;
        public int CapHeight => 700;
    }

    /// <summary>
    /// Drawing state over a pixel buffer: the transform from user space to device space (origin at
    /// the bottom left), a rectangular clip and a fill colour. Images are drawn nearest-neighbour;
    /// text is measured elsewhere and not drawn.
    /// </summary>
    public abstract class CGContext : NativeObject
    {
        struct State
        {
            public CGAffineTransform Ctm;
            public double ClipX0, ClipY0, ClipX1, ClipY1;
            public byte FillA, FillR, FillG, FillB;
        }

        State state;
        readonly Stack<State> saved = new Stack<State>();

        internal abstract int PixelWidth { get; }
        internal abstract int PixelHeight { get; }
        internal abstract byte[] Pixels { get; }
        internal abstract int Stride { get; }
        internal abstract PixelLayout PixelLayout { get; }

        internal void ResetState()
        {
            state = new State
            {
                Ctm = CGAffineTransform.MakeIdentity(),
                ClipX1 = PixelWidth,
                ClipY1 = PixelHeight,
                FillA = 255,
            };
        }

        public void SaveState() => saved.Push(state);

        public void RestoreState()
        {
            if (saved.Count > 0)
                state = saved.Pop();
        }

        public CGAffineTransform GetCTM() => state.Ctm;

        /// <summary>The given transform applies to user space first, then the current one.</summary>
        public void ConcatCTM(CGAffineTransform transform)
        {
            transform.Multiply(state.Ctm);
            state.Ctm = transform;
        }

        public void ScaleCTM(nfloat sx, nfloat sy) => ConcatCTM(CGAffineTransform.MakeScale(sx, sy));

        /// <summary>Narrows the clip to the device bounds of the transformed rectangle.</summary>
        public void ClipToRect(CGRect rect)
        {
            DeviceBounds(rect, out var x0, out var y0, out var x1, out var y1);
            state.ClipX0 = Math.Max(state.ClipX0, x0);
            state.ClipY0 = Math.Max(state.ClipY0, y0);
            // The clip is narrowed to the axis-aligned box around the transformed corners. Under a
            // rotation this box is larger than the rotated rectangle that CoreGraphics would clip
            // to.
            state.ClipX1 = Math.Min(state.ClipX1, x1);
            state.ClipY1 = Math.Min(state.ClipY1, y1);
        }

        public void SetFillColor(CGColor color)
        {
            var c = color.Components;
            state.FillR = ToByte(c[0]);
            state.FillG = ToByte(c[1]);
            state.FillB = ToByte(c[2]);
            state.FillA = ToByte(c[3]);
        }

        static byte ToByte(nfloat value) => (byte)Math.Round(Math.Clamp((double)value, 0, 1) * 255);

        /// <summary>
        /// Both antialiasing setters do nothing in this stub. Painting never antialiases, whatever
        /// they are set to, while in CoreGraphics these calls control whether later edges are
        /// smoothed.
        /// </summary>
        public void SetShouldAntialias(bool shouldAntialias) { }

        public void SetAllowsAntialiasing(bool allowsAntialiasing) { }

        /// <summary>
        /// The font and text-mode setters keep no state here, so later text calls are not affected.
        /// In CoreGraphics they choose the font and the mode that ShowTextAtPoint uses.
        /// </summary>
        public void SelectFont(string name, nfloat size, CGTextEncoding textEncoding) { }

        public void SetTextDrawingMode(CGTextDrawingMode mode) { }

        /// <summary>Text is not drawn by this stand-in.</summary>
        public void ShowTextAtPoint(nfloat x, nfloat y, string str) { }

        public void FillRect(CGRect rect)
        {
            var s = state;
            Paint(rect, (u, v) => (s.FillA, s.FillR, s.FillG, s.FillB));
        }

        /// <summary>Draws the image upright into the rectangle, scaled to fill it.</summary>
        public void DrawImage(CGRect rect, CGImage image)
        {
            var layout = image.Layout;
            int width = (int)image.Width, height = (int)image.Height, stride = (int)image.BytesPerRow;
            var data = image.Data;
            Paint(rect, (u, v) =>
            {
                // The pixel is picked by nearest neighbour whatever ShouldInterpolate holds, where
                // CoreGraphics may interpolate between source pixels. For example, u = 0.99 on a
                // 4-pixel-wide image gives x = 3, and u exactly at the right edge is clamped to
                // width - 1.
                var x = Math.Min(width - 1, (int)(u * width));
                var y = Math.Min(height - 1, (int)((1 - v) * height));
                layout.Read(data, y * stride + x * layout.BytesPerPixel, out var a, out var r, out var g, out var b);
                return (a, r, g, b);
            });
        }

        void DeviceBounds(CGRect rect, out double x0, out double y0, out double x1, out double y1)
        {
            var ctm = state.Ctm;
            var corners = new[]
            {
                ctm.TransformPoint(new CGPoint(rect.X, rect.Y)),
                ctm.TransformPoint(new CGPoint(rect.X + rect.Width, rect.Y)),
                ctm.TransformPoint(new CGPoint(rect.X, rect.Y + rect.Height)),
                ctm.TransformPoint(new CGPoint(rect.X + rect.Width, rect.Y + rect.Height)),
            };
            x0 = y0 = double.MaxValue;
            x1 = y1 = double.MinValue;
            foreach (var p in corners)
            {
                x0 = Math.Min(x0, p.X); x1 = Math.Max(x1, p.X);
                y0 = Math.Min(y0, p.Y); y1 = Math.Max(y1, p.Y);
            }
        }

        /// <summary>
        /// For each pixel whose centre lies in the transformed rectangle and the clip, samples the
        /// source at (u, v), the centre's place in the rectangle (0..1, v upward), and composites it
        /// over the pixel.
        /// </summary>
        void Paint(CGRect rect, Func<double, double, (byte a, byte r, byte g, byte b)> sample)
        {
            if (rect.Width <= 0 || rect.Height <= 0)
                return;
            DeviceBounds(rect, out var bx0, out var by0, out var bx1, out var by1);
            var x0 = Math.Max(bx0, state.ClipX0); var x1 = Math.Min(bx1, state.ClipX1);
            var y0 = Math.Max(by0, state.ClipY0); var y1 = Math.Min(by1, state.ClipY1);
            // Each device pixel is painted whole or not at all, with no partial coverage at edges,
            // so shapes have hard edges unlike the antialiased default of CoreGraphics.
            int colStart = Math.Max(0, (int)Math.Floor(x0)), colEnd = Math.Min(PixelWidth, (int)Math.Ceiling(x1));
            int yStart = Math.Max(0, (int)Math.Floor(y0)), yEnd = Math.Min(PixelHeight, (int)Math.Ceiling(y1));
            var inverse = state.Ctm.Invert();
            double ia = inverse.A, ib = inverse.B, ic = inverse.C, id = inverse.D, itx = inverse.Tx, ity = inverse.Ty;
            double rx = rect.X, ry = rect.Y, rw = rect.Width, rh = rect.Height;
            var layout = PixelLayout;
            var pixels = Pixels;
            for (var dy = yStart; dy < yEnd; dy++)
            {
                var py = dy + 0.5;
                if (py < y0 || py >= y1)
                    continue;
                var row = PixelHeight - 1 - dy;
                for (var col = colStart; col < colEnd; col++)
                {
                    var px = col + 0.5;
                    if (px < x0 || px >= x1)
                        continue;
                    var u = (ia * px + ic * py + itx - rx) / rw;
                    var v = (ib * px + id * py + ity - ry) / rh;
                    if (u < 0 || u >= 1 || v < 0 || v >= 1)
                        continue;
                    var (sa, sr, sg, sb) = sample(u, v);
                    if (sa == 0)
                        continue;
                    var offset = row * Stride + col * layout.BytesPerPixel;
                    if (sa != 255)
                    {
                        layout.Read(pixels, offset, out var da, out var dr, out var dg, out var db);
                        var outA = sa + da * (255 - sa) / 255;
                        sr = (byte)((sr * sa + dr * da * (255 - sa) / 255) / outA);
                        sg = (byte)((sg * sa + dg * da * (255 - sa) / 255) / outA);
                        sb = (byte)((sb * sa + db * da * (255 - sa) / 255) / outA);
                        sa = (byte)outA;
                    }
                    layout.Write(pixels, offset, sa, sr, sg, sb);
                }
            }
        }
    }

    public class CGBitmapContext : CGContext
    {
        readonly byte[] pixels;
        readonly PixelLayout layout;

        /// <summary>A context over a copy of the given bytes, or over zeroed bytes when data is null.</summary>
        public CGBitmapContext(byte[] data, nint width, nint height, nint bitsPerComponent, nint bytesPerRow,
            CGColorSpace colorSpace, CGBitmapFlags bitmapInfo)
        {
            Width = width;
            Height = height;
            BitsPerComponent = bitsPerComponent;
            BytesPerRow = bytesPerRow;
            ColorSpace = colorSpace;
            BitmapInfo = bitmapInfo;
            BitsPerPixel = bitsPerComponent * (colorSpace.Components + (HasAlphaByte(bitmapInfo) ? 1 : 0));
            layout = CoreGraphics.PixelLayout.Of((int)BitsPerPixel, bitmapInfo, (int)colorSpace.Components);
            // The context draws into its own buffer, not into the caller's array, so a byte[]
            // passed in does not see later drawing. The Xamarin.Mac binding instead pins the given
            // array and draws straight into it.
            pixels = new byte[bytesPerRow * height];
            if (data != null)
                Buffer.BlockCopy(data, 0, pixels, 0, Math.Min(data.Length, pixels.Length));
            ResetState();
        }

        /// <summary>Native memory is not shared here: the context always owns its bytes.</summary>
        public CGBitmapContext(IntPtr data, nint width, nint height, nint bitsPerComponent, nint bytesPerRow,
            CGColorSpace colorSpace, CGImageAlphaInfo bitmapInfo)
            : this((byte[])null, width, height, bitsPerComponent, bytesPerRow, colorSpace, (CGBitmapFlags)bitmapInfo)
        {
        }

        static bool HasAlphaByte(CGBitmapFlags flags)
        {
            var alpha = (CGImageAlphaInfo)(flags & CGBitmapFlags.AlphaInfoMask);
            return alpha != CGImageAlphaInfo.None && alpha != CGImageAlphaInfo.Only;
        }

        public nint Width { get; }
        public nint Height { get; }
        public nint BitsPerComponent { get; }
        public nint BitsPerPixel { get; }
        public nint BytesPerRow { get; }
        public CGColorSpace ColorSpace { get; }
        public CGBitmapFlags BitmapInfo { get; }

        internal override int PixelWidth => (int)Width;
        internal override int PixelHeight => (int)Height;
        internal override byte[] Pixels => pixels;
        internal override int Stride => (int)BytesPerRow;
        internal override PixelLayout PixelLayout => layout;

        /// <summary>A new image holding a copy of the context's pixels.</summary>
        public CGImage ToImage()
        {
            var copy = (byte[])pixels.Clone();
            return new CGImage((int)Width, (int)Height, (int)BitsPerComponent, (int)BitsPerPixel, (int)BytesPerRow,
                ColorSpace, BitmapInfo, new CGDataProvider(copy, 0, copy.Length), null, true, CGColorRenderingIntent.Default);
        }
    }

    /// <summary>TIFF properties for an image destination; only the compression key is read, and ignored.</summary>
    public class CGImagePropertiesTiff
    {
        public NSMutableDictionary Dictionary { get; } = new NSMutableDictionary();
    }
}
