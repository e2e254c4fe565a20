/*
 * Defines a registered native view with no extra behavior and the sheet-presented controller that
 * shows a device-selection error. InitializeViews fills the static text from localized resources,
 * styles the OK button and turns the FAQ phrase inside the FAQ message into a clickable link to
 * the view model's FAQ URL. SetBindings ties message text, the visibility of the local-network and
 * FAQ parts, and the OK and local-network buttons to the view model. Once the view appears, the
 * window is fixed at its laid-out size. Mouse-up clicks that land inside the FAQ message are
 * logged as an online-registration open event.
 */
using AppKit;
using Foundation;
using Installer.Core.Services;
using Installer.Mac.Custom;
using Installer.Mac.Utilities;
using MvvmCross.Binding.BindingContext;
using ObjCRuntime;
using System;

namespace Installer.Mac.Views {
  [Register("ChooseDeviceErrorView")]
  public class ChooseDeviceErrorView : BaseView {

    public ChooseDeviceErrorView (NativeHandle handle) : base (handle) {
      Initialize ();
    }

    [Export ("initWithCoder:")]
    public ChooseDeviceErrorView (NSCoder coder) : base (coder) {
      Initialize ();
    }

    private void Initialize () {
    }

    private void ReleaseDesignerOutlets () {
    }
  }

  [MvvmCross.Platforms.Mac.Presenters.Attributes.MvxSheetPresentation]
  [Register("ChooseDeviceErrorViewController")]
  public class ChooseDeviceErrorViewController : BaseController {

    public ChooseDeviceErrorViewController (NativeHandle handle) : base (handle) {
      Initialize ();
    }

    [Export ("initWithCoder:")]
    public ChooseDeviceErrorViewController (NSCoder coder) : base (coder) {
      Initialize ();
    }

    public ChooseDeviceErrorViewController () : base ("ChooseDeviceErrorView", NSBundle.MainBundle) {
      Initialize ();
    }

    private void Initialize () {
    }

    /// <summary>
    /// Typed access to base.View; the cast throws if the loaded root view is not a
    /// ChooseDeviceErrorView.
    /// </summary>
    public new ChooseDeviceErrorView View { get { return (ChooseDeviceErrorView)base.View; } }

    public new Core.ViewModels.ChooseDeviceErrorViewModel ViewModel {
      get { return (Core.ViewModels.ChooseDeviceErrorViewModel)base.ViewModel; }
      set { base.ViewModel = value; }
    }

    protected override bool IsDialogViewController {
      get { return false; }
    }

    #region Overrides

    public override void ViewDidLoad () {
      base.ViewDidLoad ();

    }

    protected override void InitializeViews () {
      MessageLocalNetwork.StringValue = Resources.Strings.Resources.CHOOES_DEVICE_VIEW_ERROR_LOCAL_NETWORK;
      ButtonLocalNetwork.Title = Resources.Strings.Resources.BTN_LOCAL_NETWORK;
      // SetHyperLink below reads this label's text to find the link phrase, so this text must be
      // set before that call.
      MessageFAQ.StringValue = Resources.Strings.Resources.CHOOES_DEVICE_VIEW_ERROR_FOR_FAQ;
      MessageTitle.StringValue = Resources.Strings.Resources.CHOOES_DEVICE_VIEW_ERROR_TITLE;
      // The corner radius is a quarter of the button height; for example, a 32-point-high button
      // gets a radius of 8.
      OKButton.SetCornerRadius((float)(OKButton.Frame.Height / 4));
      OKButton.Title = Resources.Strings.Resources.BTN_OK;
      OKButton.SetColor("#FF0D6FFF", "#BB0D6FFF", "#FFFFFFFF");
      // The phrase searched for is the same resource string just put in the label, so when it is
      // found the whole FAQ message becomes the link.
      SetHyperLink(Resources.Strings.Resources.CHOOES_DEVICE_VIEW_ERROR_FOR_FAQ, ViewModel.GetFAQLink());
      View.BackgroundColor = StringToColorUtility.ConvertNSColorFromString("#FFECECEC");
    }

    protected override void SetBindings () {
      var set = this.CreateBindingSet<ChooseDeviceErrorViewController, Core.ViewModels.ChooseDeviceErrorViewModel>();
      set.Bind(OKButton).To(vm => vm.CloseCommand);
      set.Bind(MessageOthers).For(v => v.StringValue).To(vm => vm.MessageContent);
      // The local-network message and its button share one flag, so they are shown or hidden
      // together.
      set.Bind(MessageLocalNetwork).For(v => v.Hidden).To(vm => vm.IsLocalNetworkHidden);
      set.Bind(ButtonLocalNetwork).For(v => v.Hidden).To(vm => vm.IsLocalNetworkHidden);
      set.Bind(ButtonLocalNetwork).To(vm => vm.OpenNetworkServiceCommand);
      // The FAQ message is hidden whenever IsUsbOnly is true.
      set.Bind(MessageFAQ).For(v => v.Hidden).To(vm => vm.IsUsbOnly);
      set.Apply ();
    }

