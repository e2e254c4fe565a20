namespace Norvirex.Common.Util
{
    /// <summary>
    /// Maps a value in 0..max onto 0..range, e.g. bytes received of a page onto its progress.
    /// Values outside 0..max give the nearest end of the range.
    /// </summary>
    public class BrValueCoordinator
    {
        private readonly int mMax;
        private readonly int mRange;

        public BrValueCoordinator(int max, int range)
        {
            mMax = max;
            mRange = range;
        }

        public int coordinateValueInRange(int value)
        {
            if (mMax <= 0 || value <= 0)
            {
                return 0;
            }
            if (value >= mMax)
            {
                return mRange;
            }
            return (int)((long)value * mRange / mMax);
        }
    }
}
