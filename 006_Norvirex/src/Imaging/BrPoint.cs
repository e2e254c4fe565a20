/*
 * Point types for integer and float coordinates. BrInchPoint is a float point whose values are
 * inches, and the float types have copy constructors that BrPageImageParams uses.
 */
using Norvirex.Common.Device;

namespace Norvirex.Imaging {
    public class BrPoint {
        public int X;
        public int Y;

        public BrPoint(int x, int y) { X = x; Y = y; }
    }

    public class BrPointF {
        public float X;
        public float Y;

        public BrPointF(float x, float y) { X = x; Y = y; }
        public BrPointF(BrPointF src) { X = src.X; Y = src.Y; }
    }

    public class BrInchPoint : BrPointF {
        public BrInchPoint(float inchX, float inchY) : base(inchX, inchY) { }
        public BrInchPoint(BrInchPoint src) : base(src) { }
    }
}
