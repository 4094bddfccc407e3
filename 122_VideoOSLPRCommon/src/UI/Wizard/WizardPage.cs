using System;
using System.Windows.Controls;

namespace VideoOS.LPR.Common.UI.Wizard
{
    /// <summary>
    /// Wizard pages are created from a derived class.
    /// <para>A page controls activate and deactivate of wizard commands.</para>
    /// </summary>
    public abstract class WizardPage : UserControl
    {
        #region Backing fields

        /// <summary>
        /// These default to false, so a page starts with forward, backward and finish disabled and
        /// finish hidden until the derived page turns them on.
        /// </summary>
        private bool _enableForwardNavigation;
        private bool _enableBackwardNavigation;
        private bool _enableWizardFinish;
        private bool _showWizardFinish;

        #endregion

        #region Private members

        /// <summary>
        /// Cancel is enabled and shown by default, and forward and backward are shown too, though
        /// not enabled.
        /// </summary>
        private bool _enableWizardCancellation = true;
        private bool _showForwardNavigation = true;
        private bool _showBackwardNavigation = true;
        private bool _showWizardCancellation = true;

        #endregion

        #region Internal events

        /// <summary>
        /// The empty delegate means raising the event never needs a null check, even when nobody
        /// subscribes.
        /// </summary>
        internal event EventHandler ShowOrEnableNavigationChanged = delegate { };

        /// <summary>
        /// Only the wizard window inside this assembly can subscribe, because the event is
        /// internal.
        /// </summary>
        internal event EventHandler<NavigationEventArgs> NavigationRequested = delegate { };

        #endregion

        #region Abstract methods

        /// <summary>
        /// Called maximum once when any navigation command is requested.<br/>
        /// This method is called before the new page is shown.
        /// </summary>
        /// <param name="navigationType">Requested navigation type.</param>
        public abstract bool ApproveNavigation(NavigationType navigationType);

        /// <summary>
        /// Called when the wizard page is shown.
        /// </summary>
        /// <param name="navigationType">Navigation type used to display the page.</param>
        public abstract void PageShown(NavigationType navigationType);

        /// <summary>
        /// Called when the wizard page is removed.
        /// </summary>
        /// <param name="navigationType">Navigation type used to remove the page.</param>
        public abstract void PageHided(NavigationType navigationType);

        #endregion

        #region Public properties

        /// <summary>
        /// Enable the navigation command. Notifies wizard that the command has changed if the value is changed.
        /// </summary>
        public bool EnableForwardNavigation
        {
            get
            {
                return _enableForwardNavigation;
            }

            set
            {
                // The event is raised only when the value actually changes. Setting the same value
                // again does not refresh the buttons.
                if (_enableForwardNavigation != value)
                {
                    _enableForwardNavigation = value;
                    ShowOrEnableNavigationChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Enable the navigation command. Notifies wizard that the command has changed if the value is changed.
        /// </summary>
        public bool EnableBackwardNavigation
        {
            get
            {
                return _enableBackwardNavigation;
            }

            set
            {
                if (_enableBackwardNavigation != value)
                {
                    _enableBackwardNavigation = value;
                    ShowOrEnableNavigationChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Enable the wizard cancellation command. Notifies wizard that the command has changed if the value is changed.
        /// </summary>
        public bool EnableWizardCancellation
        {
            get
            {
                return _enableWizardCancellation;
            }

            set
            {
                if (_enableWizardCancellation != value)
                {
                    _enableWizardCancellation = value;
                    ShowOrEnableNavigationChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Enable the wizard command. Notifies wizard that the command has changed if the value is changed.
        /// </summary>
        public bool EnableWizardFinish
        {
            get
            {
                return _enableWizardFinish;
            }

            set
            {
                if (_enableWizardFinish != value)
                {
                    _enableWizardFinish = value;
                    ShowOrEnableNavigationChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Show the navigation command. Notifies wizard that the command has changed if the value is changed.
        /// </summary>
        public bool ShowForwardNavigation
        {
            get
            {
                return _showForwardNavigation;
            }

            set
            {
                if (_showForwardNavigation != value)
                {
                    _showForwardNavigation = value;
                    ShowOrEnableNavigationChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Show the navigation command. Notifies wizard that the command has changed if the value is changed.
        /// </summary>
        public bool ShowBackwardNavigation
        {
            get
            {
                return _showBackwardNavigation;
            }

            set
            {
                if (_showBackwardNavigation != value)
                {
                    _showBackwardNavigation = value;
                    ShowOrEnableNavigationChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Show the wizard cancellation command. Notifies wizard that the command has changed if the value is changed.
        /// </summary>
        public bool ShowWizardCancellation
        {
            get
            {
                return _showWizardCancellation;
            }
            set
            {
                if (_showWizardCancellation != value)
                {
                    _showWizardCancellation = value;
                    ShowOrEnableNavigationChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Show the wizard command. Notifies wizard that the command has changed if the value is changed.
        /// </summary>
        public bool ShowWizardFinish
        {
            get
            {
                return _showWizardFinish;
            }
            set
            {
                if (_showWizardFinish != value)
                {
                    _showWizardFinish = value;
                    ShowOrEnableNavigationChanged(this, new EventArgs());
                }
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Request another navigation type. <seealso cref="ApproveNavigation"/>.
        /// </summary>
        /// <param name="navigationType">Requested navigation type.</param>
        public void RequestNavigation(NavigationType navigationType)
        {
            // Raising this only passes the request on. Whether the move happens is up to the
            // subscriber, which is expected to go through ApproveNavigation.
            NavigationRequested(this, new NavigationEventArgs {NavigationType = navigationType});
        }

        #endregion

    }
}
