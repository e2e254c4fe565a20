using MvvmCross.Commands;

namespace Installer.Core.ViewModels
{
    /// <summary>
    /// Display text and target address for one hyperlink.
    /// </summary>
    public class HyperLinkInfo
    {
        /// <summary>
        /// 超联结的显示文本
        /// </summary>
        public string LinkText { get; set; }
        /// <summary>
        /// 超联结地址
        /// </summary>
        public string LinkUrl { get; set; }
    }
}
