// Stands in for MvvmCross's Mac platform part: which AppKit view events carry a user's change back to the view model.
using AppKit;
using MvvmCross.Binding;

namespace MvvmCross.Platforms.Mac.Binding.Views
{
    public static class MvxMacTargetBindings
    {
        /// <summary>
        /// A button's State changes on its click (Activated); a text field's StringValue on its
        /// Changed event.
        /// </summary>
        public static void Register()
        {
            MvxTargetBindings.RegisterChangeEvent(typeof(NSButton), nameof(NSButton.State), nameof(NSButton.Activated));
            MvxTargetBindings.RegisterChangeEvent(typeof(NSTextField), nameof(NSTextField.StringValue), nameof(NSTextField.Changed));
        }
    }
}
