// Plain stand-in for the macOS binding AppKit: colours, fonts, images, paths and text attributes (held, never drawn).
using System;
using System.IO;
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public class NSColor : NSObject
    {
        NSColor(nfloat red, nfloat green, nfloat blue, nfloat alpha)
        {
            RedComponent = red;
            GreenComponent = green;
            BlueComponent = blue;
            AlphaComponent = alpha;
        }

        public static NSColor FromRgba(nfloat red, nfloat green, nfloat blue, nfloat alpha) => new NSColor(red, green, blue, alpha);

        public static NSColor FromCGColor(CGColor cgColor)
        {
            var c = cgColor.Components;
            // Reads exactly four components as red, green, blue and alpha, so a colour with fewer
            // components, such as a grey one, fails here. AppKit converts from any colour space.
            return new NSColor(c[0], c[1], c[2], c[3]);
        }

        public static NSColor Clear => new NSColor(0, 0, 0, 0);
        public static NSColor Black => new NSColor(0, 0, 0, 1);
        public static NSColor White => new NSColor(1, 1, 1, 1);
        public static NSColor LightGray => new NSColor(2 / 3f, 2 / 3f, 2 / 3f, 1);
        public static NSColor Link => new NSColor(0, 0.41f, 0.85f, 1);

        public nfloat RedComponent { get; }
        public nfloat GreenComponent { get; }
        public nfloat BlueComponent { get; }
        public nfloat AlphaComponent { get; }

        public CGColor CGColor => new CGColor(RedComponent, GreenComponent, BlueComponent, AlphaComponent);

        public virtual void Set() { }

        public virtual void SetFill() { }
    }

    public class NSFont : NSObject
    {
        NSFont(nfloat size) { PointSize = size; }

        /// <summary>
        /// Keeps the size as given, so 0 stays 0. AppKit gives the default system font size for 0.
        /// </summary>
        public static NSFont SystemFontOfSize(nfloat fontSize) => new NSFont(fontSize);

        public nfloat PointSize { get; }
    }

    [Flags]
    public enum NSFontTraitMask : ulong
    {
        Italic = 1,
        Bold = 2,
    }

    public enum NSUnderlineStyle : long
    {
        None = 0,
        Single = 1,
        Thick = 2,
        Double = 9,
    }

    /// <summary>An image is its encoded bytes; named images are Contents/Resources/&lt;name&gt;.png.</summary>
    public class NSImage : NSObject
    {
        readonly byte[] bytes;

        NSImage(byte[] bytes) { this.bytes = bytes; }

        public nuint Length => (nuint)bytes.Length;

        public static NSImage ImageNamed(string name)
        {
            var path = NSBundle.MainBundle.PathForResource(name, Path.HasExtension(name) ? null : "png");
            if (path == null || Directory.Exists(path))
                return null;
            using (var stream = File.OpenRead(path))
                return FromStream(stream);
        }

        /// <summary>Null when the stream holds no image that ImageIO can read.</summary>
        public static NSImage FromStream(Stream stream)
        {
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                var data = copy.ToArray();
                return ImageIO.ImageCodec.CanDecode(data) ? new NSImage(data) : null;
            }
        }
    }

    public class NSBezierPath : NSObject
    {
        public virtual nfloat LineWidth { get; set; } = 1;

        public virtual void MoveTo(CGPoint point) { }

        public virtual void LineTo(CGPoint point) { }

        public virtual void Stroke() { }
    }

    public static class NSGraphics
    {
        public static void RectFill(CGRect aRect) { }
    }

    public class NSCursor : NSObject
    {
        public static NSCursor PointingHandCursor { get; } = new NSCursor();
    }

    public static class NSStringAttributeKey
    {
        public static readonly NSString Font = new NSString("NSFont");
        public static readonly NSString ForegroundColor = new NSString("NSColor");
        public static readonly NSString Link = new NSString("NSLink");
        public static readonly NSString UnderlineColor = new NSString("NSUnderlineColor");
        public static readonly NSString UnderlineStyle = new NSString("NSUnderline");
        public static readonly NSString Cursor = new NSString("NSCursor");
    }

    public class NSStringAttributes
    {
        public NSColor ForegroundColor { get; set; }
        public NSFont Font { get; set; }
    }
}
