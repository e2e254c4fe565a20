/*
 * Colors shared by the UI, written as #AARRGGBB hex strings with alpha first.
 */
namespace Installer.Core.Const
{
    public class CustomColors
    {
        public const string DefaultBackgroundColor = "#FFECECEC";

        public const string DefaultBorderColor = "#0D000000";

        public const string NextButtonNormalColor = "#FF0D6FFF";

        /// <summary>
        /// Same RGB as NextButtonNormalColor, but with alpha BB instead of FF, so it is partly
        /// see-through.
        /// </summary>
        public const string NextButtonClickedColor = "#BB0D6FFF";

        public const string WhiteColor = "#FFFFFFFF";

        public const string TitleBorderColor = "#FFCCCCCC";

        public const string MobileViewBGColor = "#08000000";
    }
}
