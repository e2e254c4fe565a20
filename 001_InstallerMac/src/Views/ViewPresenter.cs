/*
 * Customizes MvvmCross window presentation so windows are placed relative to FirstWindow, the
 * window passed in at construction and kept in a static property that AlertService also reads.
 * Modal views are centered on FirstWindow. The circle indicator becomes a borderless, clear child
 * window over a 10%-opacity black overlay, and Close removes both. EULAViewController is shown
 * inside FirstWindow itself. Other window presentations get a named or new window and are centered
 * over FirstWindow. Each shown window is added to Windows once.
 */
using System.Threading.Tasks;
using AppKit;
using CoreGraphics;
using Installer.Common.Log;
using MvvmCross.Binding;
using MvvmCross.Platforms.Mac.Presenters;
using MvvmCross.Platforms.Mac.Presenters.Attributes;
using MvvmCross.Platforms.Mac.Views;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using System.Linq;

namespace Installer.Mac.Views
{
    public class ViewPresenter : MvxMacViewPresenter
    {
        /// <summary>
        /// Only one overlay is tracked, so showing a second indicator replaces the reference to the
        /// first overlay.
        /// </summary>
        private NSView overlay;
        /// <summary>
        /// Set by each constructor call, so the last presenter created decides which window every
        /// user of this property sees.
        /// </summary>
        public static NSWindow FirstWindow { get; private set; }

        public ViewPresenter(INSApplicationDelegate applicationDelegate, NSWindow firstWindow) : base(applicationDelegate)
        {
            FirstWindow = firstWindow;
        }

        protected override Task<bool> ShowModalViewController(NSViewController viewController,
            MvxModalPresentationAttribute attribute, MvxViewModelRequest request)
        {
            // The base call runs first so the controller's view is attached to a window before
            // that window is repositioned below.
            var result = base.ShowModalViewController(viewController, attribute, request);
            var window = viewController.View.Window;
            if (window == null)
            {
                return result;
            }

            if (FirstWindow != null)
            {
                var frame = window.Frame;
                // Centers the modal on FirstWindow. For example, with FirstWindow at X 100 and
                // width 800 and a modal of width 400, X = 100 + (800 - 400) / 2 = 300. Y is worked
                // out the same way.
                frame.X = FirstWindow.Frame.X + (FirstWindow.Frame.Width - frame.Width) / 2;
                frame.Y = FirstWindow.Frame.Y + (FirstWindow.Frame.Height - frame.Height) / 2;
                window.SetFrame(frame, true);

                if (viewController is CircleIndicatorViewController)
                {
                    // The indicator window is made borderless and fully clear so only its content
                    // shows. FirstWindow's title bar is made transparent for the time the
                    // indicator is up.
                    FirstWindow.TitlebarAppearsTransparent = true;
                    window.StyleMask = NSWindowStyle.Borderless;
                    window.IsOpaque = false;
                    window.BackgroundColor = NSColor.Clear;
                    window.HasShadow = false;
                    overlay = new NSView
                    {
                        Frame = new CGRect(0, 0, FirstWindow.Frame.Width, FirstWindow.Frame.Height),
                        AutoresizingMask = NSViewResizingMask.HeightSizable | NSViewResizingMask.WidthSizable,
                        WantsLayer = true
                    };
                    // The overlay covers FirstWindow's content at 10% opacity and resizes with it,
                    // dimming the page behind the indicator.
                    overlay.Layer.BackgroundColor = NSColor.Black.CGColor;
                    overlay.AlphaValue = 0.1f;
                    FirstWindow.ContentView.AddSubview(overlay);
                    // As a child window, the indicator moves with FirstWindow and stays ordered
                    // above it.
                    FirstWindow.AddChildWindow(window, NSWindowOrderingMode.Above);
                }
                else
                {
                    // Other modals copy FirstWindow's title and style mask so they look like the
                    // main window.
                    window.Title = FirstWindow.Title;
                    window.StyleMask = FirstWindow.StyleMask;
                }
            }

            if (viewController is HowToFindModelNameViewController)
            {
                // The minimize button is turned off for this window when present.
                var btn = window.StandardWindowButton(NSWindowButton.MiniaturizeButton);
                if (btn != null)
                {
                    btn.Enabled = false;
                }
            }

            // Keeps Windows free of duplicates, so Close visits each window only once.
            if (!Windows.Contains(window))
            {
                Windows.Add(window);
            }

            return result;
        }

