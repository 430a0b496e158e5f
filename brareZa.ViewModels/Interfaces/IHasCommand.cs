using System.Windows.Input;
using brareZa.ViewModels.MVVMBasics;

namespace brareZa.ViewModels.Interfaces
{
    /// <summary>
    /// describes something which has a command
    /// </summary>
    public interface IHasCommand
    {
        /// <summary>
        /// the command of this object
        /// </summary>
        ICommand Command { get; }

    }
}
