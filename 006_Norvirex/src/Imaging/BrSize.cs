/*
 * Size types in integer, float and inch units. BrInchSize.GetInchSize(BrMediaSize) converts a
 * media size to inches by reading BrPaper.PaperSizes.
 */
using Norvirex.Common;
using Norvirex.Common.Device;

namespace Norvirex.Imaging {
    public class BrSize {
        public int Width { get; set; }
        public int Height { get; set; }

        public BrSize(int width, int height) {
            Width = width;
            Height = height;
        }
    }

    public class BrSizeF {
        public float Width { get; set; }
        public float Height { get; set; }

        public BrSizeF(float width, float height) {
            Width = width;
            Height = height;
        }

        public BrSizeF(BrSizeF src) {
            Width = src.Width;
            Height = src.Height;
        }
    }

    public class BrInchSize : BrSizeF {
        public BrInchSize(float widthInch, float heightInch) : base(widthInch, heightInch) { }
        public BrInchSize(BrInchSize src) : base(src) { }

        /// <summary>
        /// Millimetre helper using 0.03937 in per mm, the same factor as BrPaper.ByMM.
        /// </summary>
        private static BrInchSize GetInchSize(float widthMM, float heightMM) {
            const float M2I = 0.03937f;
            return new BrInchSize(widthMM * M2I, heightMM * M2I);
        }

        /// <summary>
        /// Narrows the table's double values to float, so NA_Letter gives 8.5 x 11. A media size
        /// with no table entry, such as Undefined, throws KeyNotFoundException.
        /// </summary>
        public static BrInchSize GetInchSize(BrMediaSize media) {
            BrDeviceMasterData.BrPaper paper = BrDeviceMasterData.BrPaper.PaperSizes[media];
            return new BrInchSize((float)paper.Width, (float)paper.Height);
        }
    }
}
