using AppKit;
using Foundation;
using ObjCRuntime;
using Microsoft.Extensions.Logging;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Mac.Binding.Views;
using MvvmCross.Platforms.Mac.Presenters.Attributes;
using BfLogger;
using Installer.Core.Const;
using Installer.Core.ViewModels;
using Installer.Core.Extensions;
using Installer.Mac.Custom;
using Installer.Mac.Utilities;
using Installer.Core;
using Installer.Core.Services;
using Installer.Resources.Strings;
using Installer.Common.Models;
using CoreText;
using Installer.Common;

namespace Installer.Mac.Views
{
    using Resources = Installer.Resources.Strings.Resources;
    /// <summary>
    /// Represents the controller for the Privacy Policy view.
    /// </summary>
    [MvxContentPresentation]
    [Register(nameof(PPViewController))]
    public class PPViewController : BaseController
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PPViewController"/> class using the specified handle.
        /// </summary>
        /// <param name="handle">The native handle for the view.</param>
        public PPViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PPViewController"/> class using the specified coder.
        /// </summary>
        /// <param name="coder">The coder used for loading the view controller.</param>
        [Export("initWithCoder:")]
        public PPViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PPViewController"/> class with the default settings.
        /// </summary>
        public PPViewController() : base("PPView", NSBundle.MainBundle)
        {
            Initialize();
        }

        void Initialize()
        {
        }

        /// <summary>
        /// Gets the view associated with this view controller.
        /// </summary>
        public new PPView View => (PPView)base.View;

        /// <summary>
        /// Gets or sets the view model associated with this view controller.
        /// </summary>
        public new PPViewModel ViewModel
        {
            get => (PPViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        /// <inheritdoc/>
        protected override bool IsDialogViewController => false;

        /// <inheritdoc/>
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        /// <summary>
        /// Initializes the views used in this view controller.
        /// </summary>
        protected override void InitializeViews()
        {
            // Set Usage Information title
            UsageInformationTitle.StringValue = Resources.USAGEINFORMATION_TITLE;

            // Set Usage Information paragraph
            UsageInformationDescription.StringValue = Resources.USAGEINFORMATION_DESCRIPTION;

            // Set Privacy Policy paragraph
            PPDescription.Value =
                Resources.PP_AGREEMENT_SENTENCE_1 + "\n\n" +
                Resources.PP_AGREEMENT_SENTENCE_2 + "\n\n" +
                Resources.PP_AGREEMENT_SENTENCE_3 + "\n\n" +
                Resources.PP_AGREEMENT_SENTENCE_4 + "\n\n" +
                Resources.PP_AGREEMENT_SENTENCE_5 + "\n\n" +
                Resources.PP_AGREEMENT_SENTENCE_6 + "\n\n" +
                Resources.PP_AGREEMENT_SENTENCE_7 + "\n\n" +
                Resources.PP_AGREEMENT_SENTENCE_8 + "\n\n" +
                Resources.PP_AGREEMENT_SENTENCE_9 + "\n\n" +
                Resources.PP_AGREEMENT_SENTENCE_10 + "\n\n" +
                Resources.PP_AGREEMENT_SENTENCE_11 + "\n\n" +
                Resources.PP_AGREEMENT_SENTENCE_12 + "\n\n" +
                Resources.PP_AGREEMENT_SENTENCE_13 + "\n\n" +
                Resources.PP_AGREEMENT_SENTENCE_14 + "\n\n" +
                Resources.PP_AGREEMENT_SENTENCE_15 + "\n\n" +
                Resources.PP_AGREEMENT_SENTENCE_16 + "\n\n" +
                Resources.PP_AGREEMENT_SENTENCE_17 + "\n\n" +
                Resources.PP_AGREEMENT_SENTENCE_18 + "\n\n" +
                Resources.PP_AGREEMENT_SENTENCE_19 + "\n\n" +
                Resources.PP_AGREEMENT_SENTENCE_20 + "\n\n" +
                Resources.PP_AGREEMENT_SENTENCE_21 + "\n\n" +
                Resources.PP_AGREEMENT_SENTENCE_22 + "\n\n" +
                Resources.PP_AGREEMENT_SENTENCE_23;

            // Set Agreement checkbox
            AgreeCheckbox.Title = Resources.PP_AGREE_BUTTON;

            // Set Cancel button
            CancelButton.Title = Resources.BTN_CANCEL;

            // Set Next button
            NextButton.Title = Resources.BTN_NEXT;
            NextButton.KeyEquivalent = "\r"; // ENTER key

            // Reset on each view setup, so agreement must be given again every time the screen is
            // shown.
            ViewModel.IsUserAgreed = false;

            // Read-only so the user cannot edit the policy text they are agreeing to.
            PPDescription.Editable = false;
            PPDescription.Font = NSFont.SystemFontOfSize(13);
            // Accessing Layer assumes the view is layer-backed; a null layer would throw here.
            PPDescription.Layer.BackgroundColor = StringToColorUtility.ConvertNSColorFromString("#FFFFFFFF").CGColor;

            View.BackgroundColor = StringToColorUtility.ConvertNSColorFromString("#FFECECEC");
        }

        /// <summary>
        /// Sets up the data bindings between the UI elements and the associated <see cref="PPViewModel"/>.
        /// </summary>
        protected override void SetBindings()
        {
            var set = this.CreateBindingSet<PPViewController, PPViewModel>();
            set.Bind(CancelButton).To(vm => vm.CancelCommand);
            set.Bind(NextButton).To(vm => vm.NextCommand);
            // Next's enabled state and the checkbox both bind to IsUserAgreed, keeping the two in
            // step both ways.
            set.Bind(NextButton).For(v => v.Enabled).To(vm => vm.IsUserAgreed);
            set.Bind(AgreeCheckbox).For(c => c.State).To(vm => vm.IsUserAgreed);
            set.Apply();
        }

        /// <inheritdoc/>
        protected override void OnWindowClose()
        {
            base.OnWindowClose();
        }

        [Outlet]
        NSButton AgreeCheckbox { get; set; }

        [Outlet]
        NSButton CancelButton { get; set; }

        [Outlet]
        NSButton NextButton { get; set; }

        [Outlet]
        NSTextView PPDescription { get; set; }

        /// <summary>
        /// The scroll view is only kept for its lifetime here and is released with the other
        /// outlets.
        /// </summary>
        [Outlet]
        NSScrollView PPDescriptionScrollView { get; set; }

        [Outlet]
        NSTextField UsageInformationDescription { get; set; }

        [Outlet]
        NSTextField UsageInformationTitle { get; set; }

        void ReleaseDesignerOutlets ()
        {
            if (AgreeCheckbox != null) {
                AgreeCheckbox.Dispose ();
                AgreeCheckbox = null;
            }

            if (CancelButton != null) {
                CancelButton.Dispose ();
                CancelButton = null;
            }

            if (NextButton != null) {
                NextButton.Dispose ();
                NextButton = null;
            }

            if (PPDescription != null) {
                PPDescription.Dispose ();
                PPDescription = null;
            }

            if (PPDescriptionScrollView != null) {
                PPDescriptionScrollView.Dispose ();
                PPDescriptionScrollView = null;
            }

            if (UsageInformationDescription != null) {
                UsageInformationDescription.Dispose ();
                UsageInformationDescription = null;
            }

            if (UsageInformationTitle != null) {
                UsageInformationTitle.Dispose ();
                UsageInformationTitle = null;
            }
        }
    }
}
