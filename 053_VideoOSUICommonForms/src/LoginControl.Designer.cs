namespace VideoOS.UI.Common.Forms
{
    using System.Windows.Forms;
    using System.ComponentModel;

    using VideoOS.Common;
    using VideoOS.Common.UIThemes;

    /// <summary>
    /// A dialog for connecting to a surveillance server
    /// </summary>
    public class LoginControl : System.Windows.Forms.UserControl
    {
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // LoginControl
            // 
            this.Name = "LoginControl";
            this.ResumeLayout(false);

        }
        private System.ComponentModel.IContainer components;
        #endregion

        /// <summary>
        /// Server type selected by user
        /// </summary>
        public virtual ServerType SelectedServerType
        {
            get { return null; }
        }

        /// <summary>
        /// Server address selected by user
        /// </summary>
        public virtual string ServerAddress
        {
            get { return null; }
        }

        /// <summary>
        /// Authentication type selected by user
        /// </summary>
        public virtual AuthenticationInfo SelectedAuthenticationInfo
        {
            get { return null; }
        }

        /// <summary>
        /// Username entered by user
        /// </summary>
        public virtual string UserName
        {
            get { return null; }
        }

        /// <summary>
        /// Password entered by user
        /// </summary>
        public virtual string Password
        {
            get { return null; }
        }

        /// <summary>
        /// Is Persist Password checkbox checked
        /// </summary>
        public virtual bool PersistPassword
        {
            get { return false; }
        }

        /// <summary>
        /// Is automatic login checkbox checked
        /// </summary>
        public virtual bool AutoLogin
        {
            get { return false; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:LoginControl"/> class.
        /// </summary>
        public LoginControl()
        {
            // Required for Windows.Forms Class Composition Designer support
            InitializeComponent();

        }

        /// <summary>
        /// Initializes all the controls in the dialog
        /// </summary>
        /// <param name="uiConnectionInfo">UI connection info used to populate the dialog</param>
        public virtual void InitializeData(UIConnectionInfo uiConnectionInfo)
        {
        }

        /// <summary>
        /// Enables all the controls in the dialog
        /// </summary>
        public virtual void EnableControls()
        {
        }

        /// <summary>
        /// Disables all the controls in the dialog
        /// </summary>
        public virtual void DisableControls()
        {
        }
    }
}
