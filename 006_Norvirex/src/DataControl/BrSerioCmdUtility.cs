/*
 * Turns null or empty strings into null and returns any other string unchanged.
 */
namespace Norvirex.DataControl
{
    public static class BrSerioCmdUtility
    {
        public static string StringOrNull(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return null;
            }
            return s;
        }
    }
}
