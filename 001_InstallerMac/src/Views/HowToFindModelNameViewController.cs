/*
 * Shows a modal window of guidance on finding the model name, with one Close button.
 * InitializeViews sets the guidance text, the button title and the view background. SetBindings
 * runs the view model's OkCommand when Close is pressed.
 */
using AppKit;
using Foundation;
using Installer.Core.ViewModels;
using Installer.Mac.Utilities;
using Installer.Resources.Strings;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Mac.Presenters.Attributes;
using MvvmCross.Platforms.Mac.Views;
using MvvmCross.ViewModels;

namespace Installer.Mac.Views
{
    using Resources = Installer.Resources.Strings.Resources;
    /// <summary>
    /// HowToFindModelNameView is the nib's root view type, and Register supplies the Objective-C
    /// name the nib uses.
    /// </summary>
    [Register("HowToFindModelNameView")]
    public class HowToFindModelNameView : BaseView
    {
        public HowToFindModelNameView(ObjCRuntime.NativeHandle handle) : base(handle) { Initialize(); }

        [Export("initWithCoder:")]
        public HowToFindModelNameView(Foundation.NSCoder coder) : base(coder) { Initialize(); }

        private void Initialize() { }
    }

    /// <summary>
    /// MvxModalPresentation has MvvmCross show this controller modally.
    /// </summary>
    [MvxModalPresentation]
    [Register("HowToFindModelNameViewController")]
    public class HowToFindModelNameViewController : BaseController
    {
        public HowToFindModelNameViewController(ObjCRuntime.NativeHandle handle) : base(handle) { Initialize(); }

        [Export("initWithCoder:")]
        public HowToFindModelNameViewController(NSCoder coder) : base(coder) { Initialize(); }

        /// <summary>
        /// Names the "HowToFindModelNameView" nib in the main bundle; all three constructors end in
        /// the empty Initialize.
        /// </summary>
        public HowToFindModelNameViewController() : base("HowToFindModelNameView", NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize() { }

        /// <summary>
        /// Throws InvalidCastException if the loaded root view is some other type.
        /// </summary>
        public new HowToFindModelNameView View => (HowToFindModelNameView)base.View;

        public new HowToFindModelNameViewModel ViewModel
        {
            get => (HowToFindModelNameViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        protected override bool IsDialogViewController => false;

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        protected override void InitializeViews()
        {
            Guidance.StringValue = Resources.HOW_TO_FIND_MODEL_NAME_GUIDANCE_TEXT;
            // "\r" makes Return press Close, which runs OkCommand through the binding below.
            Close.KeyEquivalent = "\r";
            Close.Title = Resources.BTN_CLOSE;
            View.BackgroundColor = StringToColorUtility.ConvertNSColorFromString("#FFECECEC");
        }

        protected override void SetBindings()
        {
            var set = this.CreateBindingSet<HowToFindModelNameViewController, HowToFindModelNameViewModel>();
            // Close runs OkCommand, and nothing else on this screen is bound.
            set.Bind(Close).To(vm => vm.OkCommand);
            set.Apply();
        }

        protected override void OnWindowClose()
        {
            base.OnWindowClose();
        }

        [Outlet]
        private NSButton Close { get; set; }

        [Outlet]
        private NSTextField Guidance { get; set; }

        /// <summary>
        /// Disposes Guidance and Close if they are connected, then clears them so a second call
        /// does nothing.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (Guidance != null) {
                Guidance.Dispose();
                Guidance = null;
            }

            if (Close != null) {
                Close.Dispose();
                Close = null;
            }
        }
    }
}
