/*
 * Collation setting with implicit values: ON is 0 and OFF is 1.
 */
namespace Norvirex.Common.Device
{
    public enum BrPrintCollate
    {
        ON,
        OFF
    }
}
