namespace Norvirex.Common.Device
{
    /// <summary>
    /// Resolution in dots per inch, across and down.
    /// </summary>
    public class BrResolution
    {
        public int Width { get; set; }
        public int Height { get; set; }

        public BrResolution(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public BrResolution(BrResolution src) : this(src.Width, src.Height)
        {
        }
    }
}
