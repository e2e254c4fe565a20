/*
 * Presents a modal busy screen with an animated indicator. InitializeViews sets the view's
 * background color to null and starts the indicator. SetBindings applies a binding set that
 * declares no bindings. On window close, the controller writes an information log entry, waits for
 * the write to finish, and calls DisposeToken on the view model before passing close handling to
 * the base class.
 */
using AppKit;
using Foundation;
using Installer.Common.Log;
using Installer.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Mac.Presenters.Attributes;
using ObjCRuntime;

namespace Installer.Mac.Views;

/// <summary>
/// Circle Indicator View Controller
/// </summary>
[MvxModalPresentation]
[Register(nameof(CircleIndicatorViewController))]
public class CircleIndicatorViewController : BaseController
{
    public CircleIndicatorViewController(NativeHandle handle) : base(handle)
    {
        this.Initialize();
    }

    [Export("initWithCoder:")]
    public CircleIndicatorViewController(NSCoder coder) : base(coder)
    {
        this.Initialize();
    }

    public CircleIndicatorViewController() : base(nameof(CircleIndicatorView), NSBundle.MainBundle)
    {
        this.Initialize();
    }

    private void Initialize()
    {
    }

    /// <summary>
    /// Casts the base view to CircleIndicatorView; a view of any other type makes the cast throw.
    /// </summary>
    public new CircleIndicatorView View => (CircleIndicatorView)base.View;

    public new CircleIndicatorViewModel ViewModel
    {
        get => (CircleIndicatorViewModel)base.ViewModel;
        set => base.ViewModel = value;
    }

    protected override bool IsDialogViewController => false;

    public override void ViewDidLoad()
    {
        base.ViewDidLoad();
    }

    protected override void InitializeViews()
    {
        this.View.BackgroundColor = null;
        this.Indicator.StartAnimation(null);
    }

    protected override void SetBindings()
    {
        this.CreateBindingSet<CircleIndicatorViewController, CircleIndicatorViewModel>().Apply();
    }

    protected override void OnWindowClose()
    {
        // Waiting on the log write keeps the entry ahead of the token disposal and the base close
        // handling.
        LogOutput.GetInstance().WriteAsync(LogOutput.Event.Information, "Close CircleIndicatorView", 4).Wait();
        ViewModel.DisposeToken();
        base.OnWindowClose();
    }

    [Outlet]
    private NSProgressIndicator Indicator { get; set; }

    [Outlet]
    private NSTextField Message { get; set; }

    /// <summary>
    /// Disposes each outlet that is still set and sets it to null, so outlets already released are
    /// skipped.
    /// </summary>
    private void ReleaseDesignerOutlets()
    {
        if (Message != null)
        {
            Message.Dispose();
            Message = null;
        }

        if (Indicator != null)
        {
            Indicator.Dispose();
            Indicator = null;
        }
    }
}
