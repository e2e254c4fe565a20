// Stands in for MvvmCross's presenter contract and presentation hints.
using System.Threading.Tasks;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;

namespace MvvmCross.Presenters
{
    /// <summary>
    /// The platform part shows and closes views; the view dispatcher calls it on the UI thread.
    /// </summary>
    public interface IMvxViewPresenter
    {
        Task<bool> Show(MvxViewModelRequest request);

        Task<bool> ChangePresentation(MvxPresentationHint hint);

        Task<bool> Close(IMvxViewModel viewModel);
    }

    /// <summary>
    /// Base for platform presenters: a close hint turns into Close of its view model.
    /// </summary>
    public abstract class MvxViewPresenter : IMvxViewPresenter
    {
        public abstract Task<bool> Show(MvxViewModelRequest request);

        public abstract Task<bool> Close(IMvxViewModel viewModel);

        public virtual Task<bool> ChangePresentation(MvxPresentationHint hint)
        {
            if (hint is MvxClosePresentationHint close)
            {
                return Close(close.ViewModelToClose);
            }

            return Task.FromResult(false);
        }
    }
}

namespace MvvmCross.Presenters.Hints
{
    public abstract class MvxPresentationHint
    {
    }

    public class MvxClosePresentationHint : MvxPresentationHint
    {
        public MvxClosePresentationHint(IMvxViewModel viewModelToClose)
        {
            ViewModelToClose = viewModelToClose;
        }

        public IMvxViewModel ViewModelToClose { get; }
    }
}
