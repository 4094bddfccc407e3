using System.Threading.Tasks;
using System.Windows.Input;

namespace VideoOS.UI.Common.WPF.Utils.MvvmHelpers
{
    /// <summary>
    /// A command whose work can also be awaited.
    /// </summary>
    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync(object parameter);
    }
}
