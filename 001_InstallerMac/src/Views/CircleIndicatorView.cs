/*
 * AppKit view registered for the circle indicator screen; both of its native constructors call
 * Initialize, whose body is empty.
 */
using Foundation;
using ObjCRuntime;

namespace Installer.Mac.Views;

/// <summary>
/// Circle Indicator View
/// </summary>
[Register(nameof(CircleIndicatorView))]
public class CircleIndicatorView : BaseView
{
    public CircleIndicatorView(NativeHandle handle) : base(handle)
    {
        this.Initialize();
    }

    [Export("initWithCoder:")]
    public CircleIndicatorView(NSCoder coder) : base(coder)
    {
        this.Initialize();
    }

    private void Initialize()
    {
    }
}
