using System.ComponentModel;
using System.Windows.Forms;

using VideoOS.RemoteClient.Application.Data.ContentTypes;


namespace VideoOS.RemoteClient.Plugin.Matrix
{
    /// <summary>
    /// Implements the very simple form that holds the content/the html browser.
    /// </summary>
    internal class MatrixContentHolderForm : ContentHolderFormBase
    {
        /// <summary>
        /// The base gets a resource manager for the plugin's string table, looked up by that name
        /// in this assembly.
        /// </summary>
        public MatrixContentHolderForm() : base(new System.Resources.ResourceManager("VideoOS.RemoteClient.Plugin.Matrix.resources.Strings", System.Reflection.Assembly.GetExecutingAssembly()))
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Done after InitializeComponent so the panel already exists when the form is handed
            // to the theme controller.
            Application.Application.ControllerManager.ThemeController.AddWinFormControl(this);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }



        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MatrixContentHolderForm));
            this._imageViewerControlPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // _imageViewerControlPanel
            // 
            this._imageViewerControlPanel.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this._imageViewerControlPanel, "_imageViewerControlPanel");
            this._imageViewerControlPanel.Name = "_imageViewerControlPanel";
            this._imageViewerControlPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(MatrixContentHolderForm_MouseClick);            
            this._imageViewerControlPanel.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.MatrixContentHolderForm_MouseDoubleClick);            
            // 
            // MatrixContentHolderForm
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this._imageViewerControlPanel);
            this.Name = "MatrixContentHolderForm";
            resources.ApplyResources(this, "$this");
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(MatrixContentHolderForm_MouseClick);            
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.MatrixContentHolderForm_MouseDoubleClick);            
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Stays null because the designer adds no components, so Dispose skips it.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Fires the click event.
        /// </summary>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        protected virtual void FireClickEvent(System.EventArgs e)
        {
            // Raised with the original MouseEventArgs as e, so handlers can cast it to read the
            // button and position.
            if (ClickEvent != null)
                ClickEvent.Invoke(this, e);
        }

        /// <summary>
        /// Fires the double-click event.
        /// </summary>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        protected virtual void FireDoubleClickEvent(System.EventArgs e)
        {
            if (DoubleClickEvent != null)
                DoubleClickEvent.Invoke(this, e);
        }

        /// <summary>
        /// Fires the right click event.
        /// </summary>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        protected virtual void FireRightClickEvent(System.EventArgs e)
        {
            if (RightClickEvent != null)
                RightClickEvent.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the mouse button is pressed over MatrixContentHolderForm.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A MouseEventArgs that contains event data.</param>
        private void MatrixContentHolderForm_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicks on both the panel and the bare form arrive here; middle and extra buttons
            // raise nothing.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
                FireClickEvent(e);

            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                FireRightClickEvent(e);
            }
        }
        
        /// <summary>
        /// Occurs when the MatrixContentHolderForm is double-clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">A MouseEventArgs that contains event data.</param>
        private void MatrixContentHolderForm_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double-click delivers MouseClick for the first click before this, so ClickEvent
            // handlers also see it.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
                FireDoubleClickEvent(e);

            // Intentionally no DoubleClickEvent for right mouse button
            
        }

        /// <summary>
        /// Occurs when the control is clicked.
        /// </summary>
        public event System.EventHandler ClickEvent;

        /// <summary>
        /// Occurs when the control is double-clicked.
        /// </summary>
        public event System.EventHandler DoubleClickEvent;

        /// <summary>
        /// Occurs when the control is right clicked.
        /// </summary>
        public event System.EventHandler RightClickEvent;

        /// <summary>
        /// Set the specified imageviewer control to the control
        /// </summary>
        /// <param name="imageViewerControl">The control to set</param>
        public void SetImageViewerControl(System.Windows.Forms.Control imageViewerControl)
        {
            // Any earlier viewer is removed first; passing null just empties the panel, and the
            // removed control is not disposed here.
            this._imageViewerControlPanel.Controls.Clear();
            if (imageViewerControl != null)
            {
                // Fill docking makes the viewer cover the panel and resize with it.
                imageViewerControl.Dock = System.Windows.Forms.DockStyle.Fill;
                this._imageViewerControlPanel.Controls.Add(imageViewerControl);
            }
        }

        private Panel _imageViewerControlPanel;
    }
}
