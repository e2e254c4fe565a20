/*
 * Values equal the pages per sheet, so casting L_4in1 to int gives 4.
 */
namespace Norvirex.Common.Device
{
    public enum BrPrintLayout
    {
        L_1in1 = 1,
        L_2in1 = 2,
        L_4in1 = 4,
        L_9in1 = 9,
        L_16in1 = 16
    }
}
