/*
 * Two fax resolution settings, with Standard as 0 and Fine as 1.
 */
namespace Norvirex.Common.Device
{
    public enum BrFaxResolution
    {
        Standard,
        Fine
    }
}
