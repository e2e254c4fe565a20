namespace Norvirex.Common.Device
{
    /// <summary>
    /// Margins of a page in inches, like BrPageImageParams' offset.
    /// </summary>
    public class BrPaperMargin
    {
        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }

        public BrPaperMargin()
        {
        }

        public BrPaperMargin(BrPaperMargin src)
        {
            Left = src.Left;
            Top = src.Top;
            Right = src.Right;
            Bottom = src.Bottom;
        }
    }
}
