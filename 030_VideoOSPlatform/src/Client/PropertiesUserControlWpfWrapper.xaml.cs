using VideoOS.Platform.UI;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// User controls that are used by configuration windows must be based on this class for objects to be initialized and handled correctly.
    /// </summary>
    partial class PropertiesUserControlWpfWrapper : PropertiesWpfUserControl
    {
        /// <summary>
        /// Kept so Init and Close can be forwarded to the hosted Windows Forms panel.
        /// </summary>
        private PropertiesUserControl _winFormsControl;

        /// <summary>
        /// Constructor class to be used by plugin framework do not use this class directly. Only used by classes that inherit from this class
        /// </summary>
        /// <remarks>Do not use this class directly. Only used by classes that inherit from this class</remarks>
        public PropertiesUserControlWpfWrapper()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Content of child host set by wrapper.
        /// </summary>
        public PropertiesUserControl WinFormsControl
        {
            set
            {
                this._winFormsControl = value;
                // The WinForms host takes the panel's height before the panel is docked to fill
                // it, so the panel's designed height is kept.
                _childHost.Height = _winFormsControl.Height;
                _winFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;
                // Assumes a non-null value; null throws on the Height read.
                _childHost.Child = value;
            }
        }

        /// <summary>
        /// Called whenever the user control is used, after user control has been constructed. 
        /// 
        /// Should be used instead of the class constructor
        /// 
        /// This function should create the UI and enable logic that doesn't rely on the Item object being filled out.
        /// </summary>
        public override void Init()
        {
            // Init is forwarded only after WinFormsControl has been set; otherwise only the base
            // runs.
            if (_winFormsControl != null)
            {
                _winFormsControl.Init();
            }
            base.Init();
        }

        /// <summary>
        /// Called before user control will be deleted by the using object.
        /// 
        /// Can be used to release resources, but notice that user controls use quick disposal, so garbage collection may not occur soon enough to
        /// release resources needed by other items.
        /// </summary>
        public override void Close()
        {
            // Detaching the child before disposing the host keeps the panel from being disposed
            // with the host, so its own Close runs on a live control.
            _childHost.Child = null;
            _childHost.Dispose();
            if (_winFormsControl != null)
            {
                _winFormsControl.Close();
                _winFormsControl.Dispose();
                // Cleared so a second Close skips the panel; _childHost is still disposed again.
                _winFormsControl = null;
            }
            base.Close();
        }
    }
}
