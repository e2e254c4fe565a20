/*
 * AppKit view registered for the device selection screen's nib; both constructors call an
 * Initialize that is empty.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace Installer.Mac.Views
{
    [Register(nameof(SelectDeviceView))]
    public class SelectDeviceView : BaseView
    {
        public SelectDeviceView(NativeHandle handle) : base (handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public SelectDeviceView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        void Initialize()
        { 
        }
    }
}
