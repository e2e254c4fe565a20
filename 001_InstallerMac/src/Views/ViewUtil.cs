/*
 * Static helpers for AppKit views. They build MvvmCross Mac views from a view model type through
 * the registered IMvxMacViewCreator and a default request. They compute a centered origin for
 * modal windows, swap placeholder views for real ones while keeping the frame and autoresizing,
 * and recolor button titles and text fields from color strings.
 */
using AppKit;

using CoreGraphics;
using Foundation;

using Installer.Mac.Utilities;

using MvvmCross;
using MvvmCross.Platforms.Mac.Views;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace Installer.Mac.Views
{
    public static class ViewUtil
    {
          /// <summary>
          /// Builds the view through the parameterless overload, then assigns the given view model
          /// instance to it.
          /// </summary>
          public static MvxViewController CreateViewController<VMType>(VMType actualViewModel) where VMType : MvxViewModel
        {
     var actualViewController = ViewUtil.CreateViewController<VMType>() as MvxViewController;
            actualViewController.ViewModel = actualViewModel;
            return actualViewController;
        }

        /// <summary>
        /// Because of the as cast, the result is null when the created view is not a VCType.
        /// </summary>
        public static VCType CreateViewController<VMType, VCType>() where VMType : MvxViewModel where VCType : MvxViewController
                                                                                                            => ViewUtil.CreateViewController<VMType>() as VCType;

        public static IMvxMacView CreateViewController<VMType>() where VMType : MvxViewModel
        {
            // The default request carries only the view model type, with no parameters.
            var viewModelRequest = MvxViewModelRequest.GetDefaultRequest(typeof(VMType));
            return Mvx.IoCProvider.Resolve<IMvxMacViewCreator>().CreateView(viewModelRequest);
        }

        /// <summary>
        /// Centers on the main window, or on the presenter's first window when there is none. For
        /// example, a parent frame centered at (600, 400) with a 400×300 modal gives an origin of
        /// (400, 250).
        /// </summary>
        public static CGPoint GetModalOrigin(CGSize modalWindowSize)
        {
            var parentWindow = NSApplication.SharedApplication.MainWindow ?? ViewPresenter.FirstWindow;
            return new CGPoint(parentWindow.Frame.GetMidX() - modalWindowSize.Width / 2, parentWindow.Frame.GetMidY() - modalWindowSize.Height / 2);
        }

        /// <summary>
        /// Takes the parent explicitly. The next overload uses the placeholder's own Superview
        /// instead.
        /// </summary>
        public static void ReplacePlaceHolderView(NSView parentView, NSView placeHolderView, NSView actualView)
        {
            actualView.Frame = placeHolderView.Frame;
            actualView.AutoresizingMask = placeHolderView.AutoresizingMask;
            parentView.ReplaceSubviewWith(placeHolderView, actualView);
        }

        public static void ReplacePlaceHolderView(NSView placeHolderView, NSView actualView)
        {
            actualView.Frame = placeHolderView.Frame;
            actualView.AutoresizingMask = placeHolderView.AutoresizingMask;
            placeHolderView.Superview.ReplaceSubviewWith(placeHolderView, actualView);
        }

        public static void SetButtonTitleColor(NSButton button, string colorString)
        {
            button.AttributedTitle = CreateColorAdaptedString(button.AttributedTitle, colorString);
        }

        /// <summary>
        /// Copies the title and sets the foreground color across its whole length, from 0 to
        /// Length, keeping the other attributes.
        /// </summary>
        static NSAttributedString CreateColorAdaptedString(NSAttributedString baseString, string colorString)
        {
            var attributedString = new NSMutableAttributedString(baseString);
            attributedString.AddAttribute(NSStringAttributeKey.ForegroundColor, StringToColorUtility.ConvertNSColorFromString(colorString), new NSRange(0, attributedString.Length));
            return attributedString;
        }

        public static void SetTextFieldStringColor(NSTextField textField, string colorString)
        {
            // Sets the color on the field's cell, not on the field itself.
            textField.Cell.TextColor = StringToColorUtility.ConvertNSColorFromString(colorString);
        }
    }
}
