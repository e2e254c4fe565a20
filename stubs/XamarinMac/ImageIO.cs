// Plain stand-in for the macOS binding ImageIO: reads PNG, JPEG, BMP, GIF and plain TIFF files; writes JPEG, PNG, BMP and TIFF.
using System;
using System.Buffers;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using CoreGraphics;
using Foundation;
using JpegLibrary;
using ObjCRuntime;
using StbImageSharp;

namespace ImageIO
{
    public class CGImageOptions
    {
    }

    public class CGImageDestinationOptions
    {
        public float? LossyCompressionQuality { get; set; }
        public CGImagePropertiesTiff TiffDictionary { get; set; }
    }

    public static class CGImageProperties
    {
        public static readonly NSString TIFFCompression = new NSString("Compression");
    }

    /// <summary>An image file read whole; it holds one image.</summary>
    public class CGImageSource : NativeObject
    {
        readonly byte[] bytes;

        CGImageSource(byte[] bytes) { this.bytes = bytes; }

        /// <summary>Null when the file cannot be read.</summary>
        public static CGImageSource FromUrl(NSUrl url)
        {
            try
            {
                return new CGImageSource(File.ReadAllBytes(url.Path));
            }
            catch (IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
        }

        /// <summary>
        /// An image with many frames, such as an animated GIF or a multi-page TIFF, counts as 1 in
        /// this stub; Image I/O counts every frame, and CreateImage can read each of them by index.
        /// </summary>
        public nint ImageCount => ImageCodec.CanDecode(bytes) ? 1 : 0;

        public CGImage CreateImage(int index, CGImageOptions options) => index == 0 ? ImageCodec.Decode(bytes) : null;
    }

    /// <summary>Collects one image and encodes it into the data on Close.</summary>
    public class CGImageDestination : NativeObject
    {
        readonly NSMutableData data;
        readonly string typeIdentifier;
        CGImage image;
        CGImageDestinationOptions options;

        CGImageDestination(NSMutableData data, string typeIdentifier)
        {
            this.data = data;
            this.typeIdentifier = typeIdentifier;
        }

        /// <summary>Null for a type that cannot be written.</summary>
        public static CGImageDestination Create(NSMutableData data, string typeIdentifier, int imageCount) =>
            ImageCodec.CanEncode(typeIdentifier) ? new CGImageDestination(data, typeIdentifier) : null;

        public void AddImage(CGImage image, CGImageDestinationOptions options = null)
        {
            // A later call replaces the earlier image in this stub, and imageCount is ignored;
            // Image I/O adds each image as a further frame.
            this.image = image;
            this.options = options;
        }

        public bool Close()
        {
            if (image == null)
                return false;
            data.SetBytes(ImageCodec.Encode(image, typeIdentifier, options?.LossyCompressionQuality ?? 0.8f));
            return true;
        }
    }

    internal static class ImageCodec
    {
        static bool IsTiff(byte[] b) => b.Length > 8 && (b[0] == 'I' && b[1] == 'I' && b[2] == 42 || b[0] == 'M' && b[1] == 'M' && b[3] == 42);

        internal static bool CanDecode(byte[] bytes)
        {
            if (IsTiff(bytes))
                return true;
            using (var stream = new MemoryStream(bytes))
                return ImageInfo.FromStream(stream) != null;
        }

        internal static CGImage Decode(byte[] bytes)
        {
            if (IsTiff(bytes))
                return DecodeTiff(bytes);
            // Every decoded image comes out as 8 bits per channel with straight alpha in this
            // stub, so a 16-bit PNG loses its low bits; Image I/O keeps 16-bit and float formats.
            var result = ImageResult.FromMemory(bytes, ColorComponents.RedGreenBlueAlpha);
            var argb = result.Data;
            for (var i = 0; i < argb.Length; i += 4)
            {
                var a = argb[i + 3];
                argb[i + 3] = argb[i + 2];
                argb[i + 2] = argb[i + 1];
                argb[i + 1] = argb[i];
                argb[i] = a;
            }
            return CGImage.FromStraightArgb(result.Width, result.Height, argb);
        }

        internal static bool CanEncode(string type) =>
            type == MobileCoreServices.UTType.JPEG || type == MobileCoreServices.UTType.PNG ||
            type == MobileCoreServices.UTType.BMP || type == MobileCoreServices.UTType.TIFF;

