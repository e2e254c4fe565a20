// Plain stand-in for the macOS binding CoreText: a font is its name and size (text is measured, never drawn).
using Foundation;

namespace CoreText
{
    public class CTFont : NSObject
    {
        public CTFont(string name, nfloat size)
        {
            FamilyName = name;
            Size = size;
        }

        public string FamilyName { get; }
        public nfloat Size { get; }
    }
}
