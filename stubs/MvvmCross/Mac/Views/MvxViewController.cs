// Stands in for MvvmCross's Mac platform part: view and window controllers bound to a view model, and the view creator.
using System;
using AppKit;
using Foundation;
using MvvmCross.Binding.BindingContext;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using ObjCRuntime;

namespace MvvmCross.Platforms.Mac.Views
{
    public interface IMvxMacView : IMvxView
    {
    }

    public interface IMvxMacViewCreator
    {
        /// <summary>
        /// A new controller of the view class that shows the request's view model; the caller
        /// gives it its view model.
        /// </summary>
        IMvxMacView CreateView(MvxViewModelRequest request);
    }

    public class MvxMacViewCreator : IMvxMacViewCreator
    {
        public IMvxMacView CreateView(MvxViewModelRequest request)
        {
            var viewType = Mvx.IoCProvider.Resolve<IMvxViewsContainer>().GetViewType(request.ViewModelType);
            return (IMvxMacView)Activator.CreateInstance(viewType);
        }
    }

    /// <summary>
    /// Its bindings follow its view model, which is the binding context's DataContext.
    /// </summary>
    public class MvxViewController : NSViewController, IMvxMacView, IMvxBindingContextOwner
    {
        public MvxViewController()
        {
        }

        public MvxViewController(NativeHandle handle) : base(handle)
        {
        }

        public MvxViewController(NSCoder coder) : base(coder)
        {
        }

        public MvxViewController(string nibName) : base(nibName, null)
        {
        }

        public MvxViewController(string nibName, NSBundle bundle) : base(nibName, bundle)
        {
        }

        public IMvxBindingContext BindingContext { get; set; } = new MvxBindingContext();

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public IMvxViewModel ViewModel
        {
            get => DataContext as IMvxViewModel;
            set => DataContext = value;
        }
    }

    public class MvxWindowController : NSWindowController
    {
        public MvxWindowController()
        {
        }

        public MvxWindowController(NativeHandle handle) : base(handle)
        {
        }

        public MvxWindowController(NSCoder coder) : base(coder)
        {
        }

        /// <summary>
        /// The window is made from the window class registered under that name.
        /// </summary>
        public MvxWindowController(string windowNibName) : base(windowNibName)
        {
        }

        public MvxWindowController(NSWindow window) : base(window)
        {
        }
    }
}
