using System.Windows.Forms;
using System.Drawing;
using System.Resources;

namespace VideoOS.Central.Client.TitleBar
{
    /// <summary>
    /// Double-buffered base control that keeps an optional string resource manager for subclasses.
    /// </summary>
    public class UIComponentFormBase : System.Windows.Forms.UserControl
    {
        protected System.Resources.ResourceManager _stringResourceManager = null;

        static UIComponentFormBase()
        {
        }

        /// <summary>
        /// Chains with null, so StringResourceManager may be null.
        /// </summary>
        public UIComponentFormBase() : this(null)
        {
        }

        public UIComponentFormBase(System.Resources.ResourceManager stringResourceManager)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            _stringResourceManager = stringResourceManager;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UIComponentFormBase
            // 
            this.DoubleBuffered = true;
            this.Name = "UIComponentFormBase";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Static and 0x0; PanelControlFormBase hides it with its own value, so which one is used
        /// depends on the declared type named.
        /// </summary>
        public static System.Drawing.Size PreferredSize
        {
            get
            {
                return new System.Drawing.Size(0, 0);
            }
        }

        public System.Resources.ResourceManager StringResourceManager
        {
            get
            {
                return _stringResourceManager;
            }
        }

    }
}
