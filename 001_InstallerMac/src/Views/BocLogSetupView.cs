/*
 * Nib-registered view that draws only BaseView's background and top border. Both constructors call
 * an empty Initialize.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace Installer.Mac.Views
{
    [Register("BocLogSetupView")]
    public class BocLogSetupView : BaseView
    {
        public BocLogSetupView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public BocLogSetupView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        void Initialize()
        {
        }
    }
}
