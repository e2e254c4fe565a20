/*
 * Shows the license agreement step in its own window. InitializeViews loads text from string
 * resources, joins the agreement sentences into one read-only text view and resets
 * ViewModel.IsUserAgreed to false. SetBindings ties Cancel and Next to view model commands, and
 * ties both the checkbox state and Next's Enabled to IsUserAgreed, so Next is usable only while
 * that value is true. EULAView is the nib's root view type, which the View property casts to.
 */
using AppKit;
using Foundation;
using Installer.Common.Log;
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
    /// Register lets the nib instantiate EULAView under this Objective-C class name.
    /// </summary>
    [Register("EULAView")]
    public class EULAView : BaseView
    {
        public EULAView(ObjCRuntime.NativeHandle handle) : base(handle) { Initialize(); }

        [Export("initWithCoder:")]
        public EULAView(NSCoder coder) : base(coder) { Initialize(); }

        private void Initialize() {
        }
    }

    /// <summary>
    /// MvxWindowPresentation has MvvmCross present this controller in a window, and Register gives
    /// the Objective-C name the nib refers to.
    /// </summary>
    [MvxWindowPresentation(null, null)]
    [Register("EULAViewController")]
    public class EULAViewController : BaseController
    {    
        public EULAViewController(ObjCRuntime.NativeHandle handle) : base(handle) { Initialize(); }

        [Export("initWithCoder:")]
        public EULAViewController(Foundation.NSCoder coder) : base(coder) { Initialize(); }

        /// <summary>
        /// Loads the "EULAView" nib from the main bundle; the other two constructors serve native
        /// creation and unarchiving.
        /// </summary>
        public EULAViewController() : base("EULAView", NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        public new EULAView View => (EULAView)base.View;

        public new EULAViewModel ViewModel
        {
            get => (EULAViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        protected override bool IsDialogViewController => false;

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        protected override void InitializeViews()
        {
            LicenseAgreementTitle.StringValue = Resources.EULA_INFORMATION_TITLE;
            LicenseAgreementDescription.StringValue = Resources.EULA_INFORMATION_DESCRIPTION;
            // Seventeen resource strings are joined with sixteen "\n\n" separators, which puts a
            // blank line between paragraphs. For "A" and "B" the result is "A", an empty line,
            // then "B". A null resource concatenates as empty and leaves an empty paragraph.
            EULADescription.Value = Resources.EULA_AGREEMENT_SENTENCE + "\n\n" +
                Resources.EULA_AGREEMENT_SENTENCE_1 + "\n\n" +
                Resources.EULA_AGREEMENT_SENTENCE_2 + "\n\n" +
                Resources.EULA_AGREEMENT_SENTENCE_3 + "\n\n" +
                Resources.EULA_AGREEMENT_SENTENCE_4 + "\n\n" +
                Resources.EULA_AGREEMENT_SENTENCE_5 + "\n\n" +
                Resources.EULA_AGREEMENT_SENTENCE_6 + "\n\n" +
                Resources.EULA_AGREEMENT_SENTENCE_7 + "\n\n" +
                Resources.EULA_AGREEMENT_SENTENCE_8 + "\n\n" +
                Resources.EULA_AGREEMENT_SENTENCE_9 + "\n\n" +
                Resources.EULA_AGREEMENT_SENTENCE_10 + "\n\n" +
                Resources.EULA_AGREEMENT_SENTENCE_11 + "\n\n" +
                Resources.EULA_AGREEMENT_SENTENCE_12 + "\n\n" +
                Resources.EULA_AGREEMENT_SENTENCE_13 + "\n\n" +
                Resources.EULA_AGREEMENT_SENTENCE_14 + "\n\n" +
                Resources.EULA_AGREEMENT_SENTENCE_15 + "\n\n" +
                Resources.EULA_AGREEMENT_SENTENCE_16;
            AgreeCheckbox.Title = Resources.PP_AGREE_BUTTON;
            AgreeCheckbox.Title = Resources.USAGEINFORMATION_AGREE_BUTTON;
            CancelButton.Title = Resources.BTN_CANCEL;
            NextButton.Title = Resources.BTN_NEXT;
            // Return presses Next through this key equivalent.
            NextButton.KeyEquivalent = "\r";
            // IsUserAgreed is reset on each view setup, so the user must tick the box again, and
            // the Enabled binding keeps Next disabled until then.
            ViewModel.IsUserAgreed = false;
            // Editable false makes the agreement text read-only; the 13-point system font and the
            // layer background follow.
            EULADescription.Editable = false;
            EULADescription.Font = NSFont.SystemFontOfSize(13);
            EULADescription.Layer.BackgroundColor = StringToColorUtility.ConvertNSColorFromString("#FFFFFFFF").CGColor;
            View.BackgroundColor = StringToColorUtility.ConvertNSColorFromString("#FFECECEC");
        }

        protected override void SetBindings()
        {
            var set = this.CreateBindingSet<EULAViewController, EULAViewModel>();
            set.Bind(CancelButton).To(vm => vm.CancelCommand);
            set.Bind(NextButton).To(vm => vm.NextCommand);
            // Enabled reads IsUserAgreed, so Next is disabled whenever that value is false.
            set.Bind(NextButton).For(v => v.Enabled).To(vm => vm.IsUserAgreed);
            // The checkbox State is bound to the same IsUserAgreed that gates Next above.
            set.Bind(AgreeCheckbox).For(v => v.State).To(vm => vm.IsUserAgreed);
            set.Apply();
        }

        protected override void OnWindowClose()
        {
            // Adds nothing to the base handler; unlike the completed screen, no time on screen is
            // logged here.
            base.OnWindowClose();
        }

        /// <summary>
        /// Outlet properties are set when the nib is connected and are null before that.
        /// </summary>
        [Outlet]
        private NSButton AgreeCheckbox { get; set; }

        [Outlet]
        private NSButton CancelButton { get; set; }

        [Outlet]
        private NSTextView EULADescription { get; set; }

        [Outlet]
        private NSScrollView EULADescriptionScrollView { get; set; }

        [Outlet]
        private NSTextField LicenseAgreementDescription { get; set; }

        [Outlet]
        private NSTextField LicenseAgreementTitle { get; set; }

        [Outlet]
        private NSButton NextButton { get; set; }

        /// <summary>
        /// Disposes and clears each non-null outlet, and the checks keep a repeated call harmless.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (AgreeCheckbox != null) {
                AgreeCheckbox.Dispose();
                AgreeCheckbox = null;
            }

            if (CancelButton != null) {
                CancelButton.Dispose();
                CancelButton = null;
            }

            if (EULADescription != null) {
                EULADescription.Dispose();
                EULADescription = null;
            }

            if (EULADescriptionScrollView != null) {
                EULADescriptionScrollView.Dispose();
                EULADescriptionScrollView = null;
            }

            if (LicenseAgreementDescription != null) {
                LicenseAgreementDescription.Dispose();
                LicenseAgreementDescription = null;
            }

            if (LicenseAgreementTitle != null) {
                LicenseAgreementTitle.Dispose();
                LicenseAgreementTitle = null;
            }

            if (NextButton != null) {
                NextButton.Dispose();
                NextButton = null;
            }
        }
    }
}
