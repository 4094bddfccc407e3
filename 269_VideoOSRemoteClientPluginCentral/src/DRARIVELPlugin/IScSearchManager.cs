using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Search;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin
{
    /// <summary>
    /// What ScSearchManager offers to the classes that take it through this interface.
    /// </summary>
    internal interface IScSearchManager : VideoOS.Platform.Search.ISearchManager
    {
    }
}
