/*
 * View model for one access control event row. The constructor fixes the event's type, reason,
 * cardholder id, time, width and animation flag, and formats the time in the selected time zone.
 * When a cardholder id is present it also starts an asynchronous cardholder lookup, and the result
 * is applied through the WPF dispatcher. Every settable property raises PropertyChanged only when
 * its value actually changes. The cardholder properties have private setters and change only
 * through that lookup.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.RemoteClient.AccessControl;
using VideoOS.RemoteClient.Application.Data.AccessControl.ViewItemAddIn.Resources;
using VideoOS.UI.Common.WPF.Utils.Converters;
using VideoOS.Utilities.DateTimeHelper;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.ViewItemAddIn
{
    // Internal because of conflict with VideoOS.Platform.AccessControlEventType
    internal class AccessControlEventViewModel : INotifyPropertyChanged
    {
        public AccessControlEventViewModel(
            AccessControlEventType accessControlEventType, string eventReason, string accessControlCredentialHolderId, DateTime accessControlEventTime, double width, bool animate)
        {
            AccessControlEventType = accessControlEventType;
            EventReason = eventReason;
            AccessControlCredentialHolderId = accessControlCredentialHolderId;
            AccessControlEventTime = accessControlEventTime;
            // Width is assigned through its setter, which starts from 0, so any width under 1
            // compares equal to 0 and is not stored.
            Width = width;
            Animate = animate;

            UseHighlightSelection = false;
            // UpdateTimeText reads the application's selected time zone, so the application
            // controller must already exist when a view model is built.
            UpdateTimeText();

            EventName = accessControlEventType.Name;

            // Null, empty or whitespace-only reasons hide the reason line.
            EventReasonVisibility = string.IsNullOrWhiteSpace(eventReason) ? Visibility.Collapsed : Visibility.Visible;

            if (!string.IsNullOrWhiteSpace(AccessControlCredentialHolderId))
            {
                CredentialHolderInfoVisibility = Visibility.Visible;
                CredentialHolderDetailsVisibility = Visibility.Collapsed;
                // While the lookup runs, the info section is visible with a loading message and
                // the details stay collapsed.
                LoadingCredentialHolderInfoText = Resources.Strings.ACItemUserControl_LoadingCardholder;

                // Load cardholder info stuff
                AccessControlManager.Instance.GetCredentialHolderAsync(accessControlEventType.AccessControlSystemManager.Id, AccessControlCredentialHolderId).ContinueWith((t) =>
                {
                    // The continuation may run on a pool thread, so the property changes are
                    // marshalled through Dispatcher.Invoke and bound controls are updated on their
                    // own thread. Without a dispatcher the result is dropped.
                    if (System.Windows.Application.Current.Dispatcher != null)
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            // A faulted or cancelled lookup is handled like a missing cardholder.
                            // t.Result is read only after success, so the task's exception is not
                            // rethrown here.
                            AccessControlCredentialHolder ach = t.Status == TaskStatus.RanToCompletion ? t.Result : null;

                            if (ach != null)
                            {
                                CredentialHolderDetailsVisibility = Visibility.Visible;
                                LoadingCredentialHolderInfoText = string.Empty;
                                CredentialHolderName = ach.Name;
                                // Roles are joined with a comma and a space, so roles A and B show
                                // as "A, B". With no roles the roles line is collapsed.
                                if (ach.CredentialHolderRoles.Any())
                                {
                                    CredentialHolderRoles = string.Join(", ", ach.CredentialHolderRoles);
                                    CredentialHolderRolesVisibility = Visibility.Visible;
                                }
                                else
                                {
                                    CredentialHolderRolesVisibility = Visibility.Collapsed;
                                }

                                // The picture is converted to a WPF ImageSource so the view can
                                // bind to it.
                                System.Drawing.Image image = ach.GetPicture();
                                CredentialHolderImageSource = image.ConvertImageToBitmapSource();
                            }
                            else
                            {
                                // On failure the info section stays visible with the failure text,
                                // and the details stay collapsed.
                                LoadingCredentialHolderInfoText = Resources.Strings.ACItemUserControl_LoadCardholderFailed;
                            }
                        });
                    }
                });


            }
            else
            {
                // With a blank cardholder id no lookup starts, and every cardholder property keeps
                // its initial null or collapsed value.
                CredentialHolderInfoVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The empty delegate lets every setter call Invoke without a null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        public AccessControlEventType AccessControlEventType { get; }

        public string AccessControlCredentialHolderId { get; }

        public DateTime AccessControlEventTime { get; }

        public bool Animate { get; }

        public string EventName { get; }

        public string EventReason { get; }

        /// <summary>
        /// These two visibilities are set only in the constructor and raise no notifications.
        /// </summary>
        public Visibility CredentialHolderInfoVisibility { get; }
        public Visibility EventReasonVisibility { get; }

        private double _width = 0;
        /// <summary>
        /// The setter compares whole-number parts only. Starting from 120.4, a new value of 120.9
        /// is ignored and 120.4 is kept, while 121.2 is stored and raises a notification.
        /// </summary>
        public double Width
        {
            get { return _width; }
            set
            {
                // Update if changed for integers.
                if ((int) _width != (int)value)
                {
                    _width = value;
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Width"));   
                }
            }
        }

        private bool _isSelected = false;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {                
                if (_isSelected != value)
                {
                    _isSelected = value;
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("IsSelected"));
                }
            }
        }

        private bool _useHighlightSelection = false;
        public bool UseHighlightSelection
        {
            get { return _useHighlightSelection; }
            set
            {
                if (_useHighlightSelection != value)
                {
                    _useHighlightSelection = value;
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("UseHighlightSelection"));
                }
            }
        }
        
        /// <summary>
        /// The cardholder fields start null and are set only from the lookup callback in the
        /// constructor.
        /// </summary>
        private string _credentialHolderName = null;
        public string CredentialHolderName
        {
            get { return _credentialHolderName; }
            private set
            {
                if (_credentialHolderName != value)
                {
                    _credentialHolderName = value;
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("CredentialHolderName"));
                }
            }
        }

        private string _credentialHolderRoles = null;
        public string CredentialHolderRoles
        {
            get { return _credentialHolderRoles; }
            private set
            {
                if (_credentialHolderRoles != value)
                {
                    _credentialHolderRoles = value;
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("CredentialHolderRoles"));
                }
            }
        }

        private ImageSource _credentialHolderImageSource = null;
        public ImageSource CredentialHolderImageSource
        {
            get { return _credentialHolderImageSource; }
            private set
            {
                if (_credentialHolderImageSource != value)
                {
                    _credentialHolderImageSource = value;
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("CredentialHolderImageSource"));
                }
            }
        }


        private string _loadingCredentialHolderInfoText = null;
        public string LoadingCredentialHolderInfoText
        {
            get { return _loadingCredentialHolderInfoText; }
            private set
            {
                if (_loadingCredentialHolderInfoText != value)
                {
                    _loadingCredentialHolderInfoText = value;
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("LoadingCredentialHolderInfoText"));
                }
            }
        }

        private Visibility _credentialHolderRolesVisibility = Visibility.Collapsed;
        public Visibility CredentialHolderRolesVisibility
        {
            get { return _credentialHolderRolesVisibility; }
            private set
            {
                if (_credentialHolderRolesVisibility != value)
                {
                    _credentialHolderRolesVisibility = value;
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("CredentialHolderRolesVisibility"));
                }
            }
        }

        private Visibility _credentialHolderDetailsVisibility = Visibility.Collapsed;
        public Visibility CredentialHolderDetailsVisibility
        {
            get { return _credentialHolderDetailsVisibility; }
            private set
            {
                if (_credentialHolderDetailsVisibility != value)
                {
                    _credentialHolderDetailsVisibility = value;
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("CredentialHolderDetailsVisibility"));
                }
            }
        }

        private string _timeText;

        public string TimeText
        {
            get { return _timeText; }
            private set
            {
                if (_timeText != value)
                {
                    _timeText = value;
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("TimeText"));
                }
            }
        }

        /// <summary>
        /// Callers can run this again to reformat the fixed event time with the currently selected
        /// time zone. TimeText raises a notification only when the formatted string differs.
        /// </summary>
        public void UpdateTimeText()
        {
            TimeText = DateTimeFormatter.ConvertAndFormat("G", Application.ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone, AccessControlEventTime);
        }
    }
}
