/*
 * Drives the initial device setup screen, where the user must confirm that setup is complete
 * before moving on. ViewDidLoad fills the title, message, buttons, link and checkbox with
 * localized text, and InitializeViews is left empty. Bindings tie the checkbox state and the Next
 * button's enabled state to the same view model flag, CheckStatus. As a result, Next can only be
 * clicked while the box is ticked. Closing the window while this step is current logs the time
 * spent on the screen.
 */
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
using Installer.Common;

namespace Installer.Mac.Views
{
    using Resources = Installer.Resources.Strings.Resources;
    [MvxContentPresentation]
    [Register(nameof(InitSetupViewController))]
    public class InitSetupViewController : BaseController
    {
        public InitSetupViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public InitSetupViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public InitSetupViewController() : base("InitSetupView", NSBundle.MainBundle)
        {
            Initialize();
        }

        void Initialize()
        {
        }

        /// <summary>
        /// Typed view accessor; the cast throws if the nib's root view is of another class.
        /// </summary>
        public new InitSetupView View => (InitSetupView)base.View;

        public new InitSetupViewModel ViewModel
        {
            get => (InitSetupViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        protected override bool IsDialogViewController => false;

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Set title
            TitleLabel.StringValue = Resources.DEVICE_INIT_SETUP_TITLE;

            // Set description
            LabelMessage.StringValue = Resources.DEVICE_INIT_SETUP_MESSAGE;

            // Set Next button
            NextButton.Title = Resources.BTN_NEXT;
            NextButton.KeyEquivalent = "\r"; // ENTER key

            // Set Cancel button
            Cancel.Title = Resources.BTN_CANCEL;

            // Set Link
            OpenQSG.Title = Resources.DEVICE_INIT_SETUP_LINK;

            // Set Initial setup complete checkbox
            InitCompletedCheckbox.Title = Resources.DEVICE_INIT_SETUP_REVIEW_QSG;

            // Same background colour string as the other content screens.
            View.BackgroundColor = StringToColorUtility.ConvertNSColorFromString("#FFECECEC");
        }

        protected override void InitializeViews()
        {
        }

        protected override void SetBindings()
        {
            var set = this.CreateBindingSet<InitSetupViewController, InitSetupViewModel>();
            set.Bind(NextButton).To(vm => vm.NextCommand);
            // Enabled follows CheckStatus, so Next stays disabled until the checkbox below sets
            // the flag.
            set.Bind(NextButton).For(v => v.Enabled).To(vm => vm.CheckStatus);
            set.Bind(Cancel).To(vm => vm.CancelCommand);
            // Binds the checkbox State to CheckStatus; ticking or unticking it updates the flag
            // that enables Next.
            set.Bind(InitCompletedCheckbox).For(c => c.State).To(vm => vm.CheckStatus);
            // The custom LinkButton runs OpenQSGCommand when clicked.
            set.Bind(OpenQSG).To(vm => vm.OpenQSGCommand);
            set.Apply();
        }

        protected override void OnWindowClose()
        {
            // Logs the time on screen only while this setup step is current, before the base close
            // handling runs.
            if (ApplicationService.Instance.CurrentStep == Step.InitSetup)
            {
                ViewModel.LogTimeOnScreen(Common.Log.ScreenResult.CloseWindow);
            }
            base.OnWindowClose();
        }

        [Outlet]
        NSButton Cancel { get; set; }

        [Outlet]
        NSButton InitCompletedCheckbox { get; set; }

        [Outlet]
        NSTextField LabelMessage { get; set; }

        [Outlet]
        NSButton NextButton { get; set; }

        [Outlet]
        LinkButton OpenQSG { get; set; }

        [Outlet]
        NSTextField TitleLabel { get; set; }

        /// <summary>
        /// Disposes each outlet and sets it to null, so calling it again does nothing.
        /// </summary>
        void ReleaseDesignerOutlets ()
        {
            if (InitCompletedCheckbox != null) {
                InitCompletedCheckbox.Dispose ();
                InitCompletedCheckbox = null;
            }

            if (LabelMessage != null) {
                LabelMessage.Dispose ();
                LabelMessage = null;
            }

            if (NextButton != null) {
                NextButton.Dispose ();
                NextButton = null;
            }

            if (OpenQSG != null) {
                OpenQSG.Dispose ();
                OpenQSG = null;
            }

            if (TitleLabel != null) {
                TitleLabel.Dispose ();
                TitleLabel = null;
            }

            if (Cancel != null) {
                Cancel.Dispose ();
                Cancel = null;
            }
        }
    }
}
