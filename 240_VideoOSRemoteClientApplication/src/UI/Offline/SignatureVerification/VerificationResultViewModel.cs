/*
 * Presents one half of a row's verification outcome, either as status text or as a button that
 * runs the owner's certificate action. It starts with not-verified text and the button collapsed.
 * UpdateStatus rewrites the text from the result and swaps which of the two is visible according
 * to the status.
 */
using System;
using System.Windows;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.UI.Modules.Search;
using VideoOS.RemoteClient.UI.Common.WPF.Utils.Mvvm;

namespace VideoOS.RemoteClient.Application.UI.Offline.SignatureVerification
{
	public class VerificationResultViewModel : ViewModelBase
	{
		private string _displayText;
		public VerificationResultViewModel(Action viewCertificatesAction)
		{
            _viewCertificatesAction = viewCertificatesAction;
            _displayText = resources.Strings.VerificationStatus_NotVerified;
            _displayTextVisibility = Visibility.Visible;
            _viewCertificateButtonVisibility = Visibility.Collapsed;
		}

		public string DisplayText
		{
			get { return _displayText; }
			set
			{
				if (_displayText != value)
				{
					_displayText = value;
					OnPropertyChanged(nameof(DisplayText));
				}
			}
		}

        private Visibility _viewCertificateButtonVisibility;
        public Visibility ViewCertificateButtonVisibility
        {
            get { return _viewCertificateButtonVisibility; }
            set
            {
                if(_viewCertificateButtonVisibility != value)
                {
                    _viewCertificateButtonVisibility = value;
                    OnPropertyChanged(nameof(ViewCertificateButtonVisibility));
                }
            }
        }

        private Visibility _displayTextVisibility;

        public Visibility DisplayTextVisibility
        {
            get { return _displayTextVisibility; }
            set
            {
                if (_displayTextVisibility != value)
                {
                    _displayTextVisibility = value;
                    OnPropertyChanged(nameof(DisplayTextVisibility));
                }
            }
        }

        private Action _viewCertificatesAction;

        public ICommand ShowCertificatesCommand
        {
            // Each read creates a new RelayCommand around the same action.
            get { return new RelayCommand(_viewCertificatesAction); }
        }

        /// <summary>
        /// The text is set for every status, even where it ends up hidden. Successful or partial
        /// results show the certificate button instead of the text, and the other listed statuses
        /// show the text. A status not listed leaves the visibilities unchanged.
        /// </summary>
        internal void UpdateStatus(ResultItemWrapper resultItem)
        {
            // Reaches the selected time zone through a static application path, so the application
            // controller must already be set up before this call.
            var timeZone = Application.ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;
            DisplayText = resultItem.ConvertToDisplayText(timeZone);
            switch (resultItem.Status)
            {
                case VerificationStatusWrapper.NotSigned:
                case VerificationStatusWrapper.VerifiedWithFailures:
                case VerificationStatusWrapper.Canceled:
                    ViewCertificateButtonVisibility = Visibility.Collapsed;
                    DisplayTextVisibility = Visibility.Visible;
                    break;
                case VerificationStatusWrapper.VerifiedSuccessfully:
                case VerificationStatusWrapper.VerifiedPartially:
                    ViewCertificateButtonVisibility = Visibility.Visible;
                    DisplayTextVisibility = Visibility.Collapsed;
                    break;
            }
        }
	}
}
