using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// The interface any control to be used with OpenProject dialog must implement.
    /// </summary>
    public interface IOpenProjectControl
    {
        /// <summary>
        /// Sets the name of the project.
        /// </summary>
        /// <value>Name of the project.</value>
        string ProjectName
        {
            // This property is write-only; implementations only display the name and never report
            // it back.
            set;
        }

        /// <summary>
        /// Gets or sets the passwords for the project.
        /// </summary>
        /// <value>List of passwords.</value>
        Dictionary<Guid, PasswordSourceInfo> Passwords
        {
            // An implementation may return null when the project uses no passwords, as
            // OpenProjectNoPwdControl does.
            get;
            // An implementation may ignore an assigned value, so callers should not expect to read
            // it back.
            set;
        }

        /// <summary>
        /// Enables the controls.
        /// </summary>
        void EnableControls();

        /// <summary>
        /// Disables the controls.
        /// </summary>
        void DisableControls();
    }
}
