/*
 * Label formats numbered from 1, so default(BrLabelFormat), which is 0, matches no member.
 */
namespace Norvirex.Common.Device
{
    #region Label
    public enum BrLabelFormat
    {
        BRJPC = 1, 
        HBP = 2, 
    }

    #endregion
}
