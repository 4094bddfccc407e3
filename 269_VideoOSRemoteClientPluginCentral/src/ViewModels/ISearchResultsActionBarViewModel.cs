/*
 * Declares the bar of actions shown over search results. It exposes the action view models it
 * holds, whether it is visible, and a text for the selection count. It extends
 * INotifyPropertyChanged, so a view can bind to these get-only members and follow their changes,
 * and IDisposable, so its owner disposes it when finished.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Microsoft.Extensions.Logging;
using VideoOS.Platform.Search;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.UI.Bookmark;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Utility;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.SearchAgents.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Managers;
using VideoOS.UI.Common.Controllers;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Toolbar;
using System.Globalization;
using VideoOS.UI.Common;
using VideoOS.RemoteClient.Application.Controllers;
using System.Windows;
using VideoOS.Platform.Data;
using System.Threading;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Extensions;
using VideoOS.Platform.UI.Controls;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels
{
    /// <summary>
    /// What SearchResultsActionBarViewModel offers to the classes that take it through this interface.
    /// </summary>
    internal interface ISearchResultsActionBarViewModel : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Observable, so the buttons follow additions and removals. Each element has its own
        /// Enabled flag and overflow mode.
        /// </summary>
        ObservableCollection<ISearchResultsActionViewModel> SearchResultActions { get; }
        /// <summary>
        /// Get-only here; a view learns of changes only through PropertyChanged.
        /// </summary>
        bool IsVisible { get; }
        /// <summary>
        /// Exposed as ready text, so a view shows it as it is.
        /// </summary>
        string SelectionCountDisplayText { get; }
    }
}
