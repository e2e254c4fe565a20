// Stands in for MvvmCross's Mac platform part: the attributes that tell the presenter how to show a view controller.
using System;
using AppKit;

namespace MvvmCross.Platforms.Mac.Presenters.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public abstract class MvxBasePresentationAttribute : Attribute
    {
    }

    /// <summary>
    /// In a window of its own: the window of the named window controller, else a new one.
    /// </summary>
    public class MvxWindowPresentationAttribute : MvxBasePresentationAttribute
    {
        public MvxWindowPresentationAttribute(string windowControllerName = null, string identifier = null)
        {
            WindowControllerName = windowControllerName;
            Identifier = identifier;
        }

        public string WindowControllerName { get; set; }

        /// <summary>
        /// The window's identifier; the view controller's class name when null.
        /// </summary>
        public string Identifier { get; set; }

        public bool ShouldCascadeWindows { get; set; } = true;

        public NSWindowStyle WindowStyle { get; set; } = NSWindowStyle.Titled | NSWindowStyle.Closable | NSWindowStyle.Miniaturizable | NSWindowStyle.Resizable;
    }

    /// <summary>
    /// As the content of the main window (the first one the presenter showed).
    /// </summary>
    public class MvxContentPresentationAttribute : MvxBasePresentationAttribute
    {
    }

    /// <summary>
    /// In a new window in front of the others.
    /// </summary>
    public class MvxModalPresentationAttribute : MvxBasePresentationAttribute
    {
    }

    /// <summary>
    /// As a sheet on the main window.
    /// </summary>
    public class MvxSheetPresentationAttribute : MvxBasePresentationAttribute
    {
    }
}
