// Stands in for MvvmCross's navigation service (closing a view model through the view dispatcher).
using System.Threading.Tasks;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Navigation
{
    public interface IMvxNavigationService
    {
        Task<bool> Close(IMvxViewModel viewModel);
    }

    public class MvxNavigationService : IMvxNavigationService
    {
        private readonly IMvxViewDispatcher viewDispatcher;

        public MvxNavigationService(IMvxViewDispatcher viewDispatcher)
        {
            this.viewDispatcher = viewDispatcher;
        }

        public Task<bool> Close(IMvxViewModel viewModel)
        {
            // Raises no close events, unlike MvvmCross, whose handlers can cancel a close.
            return viewDispatcher.ChangePresentation(new MvxClosePresentationHint(viewModel));
        }
    }
}
