using VideoOS.Common;
using System.Windows.Forms;

namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// The interface a user control must implement to be used in a dialog for login as defined by the VideoOS SDK. Those controls only define UI elements. Types are defined in VideoOS.Common.ServerType.
    /// </summary>
    public interface ILoginControl
    {
        /// <summary>
        /// Gets information about which server type the user has selected - primary, secondary, enterprise
        /// </summary>
        /// <value>The type of the server.</value>
        ServerType SelectedServerType
        {
            // Implementations report the user's current choice; the server types are those defined
            // in VideoOS.Common.ServerType.
            get;
        }

        /// <summary>
        /// Gets the current server address that the user has entered. Includes the http:// or https://  
        /// </summary>
        /// <value>Name of the server.</value>
        string ServerAddress
        {
            get;
        }

        /// <summary>
        /// Gets the selected authentication type.
        /// </summary>
        /// <value>The selected authentication.</value>
        AuthenticationInfo SelectedAuthenticationInfo
        {
            // Callers are expected to read this together with UserName and Password when building
            // the login.
            get;
        }

        /// <summary>
        /// Gets user name for user login.
        /// </summary>
        /// <value>User name for user login.</value>
        string UserName
        {
            // This may differ from the value passed to SetUserNamePassword if the user has edited
            // the field since.
            get;
        }

        /// <summary>
        /// Sets both user name and password from login control.
        /// </summary>
        /// <param name="username">Username to set.</param>
        /// <param name="password">Password to set.</param>
        void SetUserNamePassword(string username, string password);

        /// <summary>
        /// Gets password for user login.
        /// </summary>
        /// <value>Password for user login.</value>
        string Password
        {
            // Unlike UserName, the password can only be set through SetUserNamePassword, paired
            // with a user name.
            get;
        }

        /// <summary>
        /// Gets the information whether or not to persist the password to file.
        /// </summary>
        /// <value>True to persist password to file</value>
        bool PersistPassword
        {
            // When true, the caller is expected to write the password to a file.
            get;
        }

        /// <summary>
        /// Gets the information whether or not to automatically login to the server when application starts.
        /// </summary>
        /// <value>True to automatically login at startup</value>
        bool AutoLogin
        {
            // This is read when the application starts, to decide whether to log in without
            // showing the dialog.
            get;
        }

        /// <summary>
        /// Used to initialize the UI controls. For instance to add a custom items into combobox.
        /// </summary>
        /// <param name="parent">The parent control (i.e. the dialog).</param>
        /// <param name="uiConnectionInfo">The UI connection info. This contains information about current  primary and  secondary server addresses.</param>
        void Initialize(Control parent, UIConnectionInfo uiConnectionInfo);

        /// <summary>
        /// Enables relevant controls
        /// </summary>
        void EnableControls();

        /// <summary>
        /// Disables relevant controls
        /// </summary>
        void DisableControls();

        /// <summary>
        /// Used to set focus on a particular login fornt-end control.
        /// </summary>
        /// <param name="controlToFocus">Control that to set the focus on.</param>
        void SetFocus(DialogLoginControls controlToFocus);

        /// <summary>
        /// The actual control.
        /// </summary>
        /// <value>the control</value>
        Control Control
        {
            // This returns the UI element that the dialog hosts, since the interface itself is not
            // a Control.
            get;
        }
    }
}
