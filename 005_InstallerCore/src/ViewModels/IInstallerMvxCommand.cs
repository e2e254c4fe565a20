/*
 * An IMvxCommand with an added read-only Executable flag.
 */
using MvvmCross.Commands;

namespace Installer.Core.ViewModels
{
    public interface IInstallerMvxCommand : IMvxCommand
    {
        bool Executable { get; }
    }
}