        internal static byte[] Encode(CGImage image, string type, float quality)
        {
            int width = (int)image.Width, height = (int)image.Height;
            var argb = image.ToStraightArgb();
            if (type == MobileCoreServices.UTType.JPEG)
                return EncodeJpeg(width, height, argb, (int)Math.Round(Math.Clamp(quality, 0, 1) * 100));
            if (type == MobileCoreServices.UTType.PNG)
                return EncodePng(width, height, argb);
            if (type == MobileCoreServices.UTType.BMP)
                return EncodeBmp(width, height, argb);
            return EncodeTiff(width, height, argb);
        }

        /// <summary>Baseline JPEG, YCbCr without subsampling, standard tables scaled by quality (1..100).</summary>
        static byte[] EncodeJpeg(int width, int height, byte[] argb, int quality)
        {
            quality = Math.Clamp(quality, 1, 100);
            var encoder = new JpegEncoder();
            encoder.SetQuantizationTable(JpegStandardQuantizationTable.ScaleByQuality(JpegStandardQuantizationTable.GetLuminanceTable(JpegElementPrecision.Precision8Bit, 0), quality));
            encoder.SetQuantizationTable(JpegStandardQuantizationTable.ScaleByQuality(JpegStandardQuantizationTable.GetChrominanceTable(JpegElementPrecision.Precision8Bit, 1), quality));
            encoder.SetHuffmanTable(true, 0, JpegStandardHuffmanEncodingTable.GetLuminanceDCTable());
            encoder.SetHuffmanTable(false, 0, JpegStandardHuffmanEncodingTable.GetLuminanceACTable());
            encoder.SetHuffmanTable(true, 1, JpegStandardHuffmanEncodingTable.GetChrominanceDCTable());
            encoder.SetHuffmanTable(false, 1, JpegStandardHuffmanEncodingTable.GetChrominanceACTable());
            encoder.AddComponent(1, 0, 0, 0, 1, 1);
            encoder.AddComponent(2, 1, 1, 1, 1, 1);
            encoder.AddComponent(3, 1, 1, 1, 1, 1);
            encoder.SetInputReader(new YCbCrReader(width, height, argb));
            var output = new ArrayBufferWriter<byte>();
            encoder.SetOutput(output);
            encoder.Encode();
            return output.WrittenSpan.ToArray();
        }

        /// <summary>Hands 8x8 blocks of Y, Cb or Cr to the encoder; transparent pixels are put over white.</summary>
        sealed class YCbCrReader : JpegBlockInputReader
        {
            readonly int width, height;
            readonly byte[] ycc;

            public YCbCrReader(int width, int height, byte[] argb)
            {
                this.width = width;
                this.height = height;
                ycc = new byte[width * height * 3];
                for (int i = 0, j = 0; i < argb.Length; i += 4, j += 3)
                {
                    int a = argb[i], r = (argb[i + 1] * a + 255 * (255 - a)) / 255, g = (argb[i + 2] * a + 255 * (255 - a)) / 255, b = (argb[i + 3] * a + 255 * (255 - a)) / 255;
                    ycc[j] = Clamp(0.299 * r + 0.587 * g + 0.114 * b);
                    ycc[j + 1] = Clamp(128 - 0.168736 * r - 0.331264 * g + 0.5 * b);
                    ycc[j + 2] = Clamp(128 + 0.5 * r - 0.418688 * g - 0.081312 * b);
                }
            }

            static byte Clamp(double v) => (byte)Math.Clamp((int)Math.Round(v), 0, 255);

            public override int Width => width;
            public override int Height => height;

            public override void ReadBlock(ref short blockRef, int componentIndex, int x, int y)
            {
                for (var by = 0; by < 8; by++)
                    for (var bx = 0; bx < 8; bx++)
                    {
                        var px = Math.Min(width - 1, x + bx);
                        var py = Math.Min(height - 1, y + by);
                        Unsafe.Add(ref blockRef, by * 8 + bx) = ycc[(py * width + px) * 3 + componentIndex];
                    }
            }
        }

