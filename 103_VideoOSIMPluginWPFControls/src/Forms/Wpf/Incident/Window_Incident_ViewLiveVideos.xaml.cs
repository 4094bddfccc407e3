namespace VideoOS.IM.Plugin.WPFControls.Forms.Wpf.Incident
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows;

    using VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident;
    using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentSequence;
    using VideoOS.IM.Plugin.WPFControls.CommonCode;

    /// <summary>
    ///     Represents the Window_Incident_ViewLiveVideos class.
    /// </summary>
    public partial class Window_Incident_ViewLiveVideos : Window, INotifyPropertyChanged
    {
        /// <summary>
        ///     Holds the incident whose videos are shown.
        /// </summary>
        private DtoIncident _activeIncident;

        /// <summary>
        ///     Constructor for the window.
        /// </summary>
        public Window_Incident_ViewLiveVideos(DtoIncident inIncident)
        {
            this.InitializeComponent();
            // Apply the client UI theme stylings and configs to the process window.
            GlobalFunctionsWPFControls.UpdateWindowToCalbeviaTheme(this);
            // Must follow InitializeComponent, because the setter forwards to
            // UserControl_mainControl, which is created there.
            this.ActiveIncident = inIncident;
        }

        /// <summary>
        ///     Holds the incident whose videos are shown.
        /// </summary>
        public DtoIncident ActiveIncident
        {
            get
            {
                return this._activeIncident;
            }
            set
            {
                if (this._activeIncident != value)
                {
                    this._activeIncident = value;
                    // Forwarded before notifying, and only when the instance changes, so
                    // reassigning the same incident does not reach the control again.
                    this.UserControl_mainControl.ActiveIncident = this._activeIncident;
                    this.NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Passed straight to the control; the window keeps no copy.
        /// </summary>
        public void SetActiveVideoClips(List<DtoIncidentSequence> inActiveIncidentVideoClips)
        {
            this.UserControl_mainControl.SetActiveVideoClips(inActiveIncidentVideoClips);
        }

        private void Window_Incident_ViewLiveVideos_OnClosed(object sender, EventArgs e)
        {
            // Releases the control's resources once the window has closed.
            this.UserControl_mainControl.ReleaseResources();
        }

        /// <summary>
        ///     Property changed event necessary for the ability to update binded values.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Notifies the subscribers for the "PropertyChanged" event that the value has been changed.
        /// </summary>
        /// <param name="propertyName">
        ///     Optional parameter that specifies the property name that will be passed as argument.
        ///     If it is not specified it will automatically be populated with the name of the method who invoked it.
        /// </param>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
