/*
 * Registers ChooseDeviceView with the Objective-C runtime as a BaseView subclass whose
 * native-handle and initWithCoder: constructors both call an empty Initialize.
 */
using Foundation;
using Installer.Core.Services;
using Installer.Resources.Strings;
using ObjCRuntime;

namespace Installer.Mac.Views
{
    [Register("ChooseDeviceView")]
    public class ChooseDeviceView : BaseView
    {
        public ChooseDeviceView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public ChooseDeviceView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
