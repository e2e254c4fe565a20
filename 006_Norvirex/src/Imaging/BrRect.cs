/*
 * Rectangles given by an origin and a size, in integer and float variants. Properties are settable
 * and unchecked, so negative widths or heights are stored as given.
 */
namespace Norvirex.Imaging {
    public class BrRectangle {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public BrRectangle(int x, int y, int width, int height) {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }


    }

    public class BrRectangleF {
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }

        public BrRectangleF(float x, float y, float width, float height) {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }
}
