/*
 * Shows the closing screen of the installer. InitializeViews fills in localized text and styles
 * the panels, and it picks what the mobile-app panel shows from
 * ApplicationService.Instance.CurrentDeviceInformation.MobileType. SetBindings wires the two
 * buttons to view model commands, and OnWindowClose records time on screen before handing off to
 * the base class. The controller reaches its subviews only through the nib-connected outlet
 * properties, so both setup methods depend on the "CompletedView" nib having been loaded.
 * ReleaseDesignerOutlets disposes those outlets and clears the references.
 */
using System.Drawing;
using System.IO;
using AppKit;
using Foundation;
using Installer.Common.Log;
using Installer.Core.Models;
using Installer.Core.Services;
using Installer.Core.ViewModels;
using Installer.Mac.Utilities;
using Installer.Resources.Strings;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Mac.Presenters.Attributes;
using MvvmCross.Platforms.Mac.Views;

namespace Installer.Mac.Views
{
    using Resources = Installer.Resources.Strings.Resources;
    /// <summary>
    /// MvxContentPresentation has MvvmCross show this controller as window content, and Register
    /// exposes the class to Objective-C under the name the nib uses.
    /// </summary>
    [MvxContentPresentation]
    [Register ("CompletedViewController")]
    public class CompletedViewController : BaseController
    {        
        /// <summary>
        /// Each of the three constructors ends in the empty Initialize. The handle and
        /// initWithCoder forms serve native creation and nib unarchiving, while the parameterless
        /// one names the "CompletedView" nib in the main bundle.
        /// </summary>
        public CompletedViewController(ObjCRuntime.NativeHandle handle) : base(handle) { Initialize(); }

        [Export("initWithCoder:")]
        public CompletedViewController(NSCoder coder) : base(coder) { Initialize(); } 

