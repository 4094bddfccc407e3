/*
 * An abstract base for administrator view models. It declares the fill, update, clear, default and
 * activation members, keeps a UI dispatcher, and provides SetViewModelProperty. That helper stores
 * a value, can trigger validation, and raises ServerConfigurationChangeOccurred only when the
 * value really changed and the caller allows it.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using Microsoft.Practices.Prism.Mvvm;
using VideoOS.Mobile.Administrator.Admin.Mobile.Interfaces;
using VideoOS.Mobile.UI;
using VideoOS.Mobile.UI.ViewModel.MVVM;
using VideoOS.Platform;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.MVVM
{
    public abstract class AdministratorBaseViewModel: ViewModelBase, IAdministratorViewModel
    {
        /// <summary>
        /// Set once by the constructor and kept for subclasses.
        /// </summary>
        protected Dispatcher _uiDispatcher;

        public abstract bool ValidateData();

        public virtual IServerParams ServerParams { get; set; }

        #region Administeration methods
        public abstract void FillContent(Item item);
        public abstract void UpdateItem(Item item);
        public abstract void ClearContent();
        public abstract void InitDefaultValues();
        #endregion

        #region View events

        public abstract void OnActivated();
        public abstract void OnDeactivated();

        public event EventHandler ServerConfigurationChangeOccurred;

        protected AdministratorBaseViewModel(Dispatcher uiDispatcher)
        {
            _uiDispatcher = uiDispatcher;
        }

        protected void OnServerConfigurationChangeOccurred()
        {
            // Raised only when at least one handler is subscribed.
            if (ServerConfigurationChangeOccurred != null)
                ServerConfigurationChangeOccurred(this, EventArgs.Empty);
		}

		protected virtual bool SetViewModelProperty<T>(ref T storage, T value, bool raiseConfigurationChangedByUserEvent = true, bool doValidate = false, [CallerMemberName] string propertyName = null)
		{
		    // SetProperty returns false when the new value equals the stored one, which suppresses
		    // the event below.
		    bool result = SetProperty(ref storage, value, propertyName);

		    // A view model that validates (IDataErrorInfo) records the property's error at once.
		    if (doValidate && this is IDataErrorInfo dataErrorInfo)
		        _ = dataErrorInfo[propertyName];

            // Validation above runs even when the value is unchanged; the event needs both a
            // change and the flag set to true.
            if (result)
                if (raiseConfigurationChangedByUserEvent)
                    OnServerConfigurationChangeOccurred();

		    return result;
		}

        #endregion
    }
}
