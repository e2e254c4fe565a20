/*
 * Converts reply strings to bool or int, returning the given default instead of throwing on null
 * or malformed text.
 */
namespace Norvirex.Common.DeviceControl
{
    internal static class TryParse
    {
        internal static bool AsBool(string value, bool defaultValue = false)
        {
            // "True" or "false" in any case are accepted, while "1" or "yes" give the default.
            if (bool.TryParse(value, out bool obj))
            {
                return obj;
            }
            else
            {
                return defaultValue;
            }
        }

        internal static int AsInt(string value, int defaultValue = 0)
        {
            // Text that overflows int, such as "3000000000", also gives the default.
            if (int.TryParse(value, out int obj))
            {
                return obj;
            }
            else
            {
                return defaultValue;
            }
        }
    }
}
