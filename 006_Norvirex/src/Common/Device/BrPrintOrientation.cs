/*
 * Orientation modes; BrPageImageParams defaults to AutoRotation.
 */
namespace Norvirex.Common.Device
{
    public enum BrPrintOrientation
    {
        Portrait,
        Landscape,
        AutoRotation
    }
}
