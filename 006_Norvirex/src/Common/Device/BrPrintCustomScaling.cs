namespace Norvirex.Common.Device
{
    /// <summary>
    /// A user-chosen print scale in percent.
    /// </summary>
    public class BrPrintCustomScaling
    {
        public int Percentage { get; set; }

        public BrPrintCustomScaling()
        {
        }

        public BrPrintCustomScaling(BrPrintCustomScaling src)
        {
            Percentage = src.Percentage;
        }
    }
}
