/*
 * Navigates from one view model to another view model type, logging the move and passing optional
 * parameters. It builds an MvxViewModelRequest, wraps the properties of any parameter object in an
 * MvxBundle, and hands the request to the IMvxViewDispatcher resolved from the IoC container. The
 * dispatcher's bool result is returned.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Installer.Common.Log;
using Installer.Common.Services;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace Installer.Core.Extensions
{
    public static class MvxViewModelExtension
    {
        public static async Task<bool> ShowViewModel(this MvxViewModel vm, Type viewModelType, object parameterValuesObject = null)
        {
            // Used only for the log: EULAViewModel becomes EULAView, while the destination keeps
            // its full type name.
            var source = vm.GetType().Name.Replace("ViewModel", "View");
            var destication = viewModelType.Name;
            await LogOutput.GetInstance().WriteAsync(LogOutput.Event.Debug, $"Navigate from {source} to {destication}").ConfigureAwait(false);
            var mvxViewDispatcher = Mvx.IoCProvider.Resolve<IMvxViewDispatcher>();
            MvxViewModelRequest mXViewModelRequest;

            if (parameterValuesObject == null)
            {
                mXViewModelRequest = new MvxViewModelRequest(viewModelType, null, null);
            }
            else
            {
                // Every property value is converted with ToString, so the target receives strings
                // only; a value of 3 arrives as "3".
                var propertyDict = parameterValuesObject.ToPropertyDictionary().Select(x => (x.Key, x.Value.ToString())).ToDictionary(y => y.Item1, y => y.Item2);
                var mvxBundle = new MvxBundle(propertyDict);
                mXViewModelRequest = new MvxViewModelRequest(viewModelType, mvxBundle, null);
            }

            return await mvxViewDispatcher.ShowViewModel(mXViewModelRequest).ConfigureAwait(false);
        }
    }
}
