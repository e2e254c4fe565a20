/*
 * Shows an alert with a title, a message and any number of buttons, including none.
 */
namespace Installer.Core.Services
{
    public interface IAlertService
    {
        void ShowAlert(string title, string messsage, params AlertButton[] buttons);
    }
}