        /// <summary>
        /// Undoes the indicator setup on every close, whichever view model is closing: the title
        /// bar goes back to normal and the overlay is removed if still attached. Any window whose
        /// controller belongs to the closing view model is detached from FirstWindow before the
        /// base close runs.
        /// </summary>
        public override Task<bool> Close(IMvxViewModel viewModel)
        {
            try
            {
                if (FirstWindow != null)
                {
                    FirstWindow.TitlebarAppearsTransparent = false;
                    if (FirstWindow.ContentView.Subviews.Contains(overlay))
                    {
                        overlay.RemoveFromSuperview();
                    }
                    foreach (var window in Windows)
                    {
                        var controller = window.ContentViewController as MvxViewController;
                        if (controller != null && controller.ViewModel == viewModel)
                        {
                            if (FirstWindow.ChildWindows.Contains(window))
                            {
                                FirstWindow.RemoveChildWindow(window);
                            }
                        }
                    }
                }
                return base.Close(viewModel);
            }
            catch 
            {
                // Any exception during closing is swallowed and reported as a successful close.
                return Task.FromResult(true);
            }

        }

        protected override Task<bool> ShowWindowViewController(NSViewController viewController,
            MvxWindowPresentationAttribute attribute, MvxViewModelRequest request)
        {
            // The EULA is placed into FirstWindow itself instead of a new window, through a
            // controller created around it.
            if (viewController is EULAViewController)
            {
                var window = FirstWindow;

                var tWindowController = (NSWindowController)CreateWindowController(window);

                tWindowController.ShouldCascadeWindows = attribute.ShouldCascadeWindows;
                tWindowController.Window = window;

                if (!Windows.Contains(window))
                {
                    Windows.Add(window);
                }
                
                window.Identifier = attribute.Identifier ?? viewController.GetType().Name;
                if (!string.IsNullOrEmpty(viewController.Title))
                {
                    window.Title = viewController.Title;
                }

                window.ContentView = viewController.View;

                window.ContentViewController = viewController;
                // The title bar stays transparent after the EULA is shown, and Close is what later
                // resets it.
                window.TitlebarAppearsTransparent = true;
                tWindowController.ShowWindow(null);
                // The log line names the view by the controller's type name with "ViewController"
                // removed.
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Info, $"Navigate to {viewController.GetType().Name.Replace("ViewController", string.Empty)} view", 4).Wait();
                // Always return true as we did the work and there is nothing else to do
                return Task.FromResult(true);
            }
            else
            {
                NSWindow window = null;
                MvxWindowController windowController = null;
                // A named controller from the attribute is used first. When no name is given, or
                // the named controller has no window, a window is created and wrapped in a new
                // controller. Otherwise the existing window is updated from the attribute.
                if (!string.IsNullOrEmpty(attribute.WindowControllerName))
                {
                    windowController = CreateWindowController(attribute);
                    window = windowController.Window;
                }
                if (window == null){
                    window = CreateWindow(attribute);
                    if(windowController == null)
                    {
                        windowController = CreateWindowController(window);
                        windowController.ShouldCascadeWindows = attribute.ShouldCascadeWindows;
                    }
                    windowController.Window = window;
                }
                else{
                    UpdateWindow(attribute, window);
                }

                if(!Windows.Contains(window))
                {
                    Windows.Add(window);
                }

                window.Identifier = attribute.Identifier ?? viewController.GetType().Name;
                if(!string.IsNullOrEmpty(viewController.Title)){
                    window.Title = viewController.Title;
                }
                
                window.ContentView = viewController.View;

                // need to set up the ContentViewControll
                window.ContentViewController = viewController;

                // show the window controller.
                // will show the window correctly if supplied by the application - it won't otherwise.
                var frame = window.Frame;
                // Centered over FirstWindow by the same formula as modals, and only then shown, so
                // the window appears already in place.
                frame.X = FirstWindow.Frame.X + (FirstWindow.Frame.Width - frame.Width) / 2;
                frame.Y = FirstWindow.Frame.Y + (FirstWindow.Frame.Height - frame.Height) / 2;
                window.SetFrame(frame, true);
                windowController.ShowWindow(null);
                // Always return true as we did the work and there is nothing else to do
                return Task.FromResult(true);
            }
        }
    }
}
