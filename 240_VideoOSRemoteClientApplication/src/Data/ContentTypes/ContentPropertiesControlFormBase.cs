using VideoOS.RemoteClient.Application.Data.OnScreenDisplay;
using VideoOS.RemoteClient.Application.UI.Common;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes
{
    /// <summary>
    /// Make sure all ContentPropertiesControl inherit from this.
    /// It handles some generic functions that are used on all pieces of UI.
    /// </summary>
    public class ContentPropertiesControlFormBase : UIComponentFormBase
    {
        /// <summary>
        /// Stays null unless the designer adds components; Dispose checks for that.
        /// </summary>
        private System.ComponentModel.Container components = null;
        static ContentPropertiesControlFormBase() {
        }

        /// <summary>
        /// Parameterless constructor for the designer; passes a null string resource manager to the
        /// base.
        /// </summary>
        public ContentPropertiesControlFormBase() : this(null)
        {
        }

        public ContentPropertiesControlFormBase(System.Resources.ResourceManager stringResourceManager) : base(stringResourceManager)
        {
            // This call is necessary to initialize the Form Components
            // Do not remove
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not when finalizing,
            // and the base is always called.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContentPropertiesControlFormBase));
            this.SuspendLayout();
            // 
            // ContentPropertiesControlFormBase
            // 
            this.Name = "ContentPropertiesControlFormBase";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }
        #endregion
    }
}
