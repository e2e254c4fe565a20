/*
 * Button cell that draws its title as a colored, optionally underlined link, suppresses the
 * pressed highlight and shows a pointing-hand cursor over itself.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace Installer.Mac.Custom
{
    [Register("LinkButtonCell")]
    public class LinkButtonCell : NSButtonCell
    {
        #region Class Variables

        /// <summary>
        /// Exported under this key so the color can be set by key through the Objective-C runtime.
        /// </summary>
        [Export("TextColor")]
        NSColor TextColor { get; set; } = NSColor.Link;

        public bool UnderLine { get; set; } = true;

        public bool PointingHandCursorOnHover { get; set; } = true;

        #endregion

        #region Constructor

        public LinkButtonCell(NativeHandle handle) : base(handle)
        {
        }

        #endregion

        #region Override Methods

        public override CGRect DrawTitle(NSAttributedString title, CGRect frame, NSView controlView)
        {
            nint underlineStyle = (nint)(long)(NSUnderlineStyle.Single);

            // Works on a mutable copy so the caller's title keeps its attributes; the color and
            // underline cover the full length of the text.
            var titleNoColor = new NSMutableAttributedString(title);

            var range = new NSRange(0, titleNoColor.Length);
            var color = this.TextColor;
            titleNoColor.AddAttribute(NSStringAttributeKey.ForegroundColor, color, range);

            if (this.UnderLine)
            {
                titleNoColor.AddAttribute(NSStringAttributeKey.UnderlineColor, color, range);
                titleNoColor.AddAttribute(NSStringAttributeKey.UnderlineStyle,
                                          new NSNumber(underlineStyle),
                                          range);
            }

            return base.DrawTitle(titleNoColor, frame, controlView);
        }

        public override void Highlight(bool highlight, CGRect withFrame, NSView inView)
        {
            // Always passes false, so the cell never draws a pressed state.
            base.Highlight(false, withFrame, inView);
        }

        public override void ResetCursorRect(CGRect cellFrame, NSView inView)
        {
            base.ResetCursorRect(cellFrame, inView);

            if (this.PointingHandCursorOnHover)
            {
                // Discarding first drops every cursor rect the view had, so only the hand rect
                // over this cell remains.
                inView.DiscardCursorRects();
                inView.AddCursorRect(cellFrame, NSCursor.PointingHandCursor);
            }
        }

        #endregion
    }
}
