/*
 * Drives the IPS download screen: it fills labels and buttons with localized text, binds the
 * Download and Cancel buttons to the view model's commands, and gives the view model a callback
 * that opens its download URL through the system workspace. The callback is installed in
 * ViewDidLoad, so the view model can only open the URL once the view has loaded. The outcome of
 * each open attempt is logged as success, error or exception. When the window closes while the
 * installer's current step is still this screen, the time spent on the screen is logged before
 * base closing runs.
 */
using System;
using AppKit;
using Foundation;
using ObjCRuntime;
using Installer.Core.Const;
using Installer.Core.Extensions;
using Installer.Core.Services;
using Installer.Core.ViewModels;
using Installer.Mac.Utilities;
using Installer.Resources.Strings;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Mac.Binding.Views;
using MvvmCross.Platforms.Mac.Presenters.Attributes;
using Installer.Common.Log;

namespace Installer.Mac.Views
{
    using Resources = Installer.Resources.Strings.Resources;
    /// <summary>
    /// Shown as content inside the main window rather than as a modal sheet.
    /// </summary>
    [MvxContentPresentation]
    [Register(nameof(IPSDownloadViewController))]
    public class IPSDownloadViewController : BaseController
    {
        
        public IPSDownloadViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public IPSDownloadViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public IPSDownloadViewController() : base("IPSDownloadView", NSBundle.MainBundle)
        {
            Initialize();
        }

        void Initialize()
        {
        }

        /// <summary>
        /// Hides the base View with a typed cast, so it throws if the loaded nib's view is not an
        /// IPSDownloadView.
        /// </summary>
        public new IPSDownloadView View => (IPSDownloadView)base.View;

        public new IPSDownloadViewModel ViewModel
        {
            get => (IPSDownloadViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        protected override bool IsDialogViewController => false;

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            // Hands the platform-specific opener to the shared view model, which has no AppKit
            // access of its own.
            ViewModel.OpenAppStore = OpenAppStore;
        }

        private void OpenAppStore()
        {
            // The using block disposes the native NSUrl once the open attempt has finished.
            using (var appstoreUrl = new NSUrl(ViewModel.IpsDownloadUrl))
            {
                var openUrlResult = false;
                var logInfoService = new Common.Services.LogInformationService();
                try
                {
                    // OpenUrl returns false when the system cannot open the URL; that case is
                    // logged as an Error result rather than through the catch block.
                    openUrlResult = NSWorkspace.SharedWorkspace.OpenUrl(appstoreUrl);
                    logInfoService.LogOpenAppStoreResult(
                        openUrlResult ? EventResult.Success : EventResult.Error);
                }
                catch(Exception e)
                {
                    // Only exceptions thrown inside the try reach this log; it records the
                    // exception message under its own error code.
                    logInfoService.LogErrorInfo(Common.Log.ErrorCode.FailedOpenAppStoreException, e.Message);
                }
            }
        }

        protected override void InitializeViews()
        {
            // Set UI Label & Control
            TitleLabel.StringValue = Resources.IPRINTSCAN_TITLE;
            MessageLabel.StringValue = Resources.IPRINTSCAN_MESSAGE;
            DownloadButton.Title = Resources.IPRINTSCAN_DOWNLOAD_BTN;
            DownloadButton.KeyEquivalent = "\r"; // ENTER key
            CancelButton.Title = Resources.BTN_CANCEL;

            // Uses the same window background colour string as the other content screens.
            View.BackgroundColor = StringToColorUtility.ConvertNSColorFromString("#FFECECEC");
        }

        protected override void SetBindings()
        {
            var set = this.CreateBindingSet<IPSDownloadViewController, IPSDownloadViewModel>();
            // A click runs NextCommand; without Apply below, neither binding would take effect.
            set.Bind(DownloadButton).To(vm => vm.NextCommand);
            set.Bind(CancelButton).To(vm => vm.CancelCommand);
            set.Apply();
        }

        protected override void OnWindowClose()
        {
            // Log time on screen for this screen before going to exit product screen
            // in case user click red icon close directly.
            if (ApplicationService.Instance.CurrentStep == Step.IPSDownload)
            {
                // The step check limits this entry to closes that happen while this screen is the
                // active step.
                ViewModel.LogTimeOnScreen(ScreenResult.CloseWindow);
            }

            base.OnWindowClose();
        }

        [Outlet]
        NSButton CancelButton { get; set; }

        [Outlet]
        NSButtonCell DownloadButton { get; set; }

        [Outlet]
        NSTextField MessageLabel { get; set; }

        [Outlet]
        NSTextField TitleLabel { get; set; }

        /// <summary>
        /// Disposes each outlet and sets it to null, so the null checks make a repeated call do
        /// nothing.
        /// </summary>
        void ReleaseDesignerOutlets ()
        {
            if (DownloadButton != null) {
                DownloadButton.Dispose ();
                DownloadButton = null;
            }

            if (CancelButton != null) {
                CancelButton.Dispose ();
                CancelButton = null;
            }

            if (MessageLabel != null) {
                MessageLabel.Dispose ();
                MessageLabel = null;
            }

            if (TitleLabel != null) {
                TitleLabel.Dispose ();
                TitleLabel = null;
            }
        }
    }
}
