/*
 * Base for view models: supplies PropertyChanged, which starts with an empty delegate so it never
 * needs a null check, and OnPropertyChanged, which raises it with a name.
 */
using System.ComponentModel;
using System.Windows;
using VideoOS.Platform;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels
{
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged interface
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
