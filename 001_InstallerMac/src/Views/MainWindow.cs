/*
 * Main application window, whose delegate always lets the window close; the actual close handling
 * is left to other code.
 */
using System;
using AppKit;
using Foundation;
using ObjCRuntime;
using Installer.Core.ViewModels;

namespace Installer.Mac.Views
{
    [Register(nameof(MainWindow))]
    public class MainWindow : NSWindow
    {
        public MainWindow(NativeHandle handle) : base(handle)
        {
            
        }

        [Export("initWithCoder:")]
        public MainWindow(NSCoder coder) : base(coder)
        {
            
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

            // Assigned in AwakeFromNib because the window's nib state is only complete at that
            // point.
            Delegate = new MainWindowDelegate();
        }

        void ReleaseDesignerOutlets ()
        {
        }

        class MainWindowDelegate : NSWindowDelegate
        {
            /// <summary>
            /// Returns true every time, so no close request is ever vetoed here.
            /// </summary>
            public override bool WindowShouldClose(NSObject sender)
            {
                return true;
            }
        }
    }
}
