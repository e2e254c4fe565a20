/*
 * Integer layout sizes that the views share.
 */
namespace Installer.Core.Const
{
    public class ConstForDesign
    {
        public const int TitleBarHeight = 28;

        public const int DefaultBorderWidth = 1;

        public const int CornerRadius = 6;
    }
}
