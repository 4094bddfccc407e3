/*
 * Represents one offline source row in the verification dialog: its source info, device name,
 * whether the user marked it, and two result view models for recorded and exported signatures.
 * Assigning VerificationResult passes each half to its child, and each child's command opens a
 * themed modal CertificatesWindow for that half.
 */
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.DatabaseUtility.MediaStorage;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.UI.Common.WPF.Utils.Mvvm;

namespace VideoOS.RemoteClient.Application.UI.Offline.SignatureVerification
{
	public class VerificationItemViewModel : ViewModelBase
	{
		private ThemeController _themeController;

		public VerificationItemViewModel(ThemeController themeController, OfflineSourceInfo offlineSourceInfo)
		{
			_themeController = themeController;
			SourceInfo = offlineSourceInfo;
			// The lambdas read VerificationResult only when the command runs, so the window shows
			// the most recently assigned result.
			_recorderVerificationResult = new VerificationResultViewModel(() => ShowRecorderCertificates());
			_exportVerificationResult = new VerificationResultViewModel(() => ShowExportedSignatures());
		}

		public OfflineSourceInfo SourceInfo { get; }

		private bool _isSelected;
		public bool IsSelectedForVerification
		{
			get { return _isSelected; }
			set
			{
				if (_isSelected != value)
				{
					_isSelected = value;
					OnPropertyChanged(nameof(IsSelectedForVerification));
				}
			}
		}

		public string DeviceName { get; set; }

		private VerificationResultViewModel _recorderVerificationResult;
		public VerificationResultViewModel RecorderVerificationResult
		{
			get { return _recorderVerificationResult; }
			set
			{
				if (_recorderVerificationResult != value)
				{
					_recorderVerificationResult = value; 
					OnPropertyChanged(nameof(RecorderVerificationResult));
				}
			}
		}

		private VerificationResultViewModel _exportVerificationResult;

		public VerificationResultViewModel ExportVerificationResult
		{
			get { return _exportVerificationResult; }
			set
			{
				if (_exportVerificationResult != value)
				{
					_exportVerificationResult= value;
					OnPropertyChanged(nameof(ExportVerificationResult));
				}
			}
		}

		private VerificationResultWrapper _verificationResult;

		/// <summary>
		/// There is no equality check, so every assignment raises PropertyChanged and refreshes
		/// both children; the value's members are read right away, so it must not be null.
		/// </summary>
		internal VerificationResultWrapper VerificationResult
		{
			get { return _verificationResult; }
			set
			{
				_verificationResult = value;
				OnPropertyChanged(nameof(VerificationResult));
				RecorderVerificationResult.UpdateStatus(value.RecordedSignatures);
				ExportVerificationResult.UpdateStatus(value.ExportedSignatures);
			}
		}

		/// <summary>
		/// The window is registered with the theme controller before it is initialized and shown;
		/// ShowDialog blocks until the user closes it.
		/// </summary>
		private void ShowCertificates(ResultItemWrapper retultItem)
		{
			CertificatesWindow window = new CertificatesWindow();
			_themeController.AddWpfControl(window, true);
			window.ViewModel.Initialize(retultItem);
			window.ShowDialog();
		}

		public void ShowRecorderCertificates()
		{
			ResultItemWrapper result = VerificationResult.RecordedSignatures;
			ShowCertificates(result);
		}

		public void ShowExportedSignatures()
		{
			ResultItemWrapper result = VerificationResult.ExportedSignatures;
			ShowCertificates(result);
		}
	}
}
