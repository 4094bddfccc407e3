using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Open project control used when no password is required. Only shows the project name.
    /// </summary>
    public partial class OpenProjectNoPwdControl : UserControl, IOpenProjectControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OpenProjectNoPwdControl"/> class.
        /// </summary>
        public OpenProjectNoPwdControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the name of the project.
        /// </summary>
        /// <value>Name of the project.</value>
        public string ProjectName
        {
            set
            {
                // The text is used as given; a null value is passed straight to the label.
                _projectNameLabel.Text = value;
            }
        }

        /// <summary>
        /// No passwords are used by this control.
        /// </summary>
        /// <value>Always null.</value>
        public Dictionary<Guid, PasswordSourceInfo> Passwords
        {
            get
            {
                // Callers of IOpenProjectControl must handle a null dictionary here, since this
                // control never collects passwords.
                return null;
            }
            // Assigned passwords are discarded, so a later get still returns null.
            set
            {
            }
        }

        /// <summary>
        /// Enables the controls.
        /// </summary>
        public void EnableControls()
        {
        }

        /// <summary>
        /// Disables the controls.
        /// </summary>
        public void DisableControls()
        {
        }
    }
}
