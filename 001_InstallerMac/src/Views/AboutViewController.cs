using System;
using AppKit;
using Foundation;
using ObjCRuntime;
using MvvmCross.Platforms.Mac.Presenters.Attributes;
using MvvmCross.Platforms.Mac.Views;
using Installer.Core.ViewModels;
using Installer.Core.Const;
using Installer.Mac.Services;

using Installer.Mac.Utilities;
using Installer.Resources.Strings;

namespace Installer.Mac.Views
{
    using Resources = Installer.Resources.Strings.Resources;
    [MvxModalPresentation]
    [Register("AboutViewController")]
    public class AboutViewController : BaseController
    {
        /// <summary>
        /// Kept in a field so that OnWindowClose can remove the same delegate it added.
        /// </summary>
        EventHandler OkAction;

        public AboutViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public AboutViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Loads the "AboutView" nib from the main bundle. AppDelegate uses this constructor for
        /// the About menu item.
        /// </summary>
        public AboutViewController() : base("AboutView", NSBundle.MainBundle)
        {
            Initialize();
        }

        void Initialize()
        {
        }

        /// <summary>
        /// Typed view of base.View. The cast fails if the nib's view is not an AboutView.
        /// </summary>
        public new AboutView View
        {
            get => (AboutView)base.View;
        }

        public new AboutViewModel ViewModel
        {
            get => (AboutViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        #region BaseControllerのオーバーライド

        /// <summary>
        /// This value is reported to BaseController through its abstract IsDialogViewController.
        /// </summary>
        protected override bool IsDialogViewController => false;

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        protected override void InitializeViews()
        {
            AppName.StringValue = NSBundle.MainBundle.ObjectForInfoDictionary(AppConst.BundleNameKey).ToString();
            // Shown as "Version " followed by the version and build, formatted the same way as the
            // app version in AppDelegate.
            AppVersion.StringValue = "Version " + string.Format(AppConst.VersionFormat,
                NSBundle.MainBundle.ObjectForInfoDictionary(AppConst.VersionKey).ToString(),
                NSBundle.MainBundle.ObjectForInfoDictionary(AppConst.BuildKey).ToString());
            AppCopyright.StringValue = NSBundle.MainBundle.ObjectForInfoDictionary(AppConst.CopyrightKey).ToString();
            OKButton.Title = Resources.APPLI_LICENSE;
            // Uses the same gray as BaseView's default background.
            View.BackgroundColor = StringToColorUtility.ConvertNSColorFromString("#FFECECEC");
            OkAction = (s, e) =>
            {
                this.ShowLicense();
            };
            OKButton.Activated += OkAction;
        }

        protected override void SetBindings()
        {
        }

        void ShowLicense()
        {
            // Each click creates a new dialog service. The LicenseViewModel receives its Dismiss
            // method so the license screen can close its own dialog.
            var presenter = new ModalDialogService();
            var vc = new LicenseViewController()
            {
                ViewModel = new LicenseViewModel(presenter.Dismiss)
            };
            presenter.ShowModalDialog(vc);
        }

        /// <summary>
        /// Called once, from BaseController's window-will-close observer, after which clicks no
        /// longer open the license.
        /// </summary>
        protected override void OnWindowClose()
        {
            base.OnWindowClose();
            OKButton.Activated -= OkAction;
        }
        #endregion

        #region Outlet
        [Outlet]
        NSTextField AppCopyright { get; set; }

        [Outlet]
        NSTextField AppName { get; set; }

        [Outlet]
        NSTextField AppVersion { get; set; }

        [Outlet]
        NSImageView Icon { get; set; }

        [Outlet]
        NSButton OKButton { get; set; }
        #endregion

        /// <summary>
        /// Disposes each connected outlet and clears it, so repeated calls are harmless.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (AppName != null)
            {
                AppName.Dispose();
                AppName = null;
            }
            if (AppCopyright != null)
            {
                AppCopyright.Dispose();
                AppCopyright = null;
            }
            if (AppVersion != null)
            {
                AppVersion.Dispose();
                AppVersion = null;
            }
            if (Icon != null)
            {
                Icon.Dispose();
                Icon = null;
            }
            if (OKButton != null)
            {
                OKButton.Dispose();
                OKButton = null;
            }
        }
    }
}
