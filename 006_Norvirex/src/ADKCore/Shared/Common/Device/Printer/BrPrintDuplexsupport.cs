/*
 * Duplex capability flag with explicit values: On is 1 and Off is 0.
 */
namespace ADKCore.Shared.Common.Device.Printer
{
    public enum BrPrintDuplexsupport
    {
        // 印刷機が両面印刷可能
        On = 1,

        // 印刷機が両面印刷不可能
        Off = 0
    }
}
