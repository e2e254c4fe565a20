/*
 * Layer-backed base button that paints its own background, border and corner radius from color
 * strings supplied by subclasses. Initialization turns on the layer, and ViewDidMoveToWindow then
 * applies the corner radius and border. UpdateLayer picks the background from the pressed, enabled
 * and disabled states, while the Enabled setter and MouseExited repaint directly. Disabled colors
 * are derived from the normal and border colors at reduced alpha and cached on first use.
 */
using System;
using AppKit;
using CoreGraphics;
using CoreAnimation;
using Foundation;
using ObjCRuntime;
using Installer.Mac.Utilities;

namespace Installer.Mac.Custom
{
    public abstract class ButtonBase : NSButton
    {
        #region Variables

        /// <summary>
        /// Static, so a value set through any instance is shared by every button of every subclass,
        /// and each button applies it when it next moves to a window.
        /// </summary>
        protected static float CornerRadius { get; set; } = 4.0f;

        static readonly float BorderWidth = (float)1.0;

        /// <summary>
        /// Multiplier for the alpha of both disabled colors; an opaque color with alpha 1.0 becomes
        /// 0.3.
        /// </summary>
        static readonly float DisabledBorderAlphaRatio = (float)0.3;

        CGColor disableColor = null;

        CGColor borderColorOnDisabled = null;
        #endregion

        #region Properties

        abstract protected string NormalColorString { get; }

        abstract protected string ClickedColorString { get; }

        abstract protected string BorderColorString { get; }

        abstract protected bool WithBorder { get; }

        #endregion

        #region Constructors

        public ButtonBase()
        {
            this.Initialize();
        }

        public ButtonBase(NativeHandle handle) : base(handle)
        {
            this.Initialize();
        }

        void Initialize()
        {
            // The background, border and corner settings below all go through the layer, so it has
            // to exist; the null checks elsewhere cover the case where it does not.
            this.WantsLayer = true;
        }

        #endregion

        #region Color Methods

        CGColor NormalColor
        {
            // When return red, will dispose the color of the other page
            get { return ConvertStringToColor(NormalColorString); }
        }

        CGColor ClickedColor
        {
            get { return ConvertStringToColor(ClickedColorString); }
        }

        /// <summary>
        /// Built once from the normal color on first read, so later changes to the normal color
        /// string do not alter the disabled background.
        /// </summary>
        CGColor DisableColor
        {
            get
            {
                if(this.disableColor == null)
                {
                    this.disableColor = CreateDisabledColor(this.NormalColor);
                }
                return this.disableColor;
            }
        }

        CGColor BorderColor
        {
            get { return ConvertStringToColor(BorderColorString); }
        }

        /// <summary>
        /// Cached like DisableColor, so a border color changed after the first disabled paint keeps
        /// the earlier disabled shade.
        /// </summary>
        CGColor BorderColorOnDisabled
        {
            get
            {
                if (this.borderColorOnDisabled == null)
                {
                    this.borderColorOnDisabled = CreateDisabledColor(this.BorderColor);
                }
                return this.borderColorOnDisabled;
            }
        }

        CGColor ConvertStringToColor(string colorString)
        {
            // Do not dispose NSBackgroundColor, otherwise will crash
            return StringToColorUtility.ConvertNSColorFromString(colorString).CGColor;
        }

        CGColor CreateDisabledColor(CGColor baseColor)
        {
            // Do not dispose NSBackgroundColor, otherwise will crash
            var baseNSColor = NSColor.FromCGColor(baseColor);
            return new CGColor(baseNSColor.RedComponent, baseNSColor.GreenComponent, baseNSColor.BlueComponent,
                               baseNSColor.AlphaComponent * DisabledBorderAlphaRatio);
        }

        #endregion

        #region Override

        public override bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                base.Enabled = value;

                this.SetBorderIfNeed();

                // Only disabling repaints here; after enabling, the normal color comes back
                // through UpdateLayer or MouseExited.
                if (value == false)
                {
                    if (Layer == null)
                        return;

                    Layer.BackgroundColor = this.DisableColor;
                }
            }
        }

        void SetBorderIfNeed()
        {
            if (!this.WithBorder)
            {
                return;
            }

            if (this.Layer == null)
                return;

            Layer.BorderWidth = (nfloat)BorderWidth;
            if (this.Enabled == true)
            {
                Layer.BorderColor = this.BorderColor;
            }
            else
            {
                Layer.BorderColor = this.BorderColorOnDisabled;
            }
        }

        public override void ViewDidMoveToWindow()
        {
            base.ViewDidMoveToWindow();

            this.Layer.CornerRadius = (nfloat)CornerRadius;

            this.SetBorderIfNeed();
        }

        public override void MouseExited(NSEvent theEvent)
        {
            base.MouseExited(theEvent);

            if (this.Enabled == false)
            {
                return;
            }

            this.Layer.BackgroundColor = this.NormalColor;
        }

        /// <summary>
        /// The pressed state is checked before the enabled flag, so the clicked color shows
        /// whenever the cell is highlighted; otherwise the enabled flag chooses normal or disabled.
        /// </summary>
        public override void UpdateLayer()
        {
            // Change mouse down and up color
            if (this.Cell.Highlighted == true)
            {
                Layer.BackgroundColor = this.ClickedColor;
            }
            else if (this.Enabled == true)
            {
                Layer.BackgroundColor = this.NormalColor;
            }
            else
            {
                Layer.BackgroundColor = this.DisableColor;
            }
        }

        #endregion
    }
}
