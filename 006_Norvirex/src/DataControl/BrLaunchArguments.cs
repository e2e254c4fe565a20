/*
 * Declares a memberless type that the LaunchArguments XML element deserializes into.
 */
namespace Norvirex.DataControl
{
    public class BrLaunchArguments
    {
    }
}
