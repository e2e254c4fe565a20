/*
 * AppKit view registered for the privacy policy screen's nib, with empty initialization; all
 * behaviour comes from BaseView.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace Installer.Mac.Views
{
    [Register(nameof(PPView))]
    public class PPView : BaseView
    {
        public PPView(NativeHandle handle) : base (handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public PPView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        void Initialize()
        { 
        }

        void ReleaseDesignerOutlets ()
        {
        }
    }
}
