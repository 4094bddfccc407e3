/*
 * Holds one server's status for an alarm view list and exposes it to WPF bindings. Assigning a
 * ServerStatusData copies its status into Status. On a change, Status picks a localized tooltip
 * through UpdateToolTip and raises PropertyChanged for both ToolTip and Status. The two status
 * icons are loaded from pack resources into static fields shared by every instance.
 * StatusConverter returns one of these icons when a Status value is bound to an image.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VideoOS.Platform;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    public class ServerStatusItemData : DependencyObject, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Starts empty, so no tooltip text shows until a status change sets one.
        /// </summary>
        private string _tooltip = "";
        private Item _server;
        private ServerStatusData _serverStatus;
        /// <summary>
        /// Begins at the enum's default value, and Status only reacts to a different value. A first
        /// status equal to that default therefore sets no tooltip and raises no event.
        /// </summary>
        private ServerStatusData.ServerStatus _status;
        private static ImageSource _serverConnectedImage;
        private static ImageSource _serverDisconnectedImage;
        private ModeController.ViewMode _mode;
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Every construction reloads both icons and overwrites the static fields, so all instances
        /// and StatusConverter share the bitmaps loaded last. The mode is kept only to choose which
        /// error tooltip is shown.
        /// </summary>
        public ServerStatusItemData(Item server, ModeController.ViewMode mode)
        {
            _server = server;
            _serverConnectedImage = LoadBitmap("icn16x16_ServerSite.png");
            _serverDisconnectedImage = LoadBitmap("icn16x16_ServerSiteError.png");
            _mode = mode;
        }

        public string Name
        {
            get { return _server.Name; }
        }

        public ServerId ServerId
        {
            get { return _server.FQID.ServerId; }
        }

        public string ToolTip
        {
            get { return _tooltip; }
            set
            {
                if (_tooltip != value)
                {
                    _tooltip = value;
                    NotifyPropertyChanged("ToolTip");
                }
            }
        }

        /// <summary>
        /// Keeps the whole status object but forwards only its Status to the Status property. The
        /// value must not be null, because its Status is read at once.
        /// </summary>
        public ServerStatusData ServerStatus
        {
            get { return _serverStatus; }
            set
            {
                _serverStatus = value;
                Status = _serverStatus.Status;
            }
        }

        /// <summary>
        /// Setting a different value first updates ToolTip, which raises its own ToolTip
        /// notification, and then raises Status. Assigning the current value does nothing.
        /// </summary>
        public ServerStatusData.ServerStatus Status
        {
            get { return _status; }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    UpdateToolTip(value);
                    NotifyPropertyChanged("Status");
                }
            }
        }

        public static ImageSource ServerConnectedImage
        {
            get { return _serverConnectedImage; }
        }

        public static ImageSource ServerDisconnectedImage
        {
            get { return _serverDisconnectedImage; }
        }

        /// <summary>
        /// These accessors add or remove a handler without a lock. Each one reads the current
        /// delegate, builds the combined or reduced delegate, and stores it with CompareExchange
        /// only if the field still holds what was read. For example, read A while another thread
        /// stores B: the exchange returns B instead of A, the loop retries from B, and neither
        /// change is lost.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                System.ComponentModel.PropertyChangedEventHandler expected;
                System.ComponentModel.PropertyChangedEventHandler current = _propertyChanged;
                do
                {
                    expected = current;
                    System.ComponentModel.PropertyChangedEventHandler combined = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Combine(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref _propertyChanged, combined, expected);
                } while ((object)current != (object)expected);
            }
            remove
            {
                System.ComponentModel.PropertyChangedEventHandler expected;
                System.ComponentModel.PropertyChangedEventHandler current = _propertyChanged;
                do
                {
                    expected = current;
                    System.ComponentModel.PropertyChangedEventHandler reduced = (System.ComponentModel.PropertyChangedEventHandler)System.Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<System.ComponentModel.PropertyChangedEventHandler>(ref _propertyChanged, reduced, expected);
                } while ((object)current != (object)expected);
            }
        }

        /// <summary>
        /// Raises PropertyChanged on the calling thread with the given property name; when there
        /// are no subscribers, nothing happens.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Builds a pack URI into the icons folder of the SmartClient assembly's resources. OnLoad
        /// decodes the whole image at EndInit, so the resource stream is not held open. Freeze
        /// makes the bitmap read-only, so the one static image can be shared by all instances and
        /// read from other threads.
        /// </summary>
        private static BitmapImage LoadBitmap(string name)
        {
            var uri = new Uri("pack://application:,,,/VideoOS.EventServer.AlarmPlugin.SmartClient;component/Resources/Icons/" + name);
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.UriSource = uri;
            bitmap.EndInit();
            bitmap.Freeze();

            return bitmap;
        }

        /// <summary>
        /// Maps each listed status to a localized string. ERROR gives one text in Alarm mode and
        /// another text in every other mode. A status not listed here leaves the previous tooltip
        /// in place.
        /// </summary>
        private void UpdateToolTip(ServerStatusData.ServerStatus Status)
        {
            switch (Status)
            {
                case ServerStatusData.ServerStatus.RUNNING:
                    ToolTip = StringResources.ServerStatusToolTipRunning;
                    break;
                case ServerStatusData.ServerStatus.LOADING:
                    ToolTip = StringResources.ServerStatusToolTipLoading;
                    break;
                case ServerStatusData.ServerStatus.ERROR:
                    if (_mode == ModeController.ViewMode.Alarm)
                    {
                        ToolTip = StringResources.ServerStatusToolTipError;
                    }
                    else
                    {
                        ToolTip = StringResources.ServerStatusToolTipErrorEvent;
                    }
                    break;
                case ServerStatusData.ServerStatus.UNAUTHORIZED:
                    ToolTip = StringResources.ServerStatusToolTipUnauthorized;
                    break;
                case ServerStatusData.ServerStatus.OFFLINE:
                    ToolTip = StringResources.ServerStatusToolTipOffline;
                    break;
                case ServerStatusData.ServerStatus.NOTSUPPORTED:
                    ToolTip = StringResources.NotSupportedOnServer;
                    break;
            }
        }
    }

    /// <summary>
    /// One-way converter for image bindings on Status. RUNNING gets the connected icon, the five
    /// other listed states get the disconnected icon, and any other value yields null. The value
    /// must be a boxed ServerStatus, because the unboxing cast throws otherwise.
    /// </summary>
    [ValueConversion(typeof(ServerStatusData.ServerStatus), typeof(ImageSource))]
    public class StatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var status = (ServerStatusData.ServerStatus) value;

            switch (status)
            {
                case ServerStatusData.ServerStatus.RUNNING:
                    return ServerStatusItemData.ServerConnectedImage;
                case ServerStatusData.ServerStatus.LOADING:
                case ServerStatusData.ServerStatus.ERROR:
                case ServerStatusData.ServerStatus.UNAUTHORIZED:
                case ServerStatusData.ServerStatus.OFFLINE:
                case ServerStatusData.ServerStatus.NOTSUPPORTED:
                    return ServerStatusItemData.ServerDisconnectedImage;
            }
            return null;
        }

        /// <summary>
        /// Always returns null, so an image is never turned back into a status.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
