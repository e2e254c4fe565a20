/*
 * Concrete ButtonBase whose colors, border and title styling are held as hex color strings that
 * callers may change at runtime. Its UpdateLayer lets the base paint the background, then rebuilds
 * the attributed title in the foreground color and font size each time.
 */
using System.Drawing;
using AppKit;
using Foundation;
using CoreGraphics;
using Installer.Core;
using Installer.Mac.Utilities;
using ObjCRuntime;

namespace Installer.Mac.Custom
{
    [Register("CustomButtonBase")]
    public class CustomButtonBase : ButtonBase
    {
        #region Variables

        /// <summary>
        /// These defaults reach the base through the overridden properties below; the base reads
        /// them on every paint, except for the cached disabled colors.
        /// </summary>
        string normalColor = "#FFFFFFFF";
        string clickColor = "#BB0D6FFF";
        string borderColor = "#0D000000";

        bool withBorder = true;

        #endregion

        #region Constructors

        public CustomButtonBase()
        {
        }

        public CustomButtonBase(NativeHandle handle) : base(handle)
        {
        }

        #endregion

        #region Properties

        protected override string NormalColorString => this.normalColor;
        protected override string ClickedColorString => this.clickColor;
        protected override string BorderColorString => this.borderColor;
        protected override bool WithBorder => this.withBorder;

        public string ForegroundColor { get; set; } = "#FFFFFFFF";

        public nfloat FontSize { get; set; } = 13;

        #endregion

        #region Methods

        /// <summary>
        /// The title is re-created from Title on every layer update, so ForegroundColor and
        /// FontSize changes show on the next repaint.
        /// </summary>
        public override void UpdateLayer()
        {
            base.UpdateLayer();

            // Change text color
#pragma warning disable IDISP014 // Use a single instance of the composite class.
            var fontColor = StringToColorUtility.ConvertNSColorFromString(this.ForegroundColor);
#pragma warning restore IDISP014 // Use a single instance of the composite class.
#pragma warning disable IDISP014 // Use a single instance of the composite class.
            var attrString = new NSAttributedString(this.Title,
                                                    new NSStringAttributes
                                                    {
                                                        ForegroundColor = fontColor,
                                                        Font = NSFont.SystemFontOfSize(this.FontSize)
                                                    });
#pragma warning restore IDISP014 // Use a single instance of the composite class.

            this.AttributedTitle = attrString;
        }

        public void SetBorder(string borderColor)
        {
            this.borderColor = borderColor;
        }

        public void SetCornerRadius(float cornerRadius)
        {
            // Writes the static base value, so the radius changes for all buttons derived from
            // ButtonBase, not only this one.
            CornerRadius = cornerRadius;
        }

        /// <summary>
        /// An empty string keeps the current value; any other argument, including null, replaces
        /// it. For example, SetColor(foregroundColor: x) changes only the text color and leaves
        /// both background colors as they were.
        /// </summary>
        public void SetColor(string normalColor = "", string clickColor = "", string foregroundColor = "")
        {
            if (normalColor != string.Empty)
            {
                this.normalColor = normalColor;
            }

            if (clickColor != string.Empty)
            {
                this.clickColor = clickColor;
            }

            if (foregroundColor != string.Empty)
            {
                this.ForegroundColor = foregroundColor;
            }
        }

        #endregion
    }
}
