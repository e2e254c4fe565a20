/*
 * Declares an empty class with only a parameterless constructor.
 */
namespace BfPlatformLib.Mac
{
    public class MyClass
    {
        public MyClass()
        {
        }
    }
}
