/*
 * Decides whether copy input applies for a capability set: true when no capabilities are given or
 * when they report a copy capability, otherwise false.
 */
namespace Norvirex.DataControl
{
    public static class BrSerioControlUtility {

        public static int INVALID = -1;

        public static bool IsInputStrApplicableCopy(IBrSerioCapabilities caps)
        {
            if (caps == null)
            {
                //if no capabilities are passed in, return true.
                return true;
            }
            if (caps.getCopy() != null)
            {
                return true;
            }
            return false;
        }
    }
}
