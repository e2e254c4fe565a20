/*
 * Base view model that times how long a screen is shown and records which installer step it
 * belongs to. Initialize starts the stopwatch and sets ApplicationService.Instance.CurrentStep
 * before calling the MvvmCross base. LogTimeOnScreen later stops the watch and logs the rounded
 * seconds with the view model's type name and the screen result.
 */
using System;
using System.Diagnostics;
using Installer.Common.Log;
using Installer.Common.Services;
using Installer.Core.Services;
using Installer.Core.ViewModels;
using MvvmCross.ViewModels;

namespace Installer.Core.Extensions
{
    public class BaseMvxViewModel : MvxViewModel
    {
        protected readonly LogInformationService logService = new LogInformationService();

        public Stopwatch StopWatch { get; set; } = new Stopwatch();

        public override System.Threading.Tasks.Task Initialize()
        {
            this.StopWatch.Start();
            this.SetCurrentStep();
            return base.Initialize();
        }

        /// <summary>
        /// Seconds are rounded to the nearest whole number with ties to even: 12.4 gives 12 and 2.5
        /// gives 2. The watch is never reset, so time from any earlier run is included.
        /// </summary>
        public void LogTimeOnScreen(ScreenResult result)
        {
            this.StopWatch.Stop();
            int timeOnScree = (int)Math.Round(this.StopWatch.Elapsed.TotalSeconds);
            this.logService.LogScreenDetail(this.GetType().Name, timeOnScree.ToString(), result);
        }

        /// <summary>
        /// Matches the exact runtime type, so a subclass of a listed view model sets no step. An
        /// unlisted type leaves the previous step in place.
        /// </summary>
        private void SetCurrentStep()
        {
            var viewModelType = this.GetType();
            if (viewModelType == typeof(EULAViewModel))
            {
                ApplicationService.Instance.CurrentStep = Step.EULA;
            }

            if (viewModelType == typeof(PPViewModel))
            {
                ApplicationService.Instance.CurrentStep = Step.PP;
            }

            if (viewModelType == typeof(ICCViewModel))
            {
                ApplicationService.Instance.CurrentStep = Step.ICC;
            }

            if (viewModelType == typeof(SelectDeviceViewModel))
            {
                ApplicationService.Instance.CurrentStep = Step.SelectDevice;
            }

            if (viewModelType == typeof(ChooseDeviceViewModel))
            {
                ApplicationService.Instance.CurrentStep = Step.DeviceSearch;
            }

            if (viewModelType == typeof(BocLogSetupViewModel))
            {
                ApplicationService.Instance.CurrentStep = Step.BOC;
            }

            if (viewModelType == typeof(InitSetupViewModel))
            {
                ApplicationService.Instance.CurrentStep = Step.InitSetup;
            }

            if (viewModelType == typeof(IPSDownloadViewModel))
            {
                ApplicationService.Instance.CurrentStep = Step.IPSDownload;
            }

            if (viewModelType == typeof(CompletedViewModel))
            {
                ApplicationService.Instance.CurrentStep = Step.Completed;
            }
        }
    }
}
