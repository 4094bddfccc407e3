/*
 * Declares the view model of one search definition: the wrapped definition, its workroom, its
 * attribute view models and an event FilterValueModified. It notifies property changes and is
 * disposable.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Platform.Search;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels
{
    /// <summary>
    /// What SearchDefinitionViewModel offers to the classes that take it through this interface.
    /// </summary>
    public interface ISearchDefinitionViewModel : IDisposable, INotifyPropertyChanged
    {
        event EventHandler FilterValueModified;
        IWorkroom Workroom { get; }
        ISearchDefinitionWrapper SearchDefinitionWrapper { get; }
        /// <summary>
        /// An ObservableCollection, so views see attributes added or removed without a property
        /// change on this member.
        /// </summary>
        ObservableCollection<ISearchAttributeViewModel> SearchAttributes { get; }
    }
}
