/*
 * AppKit view registered for the license screen's nib; both constructors call an empty Initialize,
 * so everything the view does comes from BaseView.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Mac.Binding.Views;
using MvvmCross.Platforms.Mac.Presenters.Attributes;
using Installer.Mac.Utilities;
using Installer.Core.Extensions;
using Installer.Core.ViewModels;
using BfLogger;
using Installer.Resources.Strings;

namespace Installer.Mac.Views
{
    [Register(nameof(LicenseView))]
    public class LicenseView : BaseView
    {
        public LicenseView(NativeHandle handle) : base (handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public LicenseView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        void Initialize()
        { 
        }
    }
}
