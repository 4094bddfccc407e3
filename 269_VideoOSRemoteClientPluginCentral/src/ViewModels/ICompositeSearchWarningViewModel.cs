using System.ComponentModel;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.RemoteClient.UI.Common.WPF.Utils.StatusMessage;
using VideoOS.Utilities.Validation;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Platform.Search;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels
{
    /// <summary>
    /// What CompositeSearchWarningViewModel offers to the classes that take it through this interface.
    /// </summary>
    internal interface ICompositeSearchWarningViewModel : IDisposable, INotifyPropertyChanged
    {
    }
}
