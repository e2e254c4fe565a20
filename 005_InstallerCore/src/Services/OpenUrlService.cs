/*
 * Opens a URL with the operating system's shell and reports success or an error message instead of
 * throwing.
 */
using System;
using System.Diagnostics;

namespace Installer.Core.Services
{
    public class OpenUrlService
    {
        public static (bool, string) OpenUrl(string url)
        {
            // Null or empty input is rejected without starting a process.
            if (string.IsNullOrEmpty(url))
            {
                return (false, "Url is empty.");
            }

            try
            {
                // UseShellExecute lets the OS open the URL with its default handler rather than
                // treating it as an executable.
                Process.Start(new ProcessStartInfo(url)
                {
                    UseShellExecute = true
                });

                return (true, string.Empty);
            }
            catch (Exception ex)
            {
                Installer.Common.Log.LogOutput.GetInstance().WriteAsync(Installer.Common.Log.LogOutput.Event.Exception, $"{ex}", ex).Wait();
                // The exception message is returned so the caller can show it.
                return (false, ex.Message);
            }
           
        }
    }
}
