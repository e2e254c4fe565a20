/*
 * Base for the app's MvvmCross view controllers, fixing the order of their setup hooks.
 * ViewDidLoad calls InitializeViews and then SetBindings. On the first ViewDidAppear, it calls
 * OnViewAppearAtFirstTime and registers an observer for the view's window closing. That observer
 * calls OnWindowClose once and then removes itself. The generic helpers create a controller for a
 * view model type through ViewUtil and attach the given view model instance.
 */
using AppKit;

using Foundation;

using Installer.Mac.Services;
using Installer.Mac.Utilities;
using Installer.Mac.Views;

using MvvmCross.Platforms.Mac.Views;
using MvvmCross.ViewModels;

using ObjCRuntime;

namespace Installer.Mac.Views
{
    public abstract class BaseController : MvxViewController
    {
        /// <summary>
        /// Set only once an observer was actually registered. It stays true after the observer is
        /// removed, so later appearances neither re-register nor repeat OnViewAppearAtFirstTime.
        /// </summary>
        private bool observerAdded;
        private NSObject? notificationToken;

        protected abstract void InitializeViews();
        protected abstract void SetBindings();

        protected abstract bool IsDialogViewController { get; }

        public BaseController(NativeHandle handle) : base(handle)
        { }

        [Export("initWithCoder:")]
        public BaseController(NSCoder coder) : base(coder)
        { }

        public BaseController(string viewName) : base(viewName)
        { }

        public BaseController()
        { }

        public BaseController(string viewName, NSBundle bundle) : base(viewName, bundle)
        { }

        protected virtual void OnWindowClose()
        { }

        protected virtual void OnViewAppearAtFirstTime()
        { }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            InitializeViews();
            // Bindings are set after InitializeViews, so outlets are already configured when
            // bindings apply.
            SetBindings();
        }

        public override void ViewDidLayout()
        {
            base.ViewDidLayout();
        }

        public override void ViewDidAppear()
        {
            base.ViewDidAppear();
            if (observerAdded)
            {
                return;
            }
            OnViewAppearAtFirstTime();
            // Scoped to View.Window, so other windows closing do not trigger it.
            notificationToken = NSNotificationCenter.DefaultCenter.AddObserver(NSWindow.WillCloseNotification, (notification) =>
            {
                // The null check and reset ensure OnWindowClose runs at most once, even if the
                // notification arrives again.
                if (notificationToken != null)
                {
                    OnWindowClose();
                    NSNotificationCenter.DefaultCenter.RemoveObserver(notificationToken);
                    notificationToken = null;
                }
            }, View.Window);
            if (notificationToken != null)
            {
                observerAdded = true;
            }
        }

        /// <summary>
        /// The new view takes the placeholder's frame and autoresizing mask and replaces it within
        /// the placeholder's superview.
        /// </summary>
        protected NSView ReplacePlaceHolderView<VMType>(NSView placeHolderView, VMType actualViewModel) where VMType : MvxViewModel
        {
            var actualViewController = ViewUtil.CreateViewController<VMType>() as MvxViewController;
            actualViewController.ViewModel = actualViewModel;
            ViewUtil.ReplacePlaceHolderView(placeHolderView, actualViewController.View);
            return actualViewController.View;
        }

        protected NSView CreateView<VMType>(VMType actualViewModel) where VMType : MvxViewModel
        {
            var actualViewController = ViewUtil.CreateViewController<VMType>() as MvxViewController;
            actualViewController.ViewModel = actualViewModel;
            return actualViewController.View;
        }

        protected NSViewController CreateViewController<VMType>(VMType actualViewModel) where VMType : MvxViewModel
        {
            var actualViewController = ViewUtil.CreateViewController<VMType>() as MvxViewController;
            actualViewController.ViewModel = actualViewModel;
            return actualViewController;
        }
    }
}
