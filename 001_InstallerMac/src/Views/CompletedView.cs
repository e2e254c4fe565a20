/*
 * AppKit view registered for the completed screen; its constructors call an empty Initialize
 * method, and it has no outlets to release.
 */
using Foundation;
using ObjCRuntime;

namespace Installer.Mac.Views;

/// <summary>
/// Completed View
/// </summary>
[Register(nameof(CompletedView))]
public class CompletedView : BaseView
{
    public CompletedView(NativeHandle handle) : base(handle)
    {
        this.Initialize();
    }

    [Export("initWithCoder:")]
    public CompletedView(NSCoder coder) : base(coder)
    {
        this.Initialize();
    }

    private void Initialize()
    {
    }

    private void ReleaseDesignerOutlets()
    {
    }
}
