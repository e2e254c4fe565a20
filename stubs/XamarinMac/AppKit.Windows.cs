// Plain stand-in for the macOS binding AppKit: responders, views, view controllers, windows and their controllers (nothing is drawn).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreAnimation;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
    public class NSResponder : NSObject
    {
        public NSResponder() { }

        public NSResponder(NativeHandle handle) : base(handle) { }

        public NSResponder(NSCoder coder) { }

        public virtual void MouseUp(NSEvent theEvent) { }
        public virtual void MouseExited(NSEvent theEvent) { }
    }

    [Flags]
    public enum NSViewResizingMask : ulong
    {
        NotSizable = 0,
        MinXMargin = 1,
        WidthSizable = 2,
        MaxXMargin = 4,
        MinYMargin = 8,
        HeightSizable = 16,
        MaxYMargin = 32,
    }

    public class NSView : NSResponder
    {
        readonly List<NSView> subviews = new List<NSView>();
        NSWindow window;
        CALayer layer;

        public NSView() { }

        public NSView(CGRect frameRect) { Frame = frameRect; }

        public NSView(NativeHandle handle) : base(handle) { }

        [Export("initWithCoder:")]
        public NSView(NSCoder coder) : base(coder) { }

        public virtual CGRect Frame { get; set; }

        public virtual CGRect Bounds => new CGRect(0, 0, Frame.Width, Frame.Height);

        public virtual NSViewResizingMask AutoresizingMask { get; set; }

        public virtual bool WantsLayer { get; set; }

        /// <summary>Every view here is layer-backed: the layer is made on first use.</summary>
        public virtual CALayer Layer
        {
            // WantsLayer is never consulted, so a layer exists here even when it is false. In
            // AppKit, Layer stays null until the view wants a layer.
            get => layer ??= new CALayer();
            set => layer = value;
        }

        public virtual nfloat AlphaValue { get; set; } = 1;

        public virtual bool Hidden { get; set; }

        public virtual string ToolTip { get; set; }

        public virtual string Identifier { get; set; }

        public virtual string AccessibilityLabel { get; set; }

        public virtual bool AccessibilityFocused { get; set; }

        public virtual bool AccessibilityElement { get; set; } = true;

        public virtual NSView[] Subviews => subviews.ToArray();

        public virtual NSView Superview { get; private set; }

        public virtual NSWindow Window => window ?? Superview?.Window;

        public virtual void AddSubview(NSView aView)
        {
            aView.RemoveFromSuperview();
            subviews.Add(aView);
            aView.Superview = this;
            if (Window != null)
                aView.MovedToWindow();
        }

        public virtual void RemoveFromSuperview()
        {
            if (Superview == null)
                return;
            var hadWindow = Window != null;
            Superview.subviews.Remove(this);
            Superview = null;
            if (hadWindow)
                MovedToWindow();
        }

        public virtual void ReplaceSubviewWith(NSView oldView, NSView newView)
        {
            var index = subviews.IndexOf(oldView);
            if (index < 0)
                return;
            newView.RemoveFromSuperview();
            oldView.RemoveFromSuperview();
            subviews.Insert(Math.Min(index, subviews.Count), newView);
            newView.Superview = this;
            if (Window != null)
                newView.MovedToWindow();
        }

        public virtual void LayoutSubtreeIfNeeded() { }

        /// <summary>Converts a point from another view's coordinates (the window's when null) into this view's.</summary>
        public virtual CGPoint ConvertPointFromView(CGPoint aPoint, NSView aView)
        {
            // Adds up frame origins only, ignoring the bounds origins, flipped views and scaling
            // that AppKit takes into account. For example, a point (5, 5) in a view whose frame
            // starts at (10, 20) inside the content view becomes (15, 25) when converted into the
            // content view.
            var fromWindow = aView == null ? aPoint : new CGPoint(aPoint.X + aView.OriginInWindow().X, aPoint.Y + aView.OriginInWindow().Y);
            var origin = OriginInWindow();
            return new CGPoint(fromWindow.X - origin.X, fromWindow.Y - origin.Y);
        }

        CGPoint OriginInWindow()
        {
            nfloat x = 0, y = 0;
            for (var view = this; view?.Superview != null; view = view.Superview)
            {
                x += view.Frame.X;
                y += view.Frame.Y;
            }
            return new CGPoint(x, y);
        }

        public virtual void DiscardCursorRects() { }

        public virtual void AddCursorRect(CGRect aRect, NSCursor aCursor) { }

        public virtual void DrawRect(CGRect dirtyRect) { }

        public virtual void UpdateLayer() { }

        public virtual void ViewDidMoveToWindow() { }

        internal void SetWindow(NSWindow newWindow)
        {
            window = newWindow;
            MovedToWindow();
        }

        void MovedToWindow()
        {
            ViewDidMoveToWindow();
            foreach (var subview in subviews.ToArray())
                subview.MovedToWindow();
        }
    }

    /// <summary>
    /// A controller made from a nib name gets, on first View access, the view class registered under
    /// that name, its own outlets filled with new controls, then ViewDidLoad.
    /// </summary>
    public class NSViewController : NSResponder
    {
        NSView view;
        bool loading;
        bool appeared;
        NSWindow presentedWindow;

        public NSViewController() { }

        public NSViewController(NativeHandle handle) : base(handle) { }

        [Export("initWithCoder:")]
        public NSViewController(NSCoder coder) : base(coder) { }

        public NSViewController(string nibNameOrNull, NSBundle nibBundleOrNull)
        {
            NibName = nibNameOrNull;
            NibBundle = nibBundleOrNull;
        }

        public virtual string NibName { get; }

        public virtual NSBundle NibBundle { get; }

        public virtual string Title { get; set; }

        public virtual NSView View
        {
            get
            {
                if (view == null && !loading)
                {
                    loading = true;
                    try { LoadView(); }
                    finally { loading = false; }
                    ViewDidLoad();
                }
                return view;
            }
            set => view = value;
        }

        public virtual void LoadView()
        {
            var root = Nib.CreateView(NibName);
            Nib.FillOutlets(this, root, NibName);
            view = root;
            root.AwakeFromNib();
        }

        public virtual void ViewDidLoad() { }
        public virtual void ViewWillAppear() { }
        public virtual void ViewDidAppear() { }
        public virtual void ViewWillDisappear() { }
        public virtual void ViewDidDisappear() { }
        public virtual void ViewDidLayout() { }

        internal void Appear()
        {
            if (appeared)
                return;
            appeared = true;
            ViewWillAppear();
            ViewDidAppear();
        }

        internal void Disappear()
        {
            if (!appeared)
                return;
            appeared = false;
            ViewWillDisappear();
            ViewDidDisappear();
        }

        /// <summary>Shows the controller in a new window attached as a sheet to this controller's window.</summary>
        public virtual void PresentViewControllerAsSheet(NSViewController viewController)
        {
            var sheet = NSWindow.ForViewController(viewController);
            viewController.presentedWindow = sheet;
            View.Window?.BeginSheet(sheet, null);
        }

        /// <summary>Shows the controller in a new window in front of the others.</summary>
        public virtual void PresentViewControllerAsModalWindow(NSViewController viewController)
        {
            var window = NSWindow.ForViewController(viewController);
            viewController.presentedWindow = window;
            window.MakeKeyAndOrderFront(this);
        }

        public virtual void DismissViewController(NSViewController viewController)
        {
            var window = viewController.presentedWindow;
            viewController.presentedWindow = null;
            window?.Close();
        }
    }

    [Flags]
    public enum NSWindowStyle : ulong
    {
        Borderless = 0,
        Titled = 1,
        Closable = 2,
        Miniaturizable = 4,
        Resizable = 8,
    }

    public enum NSBackingStore : ulong
    {
        Retained = 0,
        Nonretained = 1,
        Buffered = 2,
    }

    public enum NSWindowButton : ulong
    {
        CloseButton,
        MiniaturizeButton,
        ZoomButton,
    }

    public enum NSWindowOrderingMode : long
    {
        Below = -1,
        Out = 0,
        Above = 1,
    }

    public interface INSWindowDelegate
    {
        bool WindowShouldClose(NSObject sender);
        void WillClose(NSNotification notification);
    }

    public class NSWindowDelegate : NSObject, INSWindowDelegate
    {
        public virtual bool WindowShouldClose(NSObject sender) => true;
        public virtual void WillClose(NSNotification notification) { }
        public virtual void DidChangeScreen(NSNotification notification) { }
    }

    public class NSWindow : NSResponder
    {
        public static readonly NSString WillCloseNotification = new NSString("NSWindowWillCloseNotification");

        static readonly CGRect DefaultFrame = new CGRect(0, 0, 480, 360);
        const NSWindowStyle StandardStyle = NSWindowStyle.Titled | NSWindowStyle.Closable | NSWindowStyle.Miniaturizable | NSWindowStyle.Resizable;

        NSView contentView;
        NSViewController contentViewController;
        readonly List<NSWindow> childWindows = new List<NSWindow>();
        readonly Dictionary<NSWindowButton, NSButton> standardButtons = new Dictionary<NSWindowButton, NSButton>();
        Action<nint> sheetHandler;
        internal readonly List<(string Name, NSObject Control)> ExtraControls = new List<(string, NSObject)>();

        public NSWindow() : this(DefaultFrame, StandardStyle, NSBackingStore.Buffered, false) { }

        public NSWindow(NativeHandle handle) : base(handle) { Setup(DefaultFrame, StandardStyle); }

        [Export("initWithCoder:")]
        public NSWindow(NSCoder coder) : base(coder) { Setup(DefaultFrame, StandardStyle); }

        public NSWindow(CGRect contentRect, NSWindowStyle aStyle, NSBackingStore bufferingType, bool deferCreation) { Setup(contentRect, aStyle); }

        void Setup(CGRect frame, NSWindowStyle style)
        {
            // Takes the content rectangle as the whole frame, with no room for a title bar, and
            // ignores the backing store and deferral. In AppKit, a titled window's frame is larger
            // than its content rectangle.
            Frame = frame;
            StyleMask = style;
            ContentView = new NSView(new CGRect(0, 0, frame.Width, frame.Height));
        }

        internal static NSWindow ForViewController(NSViewController viewController)
        {
            var window = new NSWindow { Title = viewController.Title ?? string.Empty };
            window.ContentViewController = viewController;
            return window;
        }

        public virtual string Title { get; set; } = string.Empty;

        public virtual string Identifier { get; set; }

        public virtual CGRect Frame { get; private set; }

        public virtual void SetFrame(CGRect frameRect, bool display) => Frame = frameRect;

        public virtual void SetFrame(CGRect frameRect, bool display, bool animate) => Frame = frameRect;

        public virtual NSWindowStyle StyleMask { get; set; }

        public virtual bool IsOpaque { get; set; } = true;

        public virtual bool HasShadow { get; set; } = true;

        public virtual bool TitlebarAppearsTransparent { get; set; }

        public virtual NSColor BackgroundColor { get; set; }

        public virtual CGSize MinSize { get; set; }

        public virtual CGSize MaxSize { get; set; }

        public virtual INSWindowDelegate Delegate { get; set; }

        public virtual bool IsVisible { get; internal set; }

        public virtual NSView ContentView
        {
            get => contentView;
            set
            {
                if (contentView == value)
                    return;
                contentView?.SetWindow(null);
                value?.RemoveFromSuperview();
                // The new view keeps its own frame, while AppKit resizes the content view to fill
                // the window's content area.
                contentView = value;
                value?.SetWindow(this);
            }
        }

        /// <summary>Setting it puts the controller's view in as content; on a visible window the controllers disappear and appear.</summary>
        public virtual NSViewController ContentViewController
        {
            get => contentViewController;
            set
            {
                if (contentViewController == value)
                    return;
                if (IsVisible)
                    contentViewController?.Disappear();
                contentViewController = value;
                if (value == null)
                    return;
                ContentView = value.View;
                if (IsVisible)
                    value.Appear();
            }
        }

        public virtual NSWindow ParentWindow { get; private set; }

        public virtual NSWindow[] ChildWindows => childWindows.ToArray();

        public virtual void AddChildWindow(NSWindow childWin, NSWindowOrderingMode place)
        {
            childWin.ParentWindow?.RemoveChildWindow(childWin);
            childWindows.Add(childWin);
            childWin.ParentWindow = this;
            if (IsVisible && place == NSWindowOrderingMode.Above)
                childWin.OrderFront(this);
        }

        public virtual void RemoveChildWindow(NSWindow childWin)
        {
            if (childWindows.Remove(childWin))
                childWin.ParentWindow = null;
        }

        public virtual NSWindow AttachedSheet { get; private set; }

        public virtual NSWindow SheetParent { get; private set; }

        /// <summary>Attaches the sheet: it becomes the key window until EndSheet or its Close.</summary>
        public virtual void BeginSheet(NSWindow sheetWindow, Action<nint> completionHandler)
        {
            // A sheet begun while another is attached replaces it in AttachedSheet here. AppKit
            // queues it behind the first.
            AttachedSheet = sheetWindow;
            sheetWindow.SheetParent = this;
            sheetWindow.sheetHandler = completionHandler;
            sheetWindow.IsVisible = true;
            sheetWindow.ContentViewController?.Appear();
        }

        public virtual void EndSheet(NSWindow sheetWindow) => EndSheet(sheetWindow, NSApplication.NSModalResponseStop);

        public virtual void EndSheet(NSWindow sheetWindow, nint returnCode)
        {
            if (AttachedSheet != sheetWindow)
                return;
            AttachedSheet = null;
            sheetWindow.SheetParent = null;
            sheetWindow.IsVisible = false;
            sheetWindow.ContentViewController?.Disappear();
            var handler = sheetWindow.sheetHandler;
            sheetWindow.sheetHandler = null;
            handler?.Invoke(returnCode);
        }

        /// <summary>A titled window has its title-bar buttons; a borderless one has none.</summary>
        public virtual NSButton StandardWindowButton(NSWindowButton b)
        {
            if ((StyleMask & NSWindowStyle.Titled) == 0)
                return null;
            if (!standardButtons.TryGetValue(b, out var button))
                standardButtons[b] = button = new NSButton();
            return button;
        }

        public virtual void MakeKeyAndOrderFront(NSObject sender) => OrderFront(sender);

        public virtual void OrderFront(NSObject sender) => NSApplication.SharedApplication.OrderFront(this);

        /// <summary>Tells the delegate and the notification observers, then takes the window (and any sheet) off screen.</summary>
        public virtual void Close()
        {
            var notification = new NSNotification(WillCloseNotification, this);
            Delegate?.WillClose(notification);
            NSNotificationCenter.DefaultCenter.Post(notification);
            if (AttachedSheet != null)
                AttachedSheet.Close();
            if (SheetParent != null)
                SheetParent.EndSheet(this, NSApplication.NSModalResponseStop);
            ParentWindow?.RemoveChildWindow(this);
            NSApplication.SharedApplication.WindowClosed(this);
        }

        /// <summary>The window's controls for the terminal: the content controller's outlets (else the content view's), then any of its own.</summary>
        internal IEnumerable<(string Name, NSObject Control)> StandInControls()
        {
            var owner = (NSObject)ContentViewController ?? ContentView;
            var outlets = owner == null ? Enumerable.Empty<(string, NSObject)>() : Nib.Outlets(owner);
            return outlets.Concat(ExtraControls);
        }
    }

    public class NSWindowController : NSResponder
    {
        NSWindow window;
        bool loading;

        public NSWindowController() { }

        public NSWindowController(NativeHandle handle) : base(handle) { }

        [Export("initWithCoder:")]
        public NSWindowController(NSCoder coder) : base(coder) { }

        public NSWindowController(string windowNibName) { WindowNibName = windowNibName; }

        public NSWindowController(NSWindow window) { this.window = window; }

        public virtual string WindowNibName { get; }

        /// <summary>Made from the nib name on first access: the window class registered under it, then LoadWindow and WindowDidLoad.</summary>
        public virtual NSWindow Window
        {
            get
            {
                if (window == null && WindowNibName != null && !loading)
                {
                    loading = true;
                    try { LoadWindow(); }
                    finally { loading = false; }
                    WindowDidLoad();
                }
                return window;
            }
            set => window = value;
        }

        public virtual void LoadWindow()
        {
            var created = Nib.CreateWindow(WindowNibName);
            window = created;
            Nib.FillOutlets(this, created.ContentView, WindowNibName);
            created.AwakeFromNib();
        }

        public virtual void WindowDidLoad() { }

        public virtual bool ShouldCascadeWindows { get; set; } = true;

        public virtual NSViewController ContentViewController
        {
            get => Window?.ContentViewController;
            set => Window.ContentViewController = value;
        }

        public virtual void ShowWindow(NSObject sender) => Window?.MakeKeyAndOrderFront(sender);

        public virtual void Close() => window?.Close();
    }

    /// <summary>
    /// An alert shown as a sheet: a window whose controls are MessageText, InformativeText and the
    /// buttons by their titles. A button without handlers of its own ends the sheet.
    /// </summary>
    public class NSAlert : NSObject
    {
        readonly List<NSButton> buttons = new List<NSButton>();
        NSWindow window;

        public NSImage Icon { get; set; }
        public string MessageText { get; set; } = string.Empty;
        public string InformativeText { get; set; } = string.Empty;

        public NSButton[] Buttons => buttons.ToArray();

        public NSWindow Window => window ??= new NSWindow();

        public NSButton AddButton(string title)
        {
            // No key equivalent is set here, while AppKit makes the first button added answer to
            // Return.
            var button = new NSButton { Title = title };
            var code = 1000 + buttons.Count;
            button.DefaultAction = () => Window.SheetParent?.EndSheet(Window, code);
            buttons.Add(button);
            return button;
        }

        public Task<nint> BeginSheetAsync(NSWindow sheetWindow)
        {
            var result = new TaskCompletionSource<nint>();
            BeginSheetForResponse(sheetWindow, code => result.TrySetResult(code));
            return result.Task;
        }

        public void BeginSheetForResponse(NSWindow sheetWindow, Action<nint> onEnded)
        {
            if (buttons.Count == 0)
                AddButton("OK");
            Window.Title = MessageText;
            Window.ExtraControls.Clear();
            Window.ExtraControls.Add(("MessageText", new NSTextField { StringValue = MessageText, Editable = false }));
            Window.ExtraControls.Add(("InformativeText", new NSTextField { StringValue = InformativeText, Editable = false }));
            foreach (var button in buttons)
                Window.ExtraControls.Add((button.Title, button));
            sheetWindow.BeginSheet(Window, onEnded);
        }
    }

    [Flags]
    public enum NSEventMask : ulong
    {
        LeftMouseDown = 1 << 1,
        LeftMouseUp = 1 << 2,
        KeyDown = 1 << 10,
        KeyUp = 1 << 11,
    }

    public delegate NSEvent LocalEventHandler(NSEvent theEvent);

    /// <summary>No input events come in here: a monitor is only a token, never called.</summary>
    public class NSEvent : NSObject
    {
        public ushort KeyCode { get; }

        public CGPoint LocationInWindow { get; }

        public static NSObject AddLocalMonitorForEventsMatchingMask(NSEventMask mask, LocalEventHandler handler) => new NSObject();

        public static void RemoveMonitor(NSObject eventMonitor) { }
    }
}
