/*
 * Shows a controller in its own window as an application-modal dialog and restores window order
 * when it closes. ShowModalDialog builds the window, centers it over the main window, logs the
 * navigation and then blocks in RunModalForWindow. Dismiss closes the window, which reaches
 * ModalDialogDelegate.WillClose; that stops the modal loop and brings the remaining visible
 * windows forward again in their former order. The service remembers only the last window shown.
 */
using System;
using Installer.Core.Services;
using System.Timers;
using Installer.Core;
using System.Threading;
using Installer.Core.Models;
using System.Collections.Generic;
using AppKit;
using Installer.Mac.Views;
using MvvmCross.Base;
using System.Threading.Tasks;

using Log = Installer.Common.Log.LogOutput;
using Installer.Common.Log;
using Foundation;

namespace Installer.Mac.Services
{
    public class ModalDialogService : MvxMainThreadDispatchingObject
    {
        #region Variables

        NSWindow window = null;

        #endregion

        #region Private Methods

        void Show(NSWindow window)
        {
            if (window == null)
            {
                return;
            }

            this.window = window;
            // Wraps the existing delegate, held weakly, so its close veto still applies while the
            // wrapper handles closing.
            window.Delegate = new ModalDialogDelegate(window, window.Delegate);
            // Blocks here until StopModal is called for this window, which the wrapper does when
            // the window closes.
            NSApplication.SharedApplication.RunModalForWindow(window);
        }

        #endregion

        #region IModalDialogService implementation

        public void Dismiss()
        {
            if (window != null)
            {
                window.Close();
                window = null;
            }
        }

        public void ShowModalDialog(BaseController controller, bool miniaturizable = false)
        {
            var win = new MainWindowController();
            win.ContentViewController = controller;

            var mainWindow = NSApplication.SharedApplication.MainWindow ?? ViewPresenter.FirstWindow;

            if (mainWindow is { })
            {
                var targetFrame = win.Window.Frame;
                // Centers on the reference window: main X 100, width 800 and dialog width 400 give
                // X = 100 + (800 - 400) / 2 = 300.
                targetFrame.X = mainWindow.Frame.X + (mainWindow.Frame.Width - targetFrame.Width) / 2;
                targetFrame.Y = mainWindow.Frame.Y + (mainWindow.Frame.Height - targetFrame.Height) / 2;
                win.Window.SetFrame(targetFrame, true);
            }

            var miniaturizeButton = win.Window.StandardWindowButton(NSWindowButton.MiniaturizeButton);

            if(miniaturizeButton != null)
            {
                miniaturizeButton.Enabled = miniaturizable;
            }

            var controllerName = controller.GetType().Name.Replace("ViewController", string.Empty);

            // Wait makes the log write finish before the window opens, so the modal loop does not
            // start until then.
            Log.GetInstance().WriteAsync(Log.Event.Event_WriteInstallerInfoToLog, $"Navigate to {controllerName} window", Log.Info).Wait();

            Show(win.Window);
        }
        #endregion
    }

    public class ModalDialogDelegate : NSWindowDelegate
    {
        private readonly WeakReference<NSWindow> windowWeakReference;
        private readonly WeakReference<INSWindowDelegate> delegateWeakReference;

        public override void DidChangeScreen(NSNotification notification)
        {
            OrderWindinws(null);
        }

        public ModalDialogDelegate(NSWindow window)
        {
            this.windowWeakReference = new WeakReference<NSWindow>(window);
        }

        public ModalDialogDelegate(NSWindow window, INSWindowDelegate windowDelegate)
        {
            this.windowWeakReference = new WeakReference<NSWindow>(window);
            this.delegateWeakReference = new WeakReference<INSWindowDelegate>(windowDelegate);
        }

        public override bool WindowShouldClose(NSObject sender)
        {
            if (this.delegateWeakReference == null)
            {
                return true;
            }

            // A delegate that has been collected no longer blocks closing; a live one decides.
            return !this.delegateWeakReference.TryGetTarget(out var d) || d.WindowShouldClose(sender);
        }

        public override void WillClose(NSNotification notification)
        {
            StopModal();
            OrderWindinws(notification.Object as NSWindow);
        }

        /// <summary>
        /// Collects visible windows front to back, skipping the one that is closing, then calls
        /// MakeKeyAndOrderFront from back to front so their stacking is kept and the former front
        /// window ends up key.
        /// </summary>
        public static void OrderWindinws(NSWindow closingWindow)
        {
            var windows = new List<NSWindow>();
            NSApplication.SharedApplication.EnumerateWindows(NSWindowListOptions.OrderedFrontToBack, (NSWindow w, ref bool stop) =>
            {
                if (w == closingWindow)
                {
                    return;
                }

                if (w.IsVisible)
                {
                    windows.Add(w);
                }
            });
            windows.Reverse();
            windows.ForEach(w =>
            {
                w.MakeKeyAndOrderFront(null);
            });
        }
        private void StopModal()
        {
            if (this.windowWeakReference.TryGetTarget(out var window))
            {
                // If another modal session is on top, retries on the main thread every 100 ms
                // until this window is the modal one; nothing happens once the window has been
                // collected.
                if (NSApplication.SharedApplication.ModalWindow != window)
                {
                    Task.Run(() =>
                    {
                        Thread.Sleep(100);
                        this.InvokeOnMainThread(() => StopModal());
                    });
                    return;
                }
                NSApplication.SharedApplication.StopModal();
            }
        }
    }
}
