/*
 * Content view of the About window. It is registered for nib loading and draws only what BaseView
 * draws.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace Installer.Mac.Views
{
    [Register("AboutView")]
    public class AboutView : BaseView
    {
        public AboutView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public AboutView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        void Initialize()
        {
        }
    }
}
