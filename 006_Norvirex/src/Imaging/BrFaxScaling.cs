/*
 * Whether a fax page keeps its size or fits the paper.
 */
namespace Norvirex.Imaging
{
    public enum BrFaxScaling
    {
        NoScaling,
        FitToPaper
    }
}
