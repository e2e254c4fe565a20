/*
 * Drives a content-presented setup screen: on load it fills the title, message and button text
 * from localized resources. If the view model reports the setting off and the locale service does
 * not report Canada, it asks the view model, on a background task, to switch the setting on. It
 * stores the returned status only when the switch reports success. SetBindings wires the four
 * buttons to view-model commands and the current-setting value label to CurrentSetting, so button
 * actions and that text come from the view model. Closing the window logs time on screen only
 * while the application's current step is BOC.
 */
using CoreGraphics;
using Foundation;
using Installer.Core.Services;
using Installer.Mac.Utilities;
using Installer.Resources.Strings;
using System;
using System.Threading.Tasks;
using Installer.Mac.Custom;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Mac.Presenters.Attributes;
using AppKit;
using ObjCRuntime;

namespace Installer.Mac.Views
{
    using Resources = Installer.Resources.Strings.Resources;
    [MvxContentPresentation]
    [Register("BocLogSetupViewController")]
    public class BocLogSetupViewController : BaseController
    {
        private IMainThreadService mainThreadService = Mvx.IoCProvider.Resolve<IMainThreadService>();

        public BocLogSetupViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public BocLogSetupViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Loads the "BocLogSetupView" nib from the main bundle; the other two constructors serve
        /// creation from a native handle and from an archive (initWithCoder:).
        /// </summary>
        public BocLogSetupViewController() : base("BocLogSetupView", NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Hides the base View with a typed cast, which throws InvalidCastException if the loaded
        /// root view is not a BocLogSetupView.
        /// </summary>
        public new BocLogSetupView View { get { return (BocLogSetupView)base.View; } }

        /// <summary>
        /// Typed access to base.ViewModel; the getter's cast fails if a different view-model type
        /// was assigned.
        /// </summary>
        public new Core.ViewModels.BocLogSetupViewModel ViewModel
        {
            get { return (Core.ViewModels.BocLogSetupViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }

        protected override bool IsDialogViewController
        {
            get { return false; }
        }

        #region Override methods
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            TitleLabel.StringValue = Resources.BOC_SETUP_TITLE;
            // Only the caption plus " : " goes here; the value beside it is supplied by the
            // CurrentSetting binding on CurrentSettingValueLabel.
            CurrentSettingMessageLabel.StringValue = Resources.BOC_SETUP_TITLE + " : ";
            PPLinkButton.Title = Resources.BOC_SETUP_PP_LINK;
            CustomizeButton.Title = Resources.BOC_SETUP_CUSTOMIZE;
            NextButton.Title = Resources.BTN_NEXT;
            // A key equivalent of "\r" lets the Return key press Next.
            NextButton.KeyEquivalent = "\r";
            CancelButton.Title = Resources.BTN_CANCEL;
            View.BackgroundColor = StringToColorUtility.ConvertNSColorFromString("#FFECECEC");
            MessageLabel.StringValue = Resources.BOC_SETUP_MESSAGE_AGREE;
            // The automatic switch-on happens only when both conditions hold, so in Canada, or
            // when the status is already true, the setting is left as the view model has it.
            if (!ViewModel.BocStatus && !Mvx.IoCProvider.Resolve<ILocaleService>().IsCanada())
            {
                // The task is not awaited, so ViewDidLoad returns before the switch finishes, and
                // the BocStatus assignment below runs on a thread-pool thread.
                Task.Run(async () =>
                {
                    var (result, bocStatus) = await ViewModel.SwitchSettingAsync(true);
                    // When the switch reports failure, BocStatus keeps its earlier value (false
                    // here).
                    if (result)
                    {
                        ViewModel.BocStatus = bocStatus;
                    }
                });
            }
        }

        protected override void InitializeViews()
        {

        }

        protected override void SetBindings()
        {
            var set = this.CreateBindingSet<BocLogSetupViewController, Core.ViewModels.BocLogSetupViewModel>();

            set.Bind(NextButton).To(vm => vm.NextCommand);

            set.Bind(CustomizeButton).To(vm => vm.CustomizeCommand);

            set.Bind(PPLinkButton).To(vm => vm.GoToPPWebPageCommand);

            set.Bind(CancelButton).To(vm => vm.CancelCommand);

            // Keeps the value label's text in step with the view model's CurrentSetting.
            set.Bind(CurrentSettingValueLabel).For(v => v.StringValue).To(vm => vm.CurrentSetting);

            // Apply activates every binding declared on the set; without it none of the buttons or
            // the label would be connected.
            set.Apply();
        }

        protected override void OnWindowClose()
        {
            // Closing on any other step logs nothing, while base.OnWindowClose runs in either
            // case.
            if (ApplicationService.Instance.CurrentStep == Step.BOC)
            {
                ViewModel.LogTimeOnScreen(Common.Log.ScreenResult.TemSetGenSettingClose);
            }
            base.OnWindowClose();
        }
        #endregion

        [Outlet]
        private NSButton CancelButton { get; set; }

        [Outlet]
        private NSTextField CurrentSettingMessageLabel { get; set; }

        [Outlet]
        private NSTextField CurrentSettingValueLabel { get; set; }

        [Outlet]
        private NSButton CustomizeButton { get; set; }

        [Outlet]
        private NSTextField MessageLabel { get; set; }

        [Outlet]
        private NSButton NextButton { get; set; }

        [Outlet]
        private LinkButton PPLinkButton { get; set; }

        [Outlet]
        private NSProgressIndicator ProgressIndicator { get; set; }

        [Outlet]
        private NSTextField TitleLabel { get; set; }

        /// <summary>
        /// Disposes each outlet that is set and clears its reference, so a repeated call finds
        /// nulls and does nothing.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (ProgressIndicator != null)
            {
                ProgressIndicator.Dispose();
                ProgressIndicator = null;
            }

            if (CancelButton != null)
            {
                CancelButton.Dispose();
                CancelButton = null;
            }

            if (CurrentSettingMessageLabel != null)
            {
                CurrentSettingMessageLabel.Dispose();
                CurrentSettingMessageLabel = null;
            }

            if (CurrentSettingValueLabel != null)
            {
                CurrentSettingValueLabel.Dispose();
                CurrentSettingValueLabel = null;
            }

            if (CustomizeButton != null)
            {
                CustomizeButton.Dispose();
                CustomizeButton = null;
            }

            if (MessageLabel != null)
            {
                MessageLabel.Dispose();
                MessageLabel = null;
            }

            if (NextButton != null)
            {
                NextButton.Dispose();
                NextButton = null;
            }

            if (PPLinkButton != null)
            {
                PPLinkButton.Dispose();
                PPLinkButton = null;
            }

            if (TitleLabel != null)
            {
                TitleLabel.Dispose();
                TitleLabel = null;
            }
        }
    }
}