    public override void ViewDidAppear () {
      base.ViewDidAppear ();
      // Layout runs first so the window frame reflects the final content before its size is frozen
      // below.
      View.LayoutSubtreeIfNeeded();
      // The `is { } window` pattern matches only a non-null window, so nothing happens if the view
      // is not yet in a window.
      if (View.Window is { } window) {
        // Clearing the Resizable bit and setting the minimum and maximum to the current frame size
        // keeps the user from resizing the sheet.
        window.StyleMask &= ~NSWindowStyle.Resizable;
        var size = window.Frame.Size;
        window.MinSize = size;
        window.MaxSize = size;
      }
    }

    private void SetHyperLink(string title, string url) {
      // An empty title skips all styling. A null title passes this check and reaches IndexOf,
      // which throws ArgumentNullException.
      if (title != string.Empty) {
        var text = this.MessageFAQ.StringValue;
        var attributedString = new NSMutableAttributedString(text);

        // Both settings are needed for the label's link attribute to respond to clicks.
        this.MessageFAQ.AllowsEditingTextAttributes = true;
        this.MessageFAQ.Selectable = true;

        var font = this.MessageFAQ.Font;
        string stringToColor = title;
        // A case-insensitive, culture-invariant search that finds only the first occurrence of the
        // phrase.
        int index = text.IndexOf(stringToColor, StringComparison.InvariantCultureIgnoreCase);
        if (index != -1) {
          // For example, with text "See FAQ here" and title "FAQ", index is 4 and the link range
          // is (4, 3).
          var stringRange = new NSRange(index, stringToColor.Length);
          var range = new NSRange(0, text.Length);
          attributedString.BeginEditing();
          // A fresh attributed string carries no font, so the label's font is applied over the
          // whole text; the link, colour, underline and cursor apply only to the matched range.
          attributedString.AddAttribute(NSStringAttributeKey.Font, font, range);
          attributedString.AddAttribute(NSStringAttributeKey.Link, new NSString(url), stringRange);
          attributedString.AddAttribute(NSStringAttributeKey.ForegroundColor, NSColor.Link, stringRange);
          attributedString.AddAttribute(NSStringAttributeKey.UnderlineColor, NSColor.Link, stringRange);
          attributedString.AddAttribute(NSStringAttributeKey.UnderlineStyle, new NSNumber(1L), stringRange);
          attributedString.AddAttribute(NSStringAttributeKey.Cursor, NSCursor.PointingHandCursor, stringRange);
          attributedString.EndEditing();
        }
        // Runs even when the phrase is not found, replacing the label's content with plain text
        // that has no font attribute.
        this.MessageFAQ.AttributedStringValue = attributedString;
      }
    }

    public override void MouseUp(NSEvent theEvent) {
      // Passing null converts from window coordinates into the FAQ label's own coordinate space.
      var pointClicked = MessageFAQ.ConvertPointFromView(theEvent.LocationInWindow, null);
      // Any click within the label's bounds is logged, not only one on the linked phrase.
      if (MessageFAQ.Bounds.Contains(pointClicked)) {
        new Common.Services.LogInformationService().LogOpenOnlineRegistrationResult(Common.Log.EventResult.Open);
      }
      base.MouseUp(theEvent);
    }

    protected override void OnWindowClose() {
      base.OnWindowClose();
    }
    #endregion

    [Outlet]
    private LinkButton ButtonLocalNetwork { get; set; }

    [Outlet]
    private NSTextField MessageFAQ { get; set; }

    [Outlet]
    private NSTextField MessageLocalNetwork { get; set; }

    [Outlet]
    private NSTextField MessageOthers { get; set; }

    [Outlet]
    private NSTextField MessagePrivacySeparator { get; set; }

    [Outlet]
    private NSTextField MessageTitle { get; set; }

    [Outlet]
    private CustomButtonBase OKButton { get; set; }

    /// <summary>
    /// Disposes each outlet that is set and clears its reference, so a repeated call does nothing.
    /// </summary>
    private void ReleaseDesignerOutlets () {
      if (MessageOthers != null) {
        MessageOthers.Dispose ();
        MessageOthers = null;
      }

      if (MessagePrivacySeparator != null) {
        MessagePrivacySeparator.Dispose ();
        MessagePrivacySeparator = null;
      }

      if (MessageLocalNetwork != null) {
        MessageLocalNetwork.Dispose ();
        MessageLocalNetwork = null;
      }

      if (ButtonLocalNetwork != null) {
        ButtonLocalNetwork.Dispose ();
        ButtonLocalNetwork = null;
      }

      if (MessageFAQ != null) {
        MessageFAQ.Dispose ();
        MessageFAQ = null;
      }

      if (MessageTitle != null) {
        MessageTitle.Dispose ();
        MessageTitle = null;
      }

      if (OKButton != null) {
        OKButton.Dispose ();
        OKButton = null;
      }
    }
  }
}
