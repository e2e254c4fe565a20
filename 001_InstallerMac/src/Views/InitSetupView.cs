/*
 * Registers InitSetupView under that Objective-C name so a nib can create it; both constructors
 * only call an empty Initialize.
 */
using Foundation;

namespace Installer.Mac.Views
{
    [Register("InitSetupView")]
    public class InitSetupView : BaseView
    {
        public InitSetupView(ObjCRuntime.NativeHandle handle) : base(handle) { Initialize(); }

        [Export("initWithCoder:")]
        public InitSetupView(NSCoder coder) : base(coder) { Initialize(); }

        private void Initialize() {
        }
    }
}
