/*
 * Holds the client ID, which defaults to a new GUID written as 32 hex digits without hyphens.
 */
using System;

namespace Installer.Core.Models
{
    public class ApplicationSettings
    {
        public string ClientID { get; set; } = Guid.NewGuid().ToString("N");
    }
}
