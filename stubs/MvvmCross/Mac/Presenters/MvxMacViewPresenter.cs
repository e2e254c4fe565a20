// Stands in for MvvmCross's Mac platform part: the presenter that shows view controllers in windows, as content, modals and sheets, and closes them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using AppKit;
using MvvmCross.Platforms.Mac.Presenters.Attributes;
using MvvmCross.Platforms.Mac.Views;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Mac.Presenters
{
    /// <summary>
    /// Show builds the view model, makes the controller whose ViewModel property has its class
    /// (EULAViewModel: EULAViewController) and shows it as its presentation attribute says; a
    /// controller without one gets a window.
    /// </summary>
    public class MvxMacViewPresenter : MvxViewPresenter
    {
        /// <summary>
        /// Turns a request into a view controller, from the registered view creator and view model
        /// loader. It shows the controller in one of four ways: in a window, as the main window's
        /// content, or as a modal or sheet over the main window's content controller. The last
        /// three fall back to a new window when there is no main window. A named window
        /// controller's window only gets its style updated, while a new window also takes the
        /// cascade setting. Windows records each non-null window shown or hosted, once, with the
        /// first kept as the main one. Close looks for the window whose content controller holds
        /// the view model, then removes and closes it, and gives false when none does.
        /// </summary>
        public MvxMacViewPresenter(INSApplicationDelegate applicationDelegate)
        {
            ApplicationDelegate = applicationDelegate;
        }

        protected INSApplicationDelegate ApplicationDelegate { get; }

        /// <summary>
        /// The windows shown, the main one first.
        /// </summary>
        public List<NSWindow> Windows { get; } = new List<NSWindow>();

        public override Task<bool> Show(MvxViewModelRequest request)
        {
            var view = Mvx.IoCProvider.Resolve<IMvxMacViewCreator>().CreateView(request);
            view.ViewModel = Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(request);
            var viewController = (NSViewController)view;
            switch (viewController.GetType().GetCustomAttribute<MvxBasePresentationAttribute>(true))
            {
                case MvxContentPresentationAttribute content:
                    return ShowContentViewController(viewController, content, request);
                case MvxModalPresentationAttribute modal:
                    return ShowModalViewController(viewController, modal, request);
                case MvxSheetPresentationAttribute sheet:
                    return ShowSheetViewController(viewController, sheet, request);
                case MvxWindowPresentationAttribute window:
                    return ShowWindowViewController(viewController, window, request);
                default:
                    return ShowWindowViewController(viewController, new MvxWindowPresentationAttribute(), request);
            }
        }

        protected virtual Task<bool> ShowWindowViewController(NSViewController viewController, MvxWindowPresentationAttribute attribute, MvxViewModelRequest request)
        {
            NSWindow window = null;
            MvxWindowController windowController = null;
            if (!string.IsNullOrEmpty(attribute.WindowControllerName))
            {
                windowController = CreateWindowController(attribute);
                window = windowController.Window;
            }

            if (window == null)
            {
                window = CreateWindow(attribute);
                windowController ??= CreateWindowController(window);
                windowController.ShouldCascadeWindows = attribute.ShouldCascadeWindows;
                windowController.Window = window;
            }
            else
            {
                UpdateWindow(attribute, window);
            }

            AddWindow(window);
            window.Identifier = attribute.Identifier ?? viewController.GetType().Name;
            if (!string.IsNullOrEmpty(viewController.Title))
            {
                window.Title = viewController.Title;
            }

            window.ContentViewController = viewController;
            windowController.ShowWindow(null);
            return Task.FromResult(true);
        }

        /// <summary>
        /// Replaces the main window's content.
        /// </summary>
        protected virtual Task<bool> ShowContentViewController(NSViewController viewController, MvxContentPresentationAttribute attribute, MvxViewModelRequest request)
        {
            var window = Windows.FirstOrDefault();
            if (window == null)
            {
                return ShowWindowViewController(viewController, new MvxWindowPresentationAttribute(), request);
            }

            if (!string.IsNullOrEmpty(viewController.Title))
            {
                window.Title = viewController.Title;
            }

            window.ContentViewController = viewController;
            return Task.FromResult(true);
        }

        protected virtual Task<bool> ShowModalViewController(NSViewController viewController, MvxModalPresentationAttribute attribute, MvxViewModelRequest request)
        {
            var host = Windows.FirstOrDefault()?.ContentViewController;
            if (host == null)
            {
                return ShowWindowViewController(viewController, new MvxWindowPresentationAttribute(), request);
            }

            host.PresentViewControllerAsModalWindow(viewController);
            AddWindow(viewController.View.Window);
            return Task.FromResult(true);
        }

        protected virtual Task<bool> ShowSheetViewController(NSViewController viewController, MvxSheetPresentationAttribute attribute, MvxViewModelRequest request)
        {
            var host = Windows.FirstOrDefault()?.ContentViewController;
            if (host == null)
            {
                return ShowWindowViewController(viewController, new MvxWindowPresentationAttribute(), request);
            }

            host.PresentViewControllerAsSheet(viewController);
            AddWindow(viewController.View.Window);
            return Task.FromResult(true);
        }

        protected virtual NSWindow CreateWindow(MvxWindowPresentationAttribute attribute)
        {
            return new NSWindow { StyleMask = attribute.WindowStyle };
        }

        /// <summary>
        /// A window controller whose window is the one registered under WindowControllerName.
        /// </summary>
        protected virtual MvxWindowController CreateWindowController(MvxWindowPresentationAttribute attribute)
        {
            return new MvxWindowController(attribute.WindowControllerName);
        }

        protected virtual MvxWindowController CreateWindowController(NSWindow window)
        {
            return new MvxWindowController(window);
        }

        protected virtual void UpdateWindow(MvxWindowPresentationAttribute attribute, NSWindow window)
        {
            window.StyleMask = attribute.WindowStyle;
        }

        /// <summary>
        /// Closes the window (or sheet) that shows the view model.
        /// </summary>
        public override Task<bool> Close(IMvxViewModel viewModel)
        {
            var window = Windows.FirstOrDefault(w => (w.ContentViewController as IMvxView)?.ViewModel == viewModel);
            if (window == null)
            {
                return Task.FromResult(false);
            }

            Windows.Remove(window);
            window.Close();
            return Task.FromResult(true);
        }

        private void AddWindow(NSWindow window)
        {
            if (window != null && !Windows.Contains(window))
            {
                Windows.Add(window);
            }
        }
    }
}