        /// <summary>8-bit RGBA PNG, one IDAT, no row filters.</summary>
        static byte[] EncodePng(int width, int height, byte[] argb)
        {
            var raw = new byte[height * (width * 4 + 1)];
            for (var y = 0; y < height; y++)
            {
                var row = y * (width * 4 + 1);
                for (var x = 0; x < width; x++)
                {
                    int s = (y * width + x) * 4, d = row + 1 + x * 4;
                    raw[d] = argb[s + 1]; raw[d + 1] = argb[s + 2]; raw[d + 2] = argb[s + 3]; raw[d + 3] = argb[s];
                }
            }
            byte[] compressed;
            using (var buffer = new MemoryStream())
            {
                using (var zlib = new ZLibStream(buffer, CompressionLevel.Optimal, true))
                    zlib.Write(raw, 0, raw.Length);
                compressed = buffer.ToArray();
            }
            using (var png = new MemoryStream())
            {
                png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A });
                var header = new byte[13];
                BigEndian(header, 0, width);
                BigEndian(header, 4, height);
                header[8] = 8;
                header[9] = 6;
                WriteChunk(png, "IHDR", header);
                WriteChunk(png, "IDAT", compressed);
                WriteChunk(png, "IEND", Array.Empty<byte>());
                return png.ToArray();
            }
        }

        static void BigEndian(byte[] b, int at, int value)
        {
            b[at] = (byte)(value >> 24); b[at + 1] = (byte)(value >> 16); b[at + 2] = (byte)(value >> 8); b[at + 3] = (byte)value;
        }

        static void WriteChunk(Stream png, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, data.Length);
            for (var i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            png.Write(head);
            png.Write(data);
            var crc = 0xFFFFFFFFu;
            for (var i = 4; i < 8; i++)
                crc = Crc(crc, head[i]);
            foreach (var b in data)
                crc = Crc(crc, b);
            var tail = new byte[4];
            BigEndian(tail, 0, (int)(crc ^ 0xFFFFFFFFu));
            png.Write(tail);
        }

        static uint Crc(uint crc, byte b)
        {
            crc ^= b;
            for (var k = 0; k < 8; k++)
                crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            return crc;
        }

        /// <summary>24-bit bottom-up BMP; transparent pixels are put over white.</summary>
        static byte[] EncodeBmp(int width, int height, byte[] argb)
        {
            var stride = (width * 3 + 3) & ~3;
            var size = 54 + stride * height;
            var bmp = new byte[size];
            bmp[0] = (byte)'B'; bmp[1] = (byte)'M';
            BitConverter.TryWriteBytes(new Span<byte>(bmp, 2, 4), size);
            BitConverter.TryWriteBytes(new Span<byte>(bmp, 10, 4), 54);
            BitConverter.TryWriteBytes(new Span<byte>(bmp, 14, 4), 40);
            BitConverter.TryWriteBytes(new Span<byte>(bmp, 18, 4), width);
            BitConverter.TryWriteBytes(new Span<byte>(bmp, 22, 4), height);
            BitConverter.TryWriteBytes(new Span<byte>(bmp, 26, 2), (short)1);
            BitConverter.TryWriteBytes(new Span<byte>(bmp, 28, 2), (short)24);
            BitConverter.TryWriteBytes(new Span<byte>(bmp, 34, 4), stride * height);
            for (var y = 0; y < height; y++)
                for (var x = 0; x < width; x++)
                {
                    int s = (y * width + x) * 4, d = 54 + (height - 1 - y) * stride + x * 3, a = argb[s];
                    bmp[d] = (byte)((argb[s + 3] * a + 255 * (255 - a)) / 255);
                    bmp[d + 1] = (byte)((argb[s + 2] * a + 255 * (255 - a)) / 255);
                    bmp[d + 2] = (byte)((argb[s + 1] * a + 255 * (255 - a)) / 255);
                }
            return bmp;
        }

