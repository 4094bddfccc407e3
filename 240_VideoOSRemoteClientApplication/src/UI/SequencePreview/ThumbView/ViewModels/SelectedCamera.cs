using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ViewModels
{
    /// <summary>
    /// ViewModel for the SelectedCameras datagrid.
    /// </summary>
    public class SelectedCamera: INotifyPropertyChanged
    {
        private Guid _id;

        /// <summary>
        /// The event handler that triggers when a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the guid which is part of the selection in the cameras treeview.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
            // The setters raise a notification even when the value is unchanged.
            set { _id = value; NotifyPropertyChanged("Id"); }
        }

        private string _cameraName;

        /// <summary>
        /// Gets or sets the name of the camera.
        /// </summary>
        public string CameraName
        {
            get { return _cameraName; }
            set { _cameraName = value; NotifyPropertyChanged("CameraName"); }
        }
         
        private SequencePreviewCameraState _status;

        /// <summary>
        /// May be null.
        /// </summary>
        public SequencePreviewCameraState Status
        {
            get { return _status; }
            set { _status = value;NotifyPropertyChanged("Status"); }
        }

        /// <summary>
        /// Retrieves a description of the camera state. Might be null all or part of it.
        /// </summary>
        /// <param name="id">The id of the camera.</param>
        /// <param name="cameraName">The name of the camera.</param>
        /// <param name="status">Status of the camera concerning the availability of the camera.</param>
        public SelectedCamera(Guid id, string cameraName, SequencePreviewCameraState status)
        {
            _id = id;
            _cameraName = cameraName;
            _status = status;
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// This sorts by camera name with a logical string comparison rather than an ordinal one. The
    /// items must be non-null, because CameraName is read from both.
    /// </summary>
    class SelectedCameraComparer<T> : IComparer<T> where T : SelectedCamera
    {
        public int Compare(T obj1, T obj2)
        {
            return VideoOS.Universal.Utilities.Comparison.StringLogicalComparer.Compare(obj1.CameraName, obj2.CameraName);
        }
    }
}
