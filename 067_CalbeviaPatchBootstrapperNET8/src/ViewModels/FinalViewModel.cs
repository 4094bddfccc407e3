/*
 * Computes the final screen's visibility from ApplicationService.IsRestartRequired on every read,
 * collapsing it when no restart is needed, without change notification.
 */
using System.Windows;
using Calbevia.Patch.Bootstrapper.NET8.Services;

namespace Calbevia.Patch.Bootstrapper.NET8.ViewModels
{
    public class FinalViewModel : ViewModelBase
    {
        public Visibility IsVisible => ApplicationService.IsRestartRequired ? Visibility.Visible : Visibility.Collapsed;
        
        public FinalViewModel() : base(ViewTypes.FinalView)
        {
        }
    }
}
