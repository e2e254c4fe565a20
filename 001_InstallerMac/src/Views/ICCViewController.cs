/*
 * Shows the ICC agreement step as window content. InitializeViews fills the titles and the
 * read-only agreement text from string resources, styles the text view and background, and finally
 * sets ViewModel.IsUserAgreed to false. SetBindings connects Cancel and Next to the view model's
 * commands and the checkbox State to IsUserAgreed. ICCView is the nib's root view type, and its
 * outlet release method lives in the partial designer class.
 */
using AppKit;
using Foundation;
using Installer.Common.Log;
using Installer.Core.Extensions;
using Installer.Core.ViewModels;
using Installer.Mac.Utilities;
using Installer.Resources.Strings;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Mac.Presenters.Attributes;
using MvvmCross.Platforms.Mac.Views;

namespace Installer.Mac.Views
{
    using Resources = Installer.Resources.Strings.Resources;
    [Register("ICCView")]
    public partial class ICCView : BaseView
    {
        /// <summary>
        /// Both view constructors end in the empty Initialize, one for native creation and one for
        /// nib unarchiving.
        /// </summary>
        public ICCView(ObjCRuntime.NativeHandle handle) : base(handle) { Initialize(); }

        [Export("initWithCoder:")]
        public ICCView(NSCoder coder) : base(coder) { Initialize(); }

        private void Initialize()
        {
        }
    }

    /// <summary>
    /// MvxContentPresentation shows this controller as window content, and Register names the class
    /// for the nib.
    /// </summary>
    [MvxContentPresentation]
    [Register("ICCViewController")]
    public class ICCViewController : BaseController
    {
        public ICCViewController(ObjCRuntime.NativeHandle handle) : base(handle) { Initialize(); }

        [Export("initWithCoder:")]
        public ICCViewController(Foundation.NSCoder coder) : base(coder) { Initialize(); }

        /// <summary>
        /// Loads the "ICCView" nib from the main bundle.
        /// </summary>
        public ICCViewController() : base("ICCView", NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// The cast throws InvalidCastException if the nib's root view is not an ICCView.
        /// </summary>
        public new ICCView View => (ICCView)base.View;

        public new ICCViewModel ViewModel
        {
            get => (ICCViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        protected override bool IsDialogViewController => false;

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        protected override void InitializeViews()
        {
            ICCTitle.StringValue = Resources.ICC_TITLE;
            ICCDescription.StringValue = Resources.ICC_DESCRIPTION;
            AgreeCheckbox.Title = Resources.ICCAGREE_BUTTON;
            CancelButton.Title = Resources.BTN_CANCEL;
            NextButton.Title = Resources.BTN_NEXT;
            NextButton.KeyEquivalent = "\r";
            // ICCScrollViewDescription holds the whole ICC_SENTENCE resource as one block, and
            // Editable false then keeps it read-only.
            ICCScrollViewDescription.Value = Resources.ICC_SENTENCE;
            ICCScrollViewDescription.Font = NSFont.SystemFontOfSize(13);
            ICCScrollViewDescription.Editable = false;
            // The white background is set on the text view's layer, not on the view itself.
            ICCScrollViewDescription.Layer.BackgroundColor = StringToColorUtility.ConvertNSColorFromString("#FFFFFFFF").CGColor; ;
            View.BackgroundColor = StringToColorUtility.ConvertNSColorFromString("#FFECECEC");
            // IsUserAgreed is reset on each view setup, so through its State binding the checkbox
            // starts unticked.
            ViewModel.IsUserAgreed = false;
        }

        protected override void SetBindings()
        {
            var set = this.CreateBindingSet<ICCViewController, ICCViewModel>();
            set.Bind(CancelButton).To(vm => vm.CancelCommand);
            set.Bind(NextButton).To(vm => vm.NextCommand);
            set.Bind(AgreeCheckbox).For(v => v.State).To(vm => vm.IsUserAgreed);
            set.Apply();
        }

        protected override void OnWindowClose()
        {
            // Adds nothing to the base close handler and logs nothing here.
            base.OnWindowClose();
        }

        /// <summary>
        /// Outlets are connected from the nib on load and are null before that.
        /// </summary>
        [Outlet]
        private NSButton AgreeCheckbox { get; set; }

        [Outlet]
        private NSButton CancelButton { get; set; }

        [Outlet]
        private NSTextField ICCDescription { get; set; }

        [Outlet]
        private NSTextView ICCScrollViewDescription { get; set; }

        [Outlet]
        private NSTextField ICCTitle { get; set; }

        [Outlet]
        private NSButton NextButton { get; set; }

        /// <summary>
        /// Disposes each non-null outlet and nulls it, so repeated calls are harmless.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (ICCTitle != null) {
                ICCTitle.Dispose();
                ICCTitle = null;
            }

            if (ICCDescription != null) {
                ICCDescription.Dispose();
                ICCDescription = null;
            }

            if (ICCScrollViewDescription != null) {
                ICCScrollViewDescription.Dispose();
                ICCScrollViewDescription = null;
            }

            if (AgreeCheckbox != null) {
                AgreeCheckbox.Dispose();
                AgreeCheckbox = null;
            }

            if (CancelButton != null) {
                CancelButton.Dispose();
                CancelButton = null;
            }

            if (NextButton != null) {
                NextButton.Dispose();
                NextButton = null;
            }
        }
    }
}
