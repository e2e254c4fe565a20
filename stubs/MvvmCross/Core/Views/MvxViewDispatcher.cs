// Stands in for MvvmCross's view dispatcher: it hands show and close requests to the presenter on the UI thread.
using System;
using System.Threading.Tasks;
using MvvmCross.Base;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;

namespace MvvmCross.Views
{
    public interface IMvxViewDispatcher
    {
        Task<bool> ShowViewModel(MvxViewModelRequest request);

        Task<bool> ChangePresentation(MvxPresentationHint hint);
    }

    /// <summary>
    /// On its own it treats the calling thread as the UI thread; a platform dispatcher overrides
    /// IsOnMainThread and ExecuteOnMainThreadAsync to post to its main loop.
    /// </summary>
    public class MvxViewDispatcher : IMvxViewDispatcher, IMvxMainThreadAsyncDispatcher
    {
        public MvxViewDispatcher(IMvxViewPresenter presenter)
        {
            Presenter = presenter;
        }

        public IMvxViewPresenter Presenter { get; }

        public virtual bool IsOnMainThread => true;

        public virtual Task ExecuteOnMainThreadAsync(Action action, bool maskExceptions = true)
        {
            MvxMainThreadDispatchingObject.Run(action, maskExceptions);
            return Task.CompletedTask;
        }

        public Task<bool> ShowViewModel(MvxViewModelRequest request)
        {
            return OnMainThread(() => Presenter.Show(request));
        }

        public Task<bool> ChangePresentation(MvxPresentationHint hint)
        {
            return OnMainThread(() => Presenter.ChangePresentation(hint));
        }

        private async Task<bool> OnMainThread(Func<Task<bool>> presenterCall)
        {
            Task<bool> result = null;
            await ExecuteOnMainThreadAsync(() => result = presenterCall(), false).ConfigureAwait(false);
            return await result.ConfigureAwait(false);
        }
    }
}
