using System;

namespace VideoOS.UI.Common.Controllers
{
    /// <summary>
    /// Maps a view model type to the view that shows it; the client hands it to the components that
    /// register their views.
    /// </summary>
    public interface IViewLocatorController
    {
        void AddEntry(Type viewModelType, Type viewType);
    }
}
