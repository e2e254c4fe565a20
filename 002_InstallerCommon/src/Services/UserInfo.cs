/*
 * Holds the user's name, locale, language, machine name and admin flag, set once in the
 * constructor, and renders each as a "Name: value" line.
 */
namespace Installer.Common.Services
{
    public class UserInfo
    {
        public string UserName { get; private set; }
        public string Locale { get; private set; }
        public string Language { get; private set; }
        public string MachineName { get; private set; }
        public bool Admin { get; private set; }

        public UserInfo(string userName, string locale, string language, string machineName, bool admin)
        {
            UserName = userName;
            Locale = locale;
            Language = language;
            MachineName = machineName;
            Admin = admin;
        }

        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            builder.AppendLine("UserName: " + UserName);
            builder.AppendLine("Locale: " + Locale);
            builder.AppendLine("Language: " + Language);
            builder.AppendLine("MachineName: " + MachineName);
            // Admin prints as True or False, which is bool's ToString text.
            builder.AppendLine("Admin: " + Admin.ToString());
            // Every line, including the last, ends with a newline.
            return builder.ToString();
        }
    }
}
