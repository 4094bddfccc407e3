using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace VideoOS.RemoteClient.Application.UI.Common
{
    /// <summary>
    /// Base user control for Windows Forms components; holds an optional string resource manager
    /// for subclasses.
    /// </summary>
    public class UIComponentFormBase : UserControl
    {
        /// <summary>
        /// Resource manager used for string resources
        /// </summary>
        protected ResourceManager _stringResourceManager;

        /// <summary>
        /// Constructor
        /// </summary>
        public UIComponentFormBase() : this((ResourceManager)null)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="stringResourceManager">Resource manager used for string resources</param>
        public UIComponentFormBase(ResourceManager stringResourceManager)
        {
            // The designer setup runs before the resource manager is stored, so it cannot read
            // strings from it.
            InitializeComponent();
            // May be null, always so when the parameterless constructor is used; callers of
            // StringResourceManager must allow for that.
            _stringResourceManager = stringResourceManager;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // UIComponentFormBase
            // 
            Name = "UIComponentFormBase";
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Contains the preferred size of the Size of the component
        /// </summary>
        public static Size PreferredSize => new(0, 0);

        /// <summary>
        /// Resource manager used for string resources
        /// </summary>
        public ResourceManager StringResourceManager => _stringResourceManager;
    }
}
