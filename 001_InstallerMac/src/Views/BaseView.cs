/*
 * Background for the app's views. DrawRect fills the bounds with BackgroundColor and then strokes
 * a 1-point gray line along the top edge. The line is drawn at y equal to Bounds.Height, which is
 * the top in AppKit's default unflipped coordinates. Setting BackgroundColor to null skips both
 * the fill and the line.
 */
using AppKit;

using CoreGraphics;

using Foundation;

using Installer.Mac.Utilities;

using ObjCRuntime;


namespace Installer.Mac.Views
{
    public abstract class BaseView : NSView
    {
        /// <summary>
        /// Read only in DrawRect, so a new value appears on the next redraw.
        /// </summary>
        public NSColor? BackgroundColor { get; set; } = StringToColorUtility.ConvertNSColorFromString("#FFECECEC");

        public BaseView(NativeHandle handle) : base(handle)
        {
        }

        public BaseView(NSCoder coder) : base(coder)
        {
        }

        public override void DrawRect(CGRect dirtyRect)
        {
            base.DrawRect(dirtyRect);

            // Backgroundを描画
            if (BackgroundColor != null)
            {
                BackgroundColor.SetFill();
                NSGraphics.RectFill(Bounds);

                using (var path = new NSBezierPath())
                {
                    var start = new CGPoint(0, Bounds.Height);
                    var end = new CGPoint(Bounds.Width, Bounds.Height);
                    path.MoveTo(start);
                    path.LineTo(end);
                    path.LineWidth = 1F;
                    StringToColorUtility.ConvertNSColorFromString("#FFCCCCCC").Set();
                    path.Stroke();
                }
            }
        }
    }
}
