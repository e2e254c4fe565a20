/*
 * Messenger message with no payload beyond its sender; its type alone carries the meaning.
 */
using MvvmCross.Plugin.Messenger;

namespace Installer.Core.Messages
{
    public class CloseCircleIndicatorMessage : MvxMessage
    {
        public CloseCircleIndicatorMessage(object sender)
            : base(sender)
        {
        }
    }
}
