/*
 * Wraps one entry of the optical recorder drop-down. An entry is either a detected Recorder, whose
 * display name and drive letter are copied when it is assigned, or a message placeholder made by
 * one of the two static builders. Placeholders carry only a DisplayName and no drive letter or
 * recorder, which is how recorder selection ends up choosing no drive.
 */
using VideoOS.RemoteClient.Application.UI.Export.GeneralSection.resources;
using VideoOS.RemoteClient.OpticalMediaRecorder;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Export.GeneralSection
{
    public class OpticalMediaRecorderViewModel : ViewModelBase
    {
        #region Private fields

        private Recorder _opticalMediaRecorder;
        #endregion Private fields
        
        #region Public properties

        /// <summary>
        /// Plain property with no change notification. It is filled from the recorder's identifier
        /// and stays null on placeholders.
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
                // Values are copied only when a different recorder instance is assigned. Assigning
                // the same instance again does not refresh DisplayName or DriveLetter.
                if (_opticalMediaRecorder != value)
                {
                    _opticalMediaRecorder = value;
                    DisplayName = _opticalMediaRecorder.Identifier.DisplayName;
                    DriveLetter = _opticalMediaRecorder.Identifier.DriveLetter;
                }
            }
        }
        #endregion Public properties

        #region Private fields
        private string _displayName = "";
        #endregion Private fields

        public OpticalMediaRecorderViewModel()
        {
        }

        /// <summary>
        /// The placeholder shown when detection finds no recorders. The recorder list then sets
        /// HasRecorders to false.
        /// </summary>
        public static OpticalMediaRecorderViewModel BuildNoRecordersDetectedViewModel()
        {
            return new OpticalMediaRecorderViewModel()
            {
                DisplayName = Strings.GeneralNoOpticalRecordersDetected
            };
        }

        /// <summary>
        /// The placeholder shown when the optical recording prerequisites are not met.
        /// </summary>
        public static OpticalMediaRecorderViewModel BuildOpticalRecorderSoftwareNotInstalledViewModel()
        {
            return new OpticalMediaRecorderViewModel()
            {
                DisplayName = Strings.GeneralOpticalRecorderSoftwareNotInstalled
            };
        }
    }
}