        /// <summary>Uncompressed little-endian TIFF, 8-bit RGBA in one strip (the compression option is not applied).</summary>
        static byte[] EncodeTiff(int width, int height, byte[] argb)
        {
            const int entries = 11, ifdOffset = 8, bitsOffset = ifdOffset + 2 + entries * 12 + 4, dataOffset = bitsOffset + 8;
            var tiff = new byte[dataOffset + argb.Length];
            tiff[0] = (byte)'I'; tiff[1] = (byte)'I'; tiff[2] = 42;
            BitConverter.TryWriteBytes(new Span<byte>(tiff, 4, 4), ifdOffset);
            BitConverter.TryWriteBytes(new Span<byte>(tiff, ifdOffset, 2), (short)entries);
            var at = ifdOffset + 2;
            void Entry(short tag, short type, int count, int value)
            {
                BitConverter.TryWriteBytes(new Span<byte>(tiff, at, 2), tag);
                BitConverter.TryWriteBytes(new Span<byte>(tiff, at + 2, 2), type);
                BitConverter.TryWriteBytes(new Span<byte>(tiff, at + 4, 4), count);
                if (type == 3 && count == 1)
                    BitConverter.TryWriteBytes(new Span<byte>(tiff, at + 8, 2), (short)value);
                else
                    BitConverter.TryWriteBytes(new Span<byte>(tiff, at + 8, 4), value);
                at += 12;
            }
            Entry(256, 4, 1, width);
            Entry(257, 4, 1, height);
            Entry(258, 3, 4, bitsOffset);
            Entry(259, 3, 1, 1);
            Entry(262, 3, 1, 2);
            Entry(273, 4, 1, dataOffset);
            Entry(277, 3, 1, 4);
            Entry(278, 4, 1, height);
            Entry(279, 4, 1, argb.Length);
            Entry(284, 3, 1, 1);
            Entry(338, 3, 1, 2);
            for (var i = 0; i < 4; i++)
                tiff[bitsOffset + i * 2] = 8;
            for (var i = 0; i < argb.Length; i += 4)
            {
                tiff[dataOffset + i] = argb[i + 1];
                tiff[dataOffset + i + 1] = argb[i + 2];
                tiff[dataOffset + i + 2] = argb[i + 3];
                tiff[dataOffset + i + 3] = argb[i];
            }
            return tiff;
        }

        /// <summary>Reads uncompressed 8-bit RGB or RGBA TIFF in chunky strips, the kind EncodeTiff writes.</summary>
        static CGImage DecodeTiff(byte[] b)
        {
            var little = b[0] == 'I';
            int U16(int at) => little ? b[at] | b[at + 1] << 8 : b[at] << 8 | b[at + 1];
            int U32(int at) => little ? b[at] | b[at + 1] << 8 | b[at + 2] << 16 | b[at + 3] << 24 : b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
            var ifd = U32(4);
            int width = 0, height = 0, compression = 1, samples = 1, stripCount = 0, stripOffsets = 0, stripType = 4, rowsPerStrip = int.MaxValue;
            for (var i = 0; i < U16(ifd); i++)
            {
                var e = ifd + 2 + i * 12;
                int tag = U16(e), type = U16(e + 2), count = U32(e + 4), value = type == 3 ? U16(e + 8) : U32(e + 8);
                switch (tag)
                {
                    case 256: width = value; break;
                    case 257: height = value; break;
                    case 259: compression = value; break;
                    case 273: stripCount = count; stripType = type; stripOffsets = count == 1 ? e + 8 : value; break;
                    case 277: samples = value; break;
                    case 278: rowsPerStrip = value; break;
                }
            }
            // Compressed TIFF files, such as LZW or PackBits, throw here even though CanDecode
            // already counted them as one image; Image I/O reads these compressions.
            if (compression != 1 || samples < 3)
                throw new NotSupportedException("Only uncompressed RGB or RGBA TIFF files can be read.");
            var argb = new byte[width * height * 4];
            for (var y = 0; y < height; y++)
            {
                var strip = Math.Min(stripCount - 1, y / rowsPerStrip);
                var start = (stripType == 3 ? U16(stripOffsets + strip * 2) : U32(stripOffsets + strip * 4)) + (y - strip * rowsPerStrip) * width * samples;
                for (var x = 0; x < width; x++)
                {
                    int s = start + x * samples, d = (y * width + x) * 4;
                    argb[d] = samples > 3 ? b[s + 3] : (byte)255;
                    argb[d + 1] = b[s];
                    argb[d + 2] = b[s + 1];
                    argb[d + 3] = b[s + 2];
                }
            }
            return CGImage.FromStraightArgb(width, height, argb);
        }
    }
}
