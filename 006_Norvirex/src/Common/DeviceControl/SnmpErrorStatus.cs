namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// The error-status of an SNMPv1 response, taken from the packet as an integer. The tree reads
    /// only NoError; the numbers are those of RFC 1157.
    /// </summary>
    public enum SnmpErrorStatus
    {
        NoError = 0,
        TooBig = 1,
        NoSuchName = 2,
        BadValue = 3,
        ReadOnly = 4,
        GenErr = 5
    }
}
