using System;
using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.Frontpage
{
    /// <summary>
    /// View model implementation for the splash view
    /// </summary>
    public class SplashViewModel : ISubViewModel
    {
        #region Events

        /// <summary>
        /// Interface implementation to send close request to front page source
        /// </summary>
        public event EventHandler CloseRequested;

        /// <summary>
        /// Interface implementation for the front page providing status change info
        /// </summary>
        public event EventHandler<StatusEventArgs> StatusChanged;

        /// <summary>
        /// Interface implementation for the front page providing completed info
        /// </summary>
        public event EventHandler Completed;

        /// <summary>
        /// Interface implementation not used here
        /// </summary>
        public event EventHandler CancelRequested;
        #endregion Events

        #region Properties

        /// <summary>
        /// Interface implementation for the copyright text
        /// </summary>
        public string CopyrightText
        {
            // Stored as given; this class never reads it.
            get; set;
        }

        /// <summary>
        /// Interface implementation for the help tag id
        /// </summary>
        public int HelpTagId
        {
            get
            {
                // Fixed value; no help tag is tied to this page.
                return -1;
            }
        }

        /// <summary>
        /// Interface implementation to pass back the login suceeded info
        /// </summary>
        public bool LoginSuceeded
        {
            get
            {
                // The splash page always reports success, so the wizard can move past it.
                return true;
            }
        }

        /// <summary>
        /// Interface implementation to tell that no cancel is in progress
        /// </summary>
        public bool IsCanceling
        {
            get
            {
                // No cancel can run here, so this stays false. CloseRequested, StatusChanged,
                // Completed and CancelRequested are never raised in this class.
                return false;
            }
        }

        /// <summary>
        /// Interface implementation to show login was auto triggered without user input
        /// </summary>
        public bool AutoLogin
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Interface implementation to disable the wizard progress bar
        /// </summary>
        public bool ProgressbarVisible
        {
            get
            {
                // Fixed false, so the splash page never shows the progress bar, close button or
                // powered-by label.
                return false;
            }
        }

        /// <summary>
        /// Interface implementation to disable the top right close button
        /// </summary>
        public bool CloseXButtonVisible
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Interface implementation to disable the bottom left powered by label
        /// </summary>
        public bool PoweredByCalbeviaVisible
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Interface implementation to access the view for this wizard page
        /// </summary>
        public UserControl View
        {
            get
            {
                // Each read builds a new SplashView bound to this model, so callers should read it
                // once and keep the result.
                return new SplashView { DataContext = this };
            }
        }
        #endregion Properties

        #region Public methods

        /// <summary>
        /// Interface implementation for fast start of connection. Not implemented
        /// </summary>
        public void Connect()
        {
        }

        /// <summary>
        /// Interface implementation to clear password credentials. Not implemented
        /// </summary>
        public virtual void ClearPassword()
        {
        }
        #endregion Public methods
    }
}
