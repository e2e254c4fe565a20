/*
 * Wraps a raw pixel buffer with its width, height, bytes per row and colour format. It also maps
 * each format to the byte position of every channel within a pixel.
 */
using System.Linq;

namespace Norvirex.Imaging {
    public class BrPixels {

        public enum BrColorFormat {
            // Copied from Android: BgraXXXX mean Big-endian.
            ARGB8888,
            BGRA8888,
            RGBA8888,
            ABGR8888,
            RGB888,
            BGR888,
            Gray8,

			BW1,
			WB1,

			R8_G8_B8,  // 24Bit, each color plane
			Gray8withPadding, // Scantrol型式のグレ[Scale系 1byte, 8bit/pixel + パディング
		}

        /// <summary>
        /// The constructor stores the array reference it is given, so writes through either
        /// reference are seen by both.
        /// </summary>
        public byte[] PixelsData;
        public int Width;
        public int Height;
        public int BytesPerRow;
        public BrColorFormat ColorFormat;

        public BrPixels(byte[] pixels, int width, int height, int bytesPerRow, BrColorFormat order) {
            PixelsData = pixels;
            Width = width;
            Height = height;
            BytesPerRow = bytesPerRow;
            ColorFormat = order;
        }

        public class BrQuantumIndex {
            public int A { get; private set; }
            public int R { get; private set; }
            public int G { get; private set; }
            public int B { get; private set; }

            internal BrQuantumIndex(int a, int r, int g, int b) { A = a; R = r; G = g; B = b; }
        }


        /// <summary>
        /// Returns the channel offsets; BGRA8888, for example, gives B at 0, G at 1, R at 2 and A
        /// at 3. The 24-bit formats reuse the RGBA and BGRA layouts. Formats without a case, such
        /// as Gray8 or BW1, fall back to ARGB order 0, 1, 2, 3.
        /// </summary>
        public static BrQuantumIndex QuantumIndex(BrColorFormat format) {
            switch (format) {
                case BrColorFormat.ARGB8888: return new BrQuantumIndex(0, 1, 2, 3);
                case BrColorFormat.ABGR8888: return new BrQuantumIndex(0, 3, 2, 1);
                case BrColorFormat.RGBA8888: return new BrQuantumIndex(3, 0, 1, 2);
                case BrColorFormat.BGRA8888: return new BrQuantumIndex(3, 2, 1, 0);
                case BrColorFormat.RGB888: return new BrQuantumIndex(3, 0, 1, 2);
                case BrColorFormat.BGR888: return new BrQuantumIndex(3, 2, 1, 0);
            }
            return new BrQuantumIndex(0, 1, 2, 3);
        }
    }
}
