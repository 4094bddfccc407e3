/*
 * Declares the view model of the results pane. It points back to its ISearchViewModel and copies
 * its state into and out of a CentralizedSearchState, so LoadStateFrom can restore what
 * SaveStateTo wrote.
 */
using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.Managers.SearchManagers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels
{
    /// <summary>
    /// What SearchResultsViewModel offers to the classes that take it through this interface.
    /// </summary>
    internal interface ISearchResultsViewModel : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// ISearchViewModel exposes this interface as ResultsViewModel, so the two refer to each
        /// other.
        /// </summary>
        ISearchViewModel SearchViewModel { get; }
        void LoadStateFrom(CentralizedSearchState state);
        void SaveStateTo(CentralizedSearchState state);
    }
}
