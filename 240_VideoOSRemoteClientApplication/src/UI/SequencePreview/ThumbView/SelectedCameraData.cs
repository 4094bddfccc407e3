/*
 * Bindable record of one camera in a sequence preview: its id, display name and preview state.
 * Each setter stores the value and raises PropertyChanged with the property's name, even when the
 * value is unchanged. The constructor writes the fields directly, so no notification fires during
 * construction.
 */
using System;
using System.ComponentModel;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView
{
    internal class SelectedCameraData : INotifyPropertyChanged
    {
        #region Fields
        private Guid _id;
        private string _cameraName;
        private SequencePreviewCameraState _status;
        #endregion Fields
        #region Constructor
        internal SelectedCameraData(Guid id, string cameraName, SequencePreviewCameraState status)
        {
            this._id = id;
            this._cameraName = cameraName;
            this._status = status;
        }
        #endregion Constructor
        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion Implementation of INotifyPropertyChanged
        #region Internal
        internal Guid Id
        {
            get { return this._id; }
            set
            {
                this._id = value;
                // The names passed to NotifyPropertyChanged are string literals and must match the
                // property names exactly, or bound views will not update.
                this.NotifyPropertyChanged("Id");
            }
        }

        public string CameraName
        {
            get { return this._cameraName; }
            set
            {
                this._cameraName = value;
                this.NotifyPropertyChanged("CameraName");
            }
        }

        public SequencePreviewCameraState Status
        {
            get { return this._status; }
            set
            {
                this._status = value;
                this.NotifyPropertyChanged("Status");
            }
        }
        #endregion Internal

        /// <summary>
        /// Does nothing when no handler is attached; otherwise every subscriber receives this
        /// object as the sender.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName)
        {
            if(PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
