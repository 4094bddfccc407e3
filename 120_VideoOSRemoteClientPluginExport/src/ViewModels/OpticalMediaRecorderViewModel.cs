/*
 * Represents one optical media recorder entry for the export UI. Assigning a Recorder copies its
 * identifier's display name and drive letter into the view model. The two factory methods build
 * placeholder entries that carry only a message text and no recorder.
 */
using VideoOS.RemoteClient.OpticalMediaRecorder;
using VideoOS.RemoteClient.Plugin.Export.Properties;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.Export.ViewModels
{
    public class OpticalMediaRecorderViewModel: ViewModelBase
    {
        private string _displayName = "";
        private Recorder _opticalMediaRecorder;

        public OpticalMediaRecorderViewModel()
        {
        }

        /// <summary>
        /// Placeholder entries leave OpticalMediaRecorder and DriveLetter null, so they hold only
        /// message text.
        /// </summary>
        public static OpticalMediaRecorderViewModel BuildNoRecordersDetectedViewModel()
        {
            return new OpticalMediaRecorderViewModel {DisplayName = Strings.GeneralNoOpticalRecordersDetected};
        }

        public static OpticalMediaRecorderViewModel BuildOpticalRecorderSoftwareNotInstalledViewModel()
        {
            return new OpticalMediaRecorderViewModel
                {DisplayName = Strings.GeneralOpticalRecorderSoftwareNotInstalled};
        }


        /// <summary>
        /// DriveLetter is a plain auto-property: unlike DisplayName it does not go through
        /// SetProperty when the recorder assigns it.
        /// </summary>
        public string DriveLetter { get; set; }

        public string DisplayName
        {
            get { return _displayName; }
            set { SetProperty(ref _displayName, value); }
        }

        public Recorder OpticalMediaRecorder
        {
            get { return _opticalMediaRecorder; }
            set
            {
                // Setting the same recorder again leaves both names untouched.
                if (_opticalMediaRecorder == value) return;
                _opticalMediaRecorder = value;
                DisplayName = _opticalMediaRecorder.Identifier.DisplayName;
                DriveLetter = _opticalMediaRecorder.Identifier.DriveLetter;
            }
        }
    }
}
