/*
 * Declares the view model of one search attribute: the filter it edits, the definition and
 * workroom it belongs to, and a settable value. It also notifies property changes and is
 * disposable.
 */
using System.ComponentModel;
using System;
using System.Globalization;
using System.Linq;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels
{
    /// <summary>
    /// What SearchAttributeViewModel offers to the classes that take it through this interface.
    /// </summary>
    public interface ISearchAttributeViewModel : IDisposable, INotifyPropertyChanged
    {
        bool AutoEditAttributeValueWhenAdded { get; }
        /// <summary>
        /// Settable, and the type raises PropertyChanged, so a binding can both write this value
        /// and watch it.
        /// </summary>
        FilterValueBase AttributeValue { get; set; }
        IWorkroom Workroom { get; }
        SearchFilter SearchAttribute { get; }
        SearchDefinition SearchDefinition { get; }
        void UpdateAttributeValue();
    }
}
