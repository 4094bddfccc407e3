using System;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data
{
    /// <summary>
    /// What TimeScope offers to the classes that take it through this interface.
    /// </summary>
    public interface ITimeScope
    {
        DateTime From { get; set; }
        DateTime To { get; set; }
        string Duration { get; }
    }
}