        public CompletedViewController() : base("CompletedView", NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Casts the base view, so it throws InvalidCastException if the nib's root view is not a
        /// CompletedView.
        /// </summary>
        public new CompletedView View => (CompletedView)base.View;

        /// <summary>
        /// Hides the base ViewModel with a typed one; the getter casts, so a view model of another
        /// type fails on first read.
        /// </summary>
        public new CompletedViewModel ViewModel
        {
            get => (CompletedViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        protected override bool IsDialogViewController => false;

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        protected override void InitializeViews()
        {
            // Outlets are null until the nib is connected, so these assignments need the view to
            // be loaded first.
            CompletedTitleLabel.StringValue = Resources.COMPLETED_TITLE;
            OnlineRegistrationButton.Title = Resources.COMPLETED_ONLINE_REGISTRATION_TITLE;
            OnlineRegistrationMessage.StringValue = Resources.COMPLETED_ONLINE_REGISTRATION_MESSAGE;
            OnlineRegistrationTitle.StringValue = Resources.COMPLETED_ONLINE_REGISTRATION_TITLE;
            MobileAppMessage.StringValue = Resources.COMPLETED_MOBILEAPP_MESSAGE;
            MobileAppNameTitle.StringValue = Resources.COMPLETED_MOBILEAPP_TITLE;
            View.BackgroundColor = StringToColorUtility.ConvertNSColorFromString("#FFECECEC");

            // WantsLayer gives the image view a backing layer, so Layer exists to round, and
            // MasksToBounds clips the picture to the 16-point corners.
            MobileImage.WantsLayer = true;
            MobileImage.Layer.CornerRadius = 16;
            MobileImage.Layer.MasksToBounds = true;
            // BMC and IPS each get their own name, icon and QR image, while any other MobileType,
            // None included, hides the whole mobile panel.
            if (ApplicationService.Instance.CurrentDeviceInformation.MobileType == MobileType.BMC)
            {
                MobileAppNameLabel.StringValue = Resources.COMPLETED_APP_NAME_MOBILE_CONNECT;
                MobileImage.Image = NSImage.ImageNamed("BMC");
                // The relative path resolves against the process's current directory. For a QRCode
                // of "X" it is "Contents/Resources/QRCode/X.png", and a null QRCode leaves ".png"
                // as the file name.
                BarcodeImage.Image = LoadImageFromPath(Path.Combine("Contents/Resources/QRCode", ApplicationService.Instance.CurrentDeviceInformation.QRCode  + ".png"));
            }
            else if(ApplicationService.Instance.CurrentDeviceInformation.MobileType == MobileType.IPS)
            {
                MobileAppNameLabel.StringValue = Resources.COMPLETED_APP_NAME_IPS;
                MobileImage.Image = NSImage.ImageNamed("iPS");                
                // The IPS QR image is one fixed file rather than one per device.
                BarcodeImage.Image = LoadImageFromPath(Path.Combine("Contents/Resources/QRCode", "iPrintScan.PNG"));
            } else
            {
                MobileView.Hidden = true;
            }
            // WantsLayer is set before the Layer properties below so that the layer exists when
            // they are written.
            OnlineRegistrationView.WantsLayer = true;
            OnlineRegistrationView.Layer.BackgroundColor = StringToColorUtility.ConvertNSColorFromString("#08000000").CGColor;
            OnlineRegistrationView.Layer.BorderColor = StringToColorUtility.ConvertNSColorFromString("#0D000000").CGColor;
            OnlineRegistrationView.Layer.BorderWidth = 1;
            OnlineRegistrationView.Layer.CornerRadius = 6;
            // The panel is styled for every type except None, so it keeps its frame even
            // when the else branch above has hidden it.
            if (ApplicationService.Instance.CurrentDeviceInformation.MobileType != MobileType.None) {
                MobileView.WantsLayer = true;
                MobileView.Layer.BackgroundColor = StringToColorUtility.ConvertNSColorFromString("#08000000").CGColor;
                MobileView.Layer.BorderColor = StringToColorUtility.ConvertNSColorFromString("#0D000000").CGColor;
                MobileView.Layer.BorderWidth = 1;
                MobileView.Layer.CornerRadius = 6;
            }

            // The key equivalent "\r" lets the Return key press Close.
            CloseButton.Title = Resources.BTN_CLOSE;
            CloseButton.KeyEquivalent = "\r";
        }

        /// <summary>
        /// Returns null when the path does not exist, which leaves the image view empty instead of
        /// throwing.
        /// </summary>
        private NSImage LoadImageFromPath (string path)
        {
            if (!Path.Exists(path))
            {
                return null;
            }
            // using var closes the file stream when the method returns, after NSImage.FromStream
            // has read from it.
            using var stream = new FileStream(path, FileMode.Open, FileAccess.Read);
            var image = NSImage.FromStream (stream);
            return image;
        }

        /// <summary>
        /// The registration button runs GoToRendatixOnlineCommand and Close runs FinishCommand.
        /// Nothing on this screen is bound two-way.
        /// </summary>
        protected override void SetBindings()
        {
            var set = this.CreateBindingSet<CompletedViewController, CompletedViewModel>();
            set.Bind(OnlineRegistrationButton).To(vm => vm.GoToRendatixOnlineCommand);
            set.Bind(CloseButton).To(vm => vm.FinishCommand);
            set.Apply();
        }

        protected override void OnWindowClose()
        {
            // Time on screen is logged with CloseWindow only while the flow is at Step.Completed.
            // On any other step, closing the window records nothing from here.
            if (ApplicationService.Instance.CurrentStep == Step.Completed) {
                ViewModel.LogTimeOnScreen(ScreenResult.CloseWindow);
            }
            // The base handler runs on every step, after the optional log call.
            base.OnWindowClose();
        }

        /// <summary>
        /// The nib fills these outlet properties when it loads, matching its connections by
        /// property name.
        /// </summary>
        [Outlet]
        private NSImageView BarcodeImage { get; set; }

        [Outlet]
        private NSButton CloseButton { get; set; }

        [Outlet]
        private NSTextField CompletedMessageLabel { get; set; }

        [Outlet]
        private NSTextField CompletedTitleLabel { get; set; }

        [Outlet]
        private NSTextField MobileAppMessage { get; set; }

        [Outlet]
        private NSTextField MobileAppNameLabel { get; set; }

        [Outlet]
        private NSTextField MobileAppNameTitle { get; set; }

        [Outlet]
        private NSImageView MobileImage { get; set; }

        [Outlet]
        private NSView MobileView { get; set; }

        [Outlet]
        private NSButton OnlineRegistrationButton { get; set; }

        [Outlet]
        private NSTextField OnlineRegistrationMessage { get; set; }

        [Outlet]
        private NSTextField OnlineRegistrationTitle { get; set; }

        [Outlet]
        private NSView OnlineRegistrationView { get; set; }

        /// <summary>
        /// Disposes each connected outlet and sets it to null, so the null checks make a second
        /// call a no-op.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (BarcodeImage != null) {
                BarcodeImage.Dispose();
                BarcodeImage = null;
            }

            if (CloseButton != null) {
                CloseButton.Dispose();
                CloseButton = null;
            }

            if (CompletedMessageLabel != null) {
                CompletedMessageLabel.Dispose();
                CompletedMessageLabel = null;
            }

            if (CompletedTitleLabel != null) {
                CompletedTitleLabel.Dispose();
                CompletedTitleLabel = null;
            }

            if (MobileAppMessage != null) {
                MobileAppMessage.Dispose();
                MobileAppMessage = null;
            }

            if (MobileAppNameLabel != null) {
                MobileAppNameLabel.Dispose();
                MobileAppNameLabel = null;
            }

            if (MobileAppNameTitle != null) {
                MobileAppNameTitle.Dispose();
                MobileAppNameTitle = null;
            }

            if (MobileImage != null) {
                MobileImage.Dispose();
                MobileImage = null;
            }

            if (OnlineRegistrationButton != null) {
                OnlineRegistrationButton.Dispose();
                OnlineRegistrationButton = null;
            }

            if (OnlineRegistrationMessage != null) {
                OnlineRegistrationMessage.Dispose();
                OnlineRegistrationMessage = null;
            }

            if (OnlineRegistrationTitle != null) {
                OnlineRegistrationTitle.Dispose();
                OnlineRegistrationTitle = null;
            }

            if (OnlineRegistrationView != null) {
                OnlineRegistrationView.Dispose();
                OnlineRegistrationView = null;
            }

            if (MobileView != null) {
                MobileView.Dispose();
                MobileView = null;
            }
        }
    }
}
