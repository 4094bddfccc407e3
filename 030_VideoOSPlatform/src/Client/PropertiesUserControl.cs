namespace VideoOS.Platform.Client
{
    /// <summary>
    /// User controls that are used by configuration windows must be based on this class for objects to be initialized and handled correctly.
    /// </summary>
    public class PropertiesUserControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Called whenever the user control is used, after user control has been constructed. 
        /// 
        /// Should be used instead of the class constructor
        /// 
        /// This function should create the UI and enable logic that doesn't rely on the Item object being filled out.
        /// </summary>
        public virtual void Init()
        {
        }

        /// <summary>
        /// Called before user control will be deleted by the using object.
        /// 
        /// Can be used to release resources, but notice that user controls use quick disposal, so garbage collection may not occur soon enough to
        /// release resources needed by other items.
        /// </summary>
        public virtual void Close()
        {
        }

        /// <summary>
        /// Constructor class to be used by plugin framework.
        /// </summary>
        /// <remarks>
        /// Do not use this class directly. Only used by classes that inherit from this class
        /// </remarks>
        public PropertiesUserControl()
        {
        }

        /// <summary>
        /// Unused by the constructor; only fixes the designer size of 267 by 71.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PropertiesUserControl
            // 
            this.Name = "PropertiesUserControl";
            this.Size = new System.Drawing.Size(267, 71);
            this.ResumeLayout(false);

        }
    }
}
