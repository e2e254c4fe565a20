/*
 * Shows an NSAlert as a sheet on the app's main window, falling back to the first window given to
 * ViewPresenter. An empty message means nothing is shown, and so does having no window at all,
 * which is logged. Each AlertButton becomes an alert button whose click closes the alert window
 * and then runs that button's action.
 */
using System.Linq;
using AppKit;
using Installer.Common.Log;
using Installer.Core.Services;
using Installer.Mac.Views;

namespace Installer.Mac.Services
{
    public class AlertService : IAlertService
    {
        public void ShowAlert(string title, string message, params AlertButton[] buttons)
        {
            if (string.IsNullOrEmpty(message))
            {
                return;
            }

            var window = NSApplication.SharedApplication.MainWindow ?? ViewPresenter.FirstWindow;

            if (window == null)
            {
                // Wait blocks the caller until the log entry is written.
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Info, "No window found, show alert failed.", 8).Wait();
                return;
            }

            var alert = new NSAlert();
            alert.Icon = NSApplication.SharedApplication.ApplicationIconImage;
            alert.MessageText = title;
            alert.InformativeText = message;
            buttons.ToList().ForEach(x =>
            {
                alert.AddButton(x.ButtonName);
                // Buttons are found again by title, so with two AlertButtons of the same name both
                // handlers attach to the first match.
                var button = alert.Buttons.Where(btn => btn.Title == x.ButtonName).FirstOrDefault();
                if(button != null){
                    button.RefusesFirstResponder = true;
                    button.Activated += (s, e) =>
                    {
                        alert.Window.Close();
                        x.Action?.Invoke();
                    };
                }
			});
            // The sheet is started without awaiting, so ShowAlert returns before the user picks a
            // button.
            alert.BeginSheetAsync(window);
        }
    }
}
