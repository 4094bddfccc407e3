using System;

namespace VideoOS.RemoteClient.Application.Managers.SearchManagers
{
    /// <summary>
    /// The client's search settings shared by its search views and the search plug-in (implemented by
    /// <see cref="SearchManager"/>): whether found objects are marked on the images.
    /// </summary>
    public interface ISearchManager
    {
        event EventHandler ShowObjectIndicationsChanged;

        SearchObjectIndicationsEnum ShowObjectIndications { get; set; }
    }
}
