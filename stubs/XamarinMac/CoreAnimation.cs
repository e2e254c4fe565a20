// Plain stand-in for the macOS binding CoreAnimation: a layer holds its look; nothing is drawn.
using CoreGraphics;
using Foundation;

namespace CoreAnimation
{
    public class CALayer : NSObject
    {
        public CGColor BackgroundColor { get; set; }
        public CGColor BorderColor { get; set; }
        public nfloat BorderWidth { get; set; }
        public nfloat CornerRadius { get; set; }
        public bool MasksToBounds { get; set; }
    }
}
