/*
 * Holds the DXTYPE value from a DXCONFIG reply, or an empty string when the reply has none.
 */
namespace Norvirex.Common.DeviceControl
{
    public class DuplexConfigInfo
    {

        public string Type { get; internal set; } = string.Empty;

        public override string ToString()
        {
            return string.Format("DuplexConfigInfo: Type={0}", Type);
        }
    }
}
