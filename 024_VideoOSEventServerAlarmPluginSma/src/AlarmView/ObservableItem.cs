/*
 * Base for alarm-view list items that a UI can bind to. It raises PropertyChanged when the
 * selection changes, takes server identity and name from the Item passed in, and keeps the
 * server's major version. Derived classes supply ID, time, first camera and thumbnail bytes, and
 * can call GetImageData for a JPEG still near a given time.
 */
using System;
using System.ComponentModel;
using System.Windows;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Data;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    public abstract class ObservableItem : INotifyPropertyChanged
    {
        protected EventTypeManager _eventTypeManager;
        private int _serverVersion;
        private bool _imageFetched;
        private Item _serverItem;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public abstract Guid ID
        {
            get;
        }

        public abstract DateTime Time
        {
            get;
            set;
        }

        public abstract Guid FirstCameraId
        {
            get;
        }

        public ServerId ServerId => _serverItem.FQID.ServerId;

        public Item ServerItem => _serverItem;

        public string ServerName => _serverItem.Name;

        public int ServerVersion
        {
            get
            {
                return _serverVersion;
            }
        }

        public abstract byte[] ThumbImageData
        {
            get;
            set;
        }

        public bool ImageFetched
        {
            get { return _imageFetched; }
            set { _imageFetched = value; }
        }

        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            // Raises PropertyChanged on every set, even when the value is unchanged; ImageFetched,
            // by contrast, raises nothing.
            set { isSelected = value; NotifyPropertyChanged("IsSelected"); }
        }

        public ObservableItem(EventTypeManager eventTypeManager, Item serverItem, Version serverVersion)
        {
            _eventTypeManager = eventTypeManager;
            _serverItem = serverItem;
            // Only the major part is kept, and a null version counts as 1; for example, version
            // 13.2 gives 13.
            _serverVersion = serverVersion?.Major ?? 1;
        }

        public virtual bool FilterMatch => true;

        public virtual void UpdateItem(ObservableItem item)
        {
        }

        /// <summary>
        /// Returns null when the source fails to open, the nearest frame is not JPEG data, any
        /// exception is thrown, or the frame lies too far from the requested time.
        /// </summary>
        protected ImageContainer GetImageData(FQID cameraFqid, DateTime timestamp)
        {
            JPEGVideoSource src = null;
            try
            {
                src = new JPEGVideoSource(new Item(cameraFqid, ""));
                src.Init();

                object data = src.GetNearest(timestamp);
                if (data is JPEGData dat)
                {
                    // Duration makes the gap absolute, so a frame 1 s before or 1 s after counts
                    // the same against CommonData.ValidImageOffset.
                    if ((dat.DateTime - timestamp).Duration() < CommonData.ValidImageOffset)
                    {
                        return new ImageContainer(cameraFqid, dat.Bytes);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs on every path, including the early return, so each created source is
                // closed.
                if (src != null)
                    src.Close();
            }
            return null;
        }
    }
}
