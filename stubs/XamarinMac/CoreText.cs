// Plain stand-in for the macOS binding CoreText: a font is its size (text is measured, never drawn).
using Foundation;

namespace CoreText
{
    public class CTFont : NSObject
    {
        public CTFont(string name, nfloat size) { Size = size; }

        public nfloat Size { get; }
    }
}
