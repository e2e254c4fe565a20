namespace Norvirex.Common.Device
{
    /// <summary>
    /// Printer engine kind. BrNetworkDeviceEnumerator casts it from the print engine type the
    /// device reports over SNMP; the tree holds none of those numbers, so they are set here.
    /// UNDEFINED is the library's own value for a device that gave no answer.
    /// </summary>
    public enum BrPrinterModelType
    {
        UNDEFINED = -1,
        UNKNOWN = 0,
        PRINT_INKJET = 1,
        PRINT_LASER = 2,
        PRINT_LED = 3
    }
}
