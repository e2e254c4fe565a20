/*
 * Shows a busy indicator screen that dismisses itself: the constructor subscribes to
 * CloseCircleIndicatorMessage, and any such message closes this view model on the main thread.
 */
using System;
using Installer.Core.Extensions;
using Installer.Core.Messages;
using Installer.Core.Services;
using Installer.Resources.Strings;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
namespace Installer.Core.ViewModels
{
    public class CircleIndicatorViewModel : MvxViewModel
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IMvxMessenger _messenger;
        /// <summary>
        /// Kept for the life of the view model because MvvmCross messenger subscriptions are weak
        /// by default and are dropped once their token is collected.
        /// </summary>
        private readonly MvxSubscriptionToken _closeCircleIndicatorToken;
        readonly IMainThreadService mainThreadService = Mvx.IoCProvider.Resolve<IMainThreadService>();

        public CircleIndicatorViewModel(IMvxNavigationService navigationService, IMvxMessenger messenger)
        {
            _navigationService = navigationService;
            _messenger = messenger;
            _closeCircleIndicatorToken = _messenger.Subscribe<CloseCircleIndicatorMessage>(msg =>
            {
                mainThreadService.InvokeOnMainThreadSynchronously(async () =>
                {
                    await _navigationService.Close(this);
                });
            });
        }

        /// <summary>
        /// Ends the subscription; until this is called, further close messages keep reaching this
        /// instance.
        /// </summary>
        public void DisposeToken()
        {
            _closeCircleIndicatorToken?.Dispose();
        }
    }
}
