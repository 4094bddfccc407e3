using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.TwoStepsVerification
{
	/// <summary>
	/// View model for one user's second-login-step settings; ProviderData reads and writes straight
	/// through to the wrapped TwoStepsVerificationUserConfig, while the selected provider is held
	/// only here.
	/// </summary>
	public class UserConfigViewModel : INotifyPropertyChanged
	{
		private readonly VideoOS.Mobile.TwoStepsVerification.Common.TwoStepsVerificationUserConfig _userConfig;
		private VideoOS.Mobile.TwoStepsVerification.Common.ITwoStepsVerificationProvider _selectedProvider;

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Instead t's possible to use INotifyPropertyChanged to display changes in UI,
		/// this event occures each time when the value has been changed by user.
		/// This is because of ListView control usage, which is bit unconvenient for UI redisplay during selection changes.
		/// </summary>
		public event EventHandler ConfigurationChangedByUser;

		public UserConfigViewModel(VideoOS.Mobile.Management.SurveillanceUser surveillanceUser)
		{
			_userConfig = new VideoOS.Mobile.TwoStepsVerification.Common.TwoStepsVerificationUserConfig(surveillanceUser);
		}

		public string UserName
		{
			get { return _userConfig.UserData.Name; }
		}

		public string Sid
		{
			get { return _userConfig.UserData.Sid; }
		}

		public bool IsDataRequired
		{
			// Details are asked for only when the user type is CalbeviaFederated and the selected
			// provider needs data; any other type hides the field even for such a provider.
			get { return SelectedProvider != null && SelectedProvider.IsDataRequired && _userConfig.Type == VideoOS.Mobile.Management.TSVUserType.CalbeviaFederated; }
		}

		/// <summary>
		/// Provider is writable
		/// </summary>
		public VideoOS.Mobile.TwoStepsVerification.Common.ITwoStepsVerificationProvider SelectedProvider
		{
			set
			{
				if (value != _selectedProvider)
				{
					_selectedProvider = value;
					NotifyPropertyChanged();
					// IsDataRequired and DetailsHint are computed from the provider, so their
					// change notices must be raised by hand when it changes.
					NotifyPropertyChanged("IsDataRequired");
					NotifyPropertyChanged("DetailsHint");
					// Clearing the data when the new provider takes none keeps stale details from
					// being saved with it; this also raises the user-change event a first time.
					if (value == null || !value.IsDataRequired)
					{
						ProviderData = string.Empty;
					}

					// Raised after the data reset, so one provider change can fire
					// ConfigurationChangedByUser twice.
					RiseConfigurationChangedByUserEvent();
				}
			}

			get { return _selectedProvider; }
		}

		/// <summary>
		/// Group type
		/// </summary>
		public VideoOS.Mobile.Management.TSVUserType Type
		{
			get { return _userConfig.Type; }
		}

		/// <summary>
		/// Data is writable
		/// </summary>
		public string ProviderData
		{
			set
			{
				// Setting the same text again raises no notices and no user-change event.
				if (value != _userConfig.ProviderData)
				{
					_userConfig.ProviderData = value;
					NotifyPropertyChanged();
					NotifyPropertyChanged("DetailsHint");
					RiseConfigurationChangedByUserEvent();
				}
			}
			get { return _userConfig.ProviderData; }
		}

		/// <summary>
		/// Description about the Details field depending on the type of the user and provider.
		/// </summary>
		public string DetailsHint
		{
			get
			{
				switch (_userConfig.Type)
				{
					case VideoOS.Mobile.Management.TSVUserType.Unknown:
						return TwoStepsVerificationUserControlLocalization.UnknownGroupsDetails;
					case VideoOS.Mobile.Management.TSVUserType.CalbeviaFederated:
						// Only the federated type takes its hint from the provider; with no
						// provider selected it is empty.
						return _selectedProvider != null ? _selectedProvider.DataHint : String.Empty;
					case VideoOS.Mobile.Management.TSVUserType.Basic:
						return TwoStepsVerificationUserControlLocalization.WindowsGroupsDetails;
					case VideoOS.Mobile.Management.TSVUserType.Windows:
						return TwoStepsVerificationUserControlLocalization.ActiveDirectoryGroupsDetails;
					default:
						return TwoStepsVerificationUserControlLocalization.UnknownGroupsDetails;
				}
			}
		}

		private void RiseConfigurationChangedByUserEvent()
		{
			// The event is invoked with null args, not EventArgs.Empty, so handlers must not read
			// them.
			if (ConfigurationChangedByUser != null)
				ConfigurationChangedByUser.Invoke(this, null);
		}

	}
}
