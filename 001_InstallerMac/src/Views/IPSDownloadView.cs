/*
 * Native AppKit view for the IPS download screen, registered with the Objective-C runtime so a nib
 * can create it; both constructors call an Initialize that does nothing.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace Installer.Mac.Views
{
    [Register(nameof(IPSDownloadView))]
    public class IPSDownloadView : BaseView
    {
        public IPSDownloadView(NativeHandle handle) : base (handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public IPSDownloadView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        void Initialize()
        { 
        }
    }
}
