using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.WpfControls.Login
{
    /// <summary>
    /// Used as the DataContext of the ConnectionControl and contains
    /// the information that the ConnectionControl can show
    /// </summary>
    public class ConnectionModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The progress-bar colours are parsed from colour names in the OEM resources.
        /// ColorConverter throws if a name is not a valid colour, so construction fails.
        /// </summary>
        public ConnectionModel()
        {
            // The close command raises CloseEvent first and then closes.
            CloseCommand = new DelegateCommand(_ =>
            {
                Shutdown();
            });
            ProgressBarColor1 = (Color)ColorConverter.ConvertFromString(OemResources.Instance.Manager.LoginBarColorName1);
            ProgressBarColor2 = (Color)ColorConverter.ConvertFromString(OemResources.Instance.Manager.LoginBarColorName2);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<HelpRequestedEventArgs> HelpRequestEvent;

        private ConnectionControl _connectionControl;
        private string _buildNumber;
        private string _title;
        /// <summary>
        /// These defaults hold until a sub-view model is assigned: the close button and progress
        /// bar are hidden but keep their layout space, and the powered-by info is collapsed.
        /// </summary>
        private Visibility _closeXButtonVisibility = Visibility.Hidden;
        private Visibility _progressBarVisibility = Visibility.Hidden;
        private Visibility _poweredByCalbeviaVisibility = Visibility.Collapsed;
        /// <summary>
        /// Animations are on by default; Close turns them off.
        /// </summary>
        private bool _fadeEnabled = true;

        private ImageSource _backgroundImage;
        private ImageSource _productImage;
        private StatusMessageType _statusMessageType;
        private string _message;
        private double _progress;

        /// <summary>
        /// Event that gets fired when the user wants to close request the system to close
        /// </summary>
        public event EventHandler CloseEvent;

        private ISubViewModel _subViewModel;

        /// <summary>
        /// The connection control that has a reference to this instance of the Model
        /// </summary>
        public ConnectionControl LocalConnectionControl
        {
            get { return _connectionControl; }
        }

        /// <summary>
        /// Flag to state if the animations should be enabled
        /// </summary>
        public bool FadeEnabled
        {
            get { return _fadeEnabled; }
            set { _fadeEnabled = value; }
        }


        /// <summary>
        /// Command to shutdown the system
        /// </summary>
        public ICommand CloseCommand { get; set; }

        /// <summary>
        /// The background image that will be shown on the main surface
        /// </summary>
        public ImageSource BackgroundImage
        {
            get { return _backgroundImage; }
            set
            {
                // Equals keeps PropertyChanged from firing when the same image is set again.
                if (!Equals(_backgroundImage, value))
                {
                    _backgroundImage = value;
                    FirePropertyChanged("BackgroundImage");
                }
            }
        }

        /// <summary>
        /// The product image that will be placed in the upper right hand corner
        /// </summary>
        public ImageSource ProductImage
        {
            get { return _productImage; }
            set
            {
                if (!Equals(_productImage, value))
                {
                    _productImage = value;
                    FirePropertyChanged("ProductImage");
                }
            }
        }

        /// <summary>
        /// The number that represents the Build
        /// </summary>
        public string BuildNumber
        {
            get { return _buildNumber; }
            set
            {
                if (_buildNumber != value)
                {
                    _buildNumber = value;
                    FirePropertyChanged("BuildNumber");
                }
            }
        }

        /// <summary>
        /// The title that will be shown on the main surface
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    FirePropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// Toggles the visibility of the "Powered by" information.
        /// </summary>
        public Visibility PoweredByCalbeviaVisibility
        {
            get { return _poweredByCalbeviaVisibility; }
            set
            {
                if (_poweredByCalbeviaVisibility != value)
                {
                    _poweredByCalbeviaVisibility = value;
                    FirePropertyChanged("PoweredByCalbeviaVisibility");
                }
            }
        }

        /// <summary>
        /// Toggles the visibilty of the Close XButton SubViewModel can set
        /// </summary>
        public Visibility CloseXButtonVisibility
        {
            get { return _closeXButtonVisibility; }
            set
            {
                if (_closeXButtonVisibility != value)
                {
                    _closeXButtonVisibility = value;
                    FirePropertyChanged("CloseXButtonVisibility");
                }
            }
        }

        /// <summary>
        /// Toggles the visibility of the ProgressBar SubViewModel can set
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get { return _progressBarVisibility; }
            set
            {
                if (_progressBarVisibility != value)
                {
                    _progressBarVisibility = value;
                    FirePropertyChanged("ProgressBarVisibility");
                }
            }
        }

        /// <summary>
        /// Used to set the StateMessageType is in the Message
        /// </summary>
        public StatusMessageType StatusMessageType
        {
            get { return _statusMessageType; }
            set
            {
                if (_statusMessageType != value)
                {
                    _statusMessageType = value;
                    FirePropertyChanged("StatusMessageType");
                }
            }
        }

        /// <summary>
        /// The message that will be shown in the center of the main surface image
        /// </summary>
        public string Message
        {
            get { return _message; }
            set
            {
                if (_message != value)
                {
                    _message = value;
                    FirePropertyChanged("Message");
                }
            }
        }

        public Color ProgressBarColor1 { get; }

        public Color ProgressBarColor2 { get; }

        /// <summary>
        /// The progress that will be shown on the Progress bar on the main surface image
        /// </summary>
        public double Progress
        {
            get { return _progress; }
            set
            {
                if (_progress != value)
                {
                    _progress = value;
                    FirePropertyChanged("Progress");
                }
            }
        }

        /// <summary>
        /// The object that implements ISubViewModel and controls the current visuals and commands that are
        /// to be executed
        /// </summary>
        public ISubViewModel SubViewModel
        {
            get { return _subViewModel; }
            set
            {
                // A null value is ignored, so the current sub-view model cannot be cleared.
                // Setting the same instance again does nothing.
                if (value != null && _subViewModel != value)
                {
                    // The handlers move from the old sub-view model to the new one, so events from
                    // the old one no longer reach this model.
                    if (_subViewModel != null)
                    {
                        _subViewModel.CloseRequested -= _subViewModel_Closed;
                        _subViewModel.StatusChanged -= _subViewModel_StatusChanged;
                        _subViewModel.PropertyChanged -= _subViewModel_PropertyChanged;
                    }

                    _subViewModel = value;
                    _subViewModel.CloseRequested += _subViewModel_Closed;
                    _subViewModel.StatusChanged += _subViewModel_StatusChanged;
                    _subViewModel.PropertyChanged += _subViewModel_PropertyChanged;

                    // The visibilities are taken from the new sub-view model before SubViewModel
                    // is raised, so listeners see matching values. Hidden keeps the space;
                    // Collapsed removes it.
                    CloseXButtonVisibility = SubViewModel.CloseXButtonVisible ? Visibility.Visible : Visibility.Hidden;
                    ProgressBarVisibility = SubViewModel.ProgressBarVisible ? Visibility.Visible : Visibility.Hidden;
                    PoweredByCalbeviaVisibility = SubViewModel.PoweredByCalbeviaVisible ? Visibility.Visible : Visibility.Collapsed;

                    // ConnectionControl swaps the presented view on this notification.
                    FirePropertyChanged("SubViewModel");
                }
            }
        }

        private void _subViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // After assignment only ProgressBarVisible is tracked, compared without regard to
            // case. Changes to the other visible flags show only when a new sub-view model is set.
            if (e.PropertyName.Equals("ProgressBarVisible", StringComparison.OrdinalIgnoreCase))
            {
                ProgressBarVisibility = _subViewModel.ProgressBarVisible ? Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// Close the connection control and disable the animations
        /// </summary>
        public void Close()
        {
            // Fading is turned off before the control is detached.
            FadeEnabled = false;

            if (_connectionControl != null)
            {
                _connectionControl.Shutdown();
                _connectionControl = null;
            }
        }

        /// <summary>
        /// CloseEvent handlers run before Close, while the control is still attached.
        /// </summary>
        private void Shutdown()
        {
            if (CloseEvent != null)
            {
                CloseEvent(this, new EventArgs());
            }

            Close();
        }

        private void FirePropertyChanged(string propertyName)
        {
            // Copying the delegate keeps the null check and the call on the same handler list,
            // even if a handler unsubscribes in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        internal void FireHelpRequested()
        {
            if (SubViewModel != null)
            {
                // Negative ids, for example -1, raise no help request; 0 and above are passed on.
                int tagID = SubViewModel.HelpTagId;
                if (tagID > -1)
                {
                    EventHandler<HelpRequestedEventArgs> handler = HelpRequestEvent;
                    if (handler != null)
                    {
                        // RequestingControl is the control field, which is null after Close.
                        handler(this, new HelpRequestedEventArgs(tagID, _connectionControl));
                    }
                }
            }
        }

        /// <summary>
        /// A close request from the sub-view model takes the same path as the close command.
        /// </summary>
        private void _subViewModel_Closed(object sender, EventArgs e)
        {
            Shutdown();
        }
        
        private void _subViewModel_StatusChanged(object sender, StatusEventArgs e)
        {
            // Message and type are always replaced, null included. Progress changes only for
            // LoginStatusEventArgs that carry a value, so a null Progress keeps the last value.
            Message = e.Message;
            StatusMessageType = e.StatusMessageType;

            LoginStatusEventArgs olse = e as LoginStatusEventArgs;
            if (olse != null)
            {
                if (olse.Progress.HasValue)
                {
                    Progress = olse.Progress.Value;
                }
            }
        }
    }
}
