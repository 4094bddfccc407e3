/*
 * Displays a picture loaded from a file name and scaled into a PictureBox, or shows a localized
 * not-found message in a label when loading fails. The picture box, the label and the form itself
 * all route Click and DoubleClick to the same handlers. Those handlers re-raise them as ClickEvent
 * and DoubleClickEvent with the form as sender, so subscribers see one source wherever the user
 * clicks.
 */
using System;
using System.Text;
using System.Reflection;
using System.Resources;

using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ImageContentType
{
    /// <summary>
    /// Invisible window used for background color and empty ftm
    /// </summary>

    internal class ImageContentHolderForm : ContentHolderFormBase
    {
        private PictureBox _imagePictureBox;
        private Label _infoLabel;

        private System.ComponentModel.Container components = null;

        static ImageContentHolderForm()
        {
        }

        /// <summary>
        /// Strings such as ImageNotFoundText come from a resources file whose base name is the
        /// assembly name followed by this namespace path.
        /// </summary>
        public ImageContentHolderForm()
            : base(new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".Data.ContentTypes.ImageContentType.resources.Strings", Assembly.GetExecutingAssembly()))
        {
            InitializeComponent();
        }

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

        //Required by the Windows Form Designer
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the contents of this method with the code generator.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageContentHolderForm));
            this._imagePictureBox = new System.Windows.Forms.PictureBox();
            this._infoLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._imagePictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _imagePictureBox
            // 
            resources.ApplyResources(this._imagePictureBox, "_imagePictureBox");
            this._imagePictureBox.Name = "_imagePictureBox";
            this._imagePictureBox.TabStop = false;
            this._imagePictureBox.Click += new System.EventHandler(this.ImageContentHolderForm_Click);
            this._imagePictureBox.DoubleClick += new System.EventHandler(this.ImageContentHolderForm_DoubleClick);
            // 
            // _infoLabel
            // 
            resources.ApplyResources(this._infoLabel, "_infoLabel");
            this._infoLabel.Name = "_infoLabel";
            this._infoLabel.Click += new System.EventHandler(this.ImageContentHolderForm_Click);
            this._infoLabel.DoubleClick += new System.EventHandler(this.ImageContentHolderForm_DoubleClick);
            // 
            // ImageContentHolderForm
            // 
            this.Controls.Add(this._infoLabel);
            this.Controls.Add(this._imagePictureBox);
            this.Name = "ImageContentHolderForm";
            this.Click += new System.EventHandler(this.ImageContentHolderForm_Click);
            this.DoubleClick += new System.EventHandler(this.ImageContentHolderForm_DoubleClick);
            ((System.ComponentModel.ISupportInitialize)(this._imagePictureBox)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region embedded event support
        public event System.EventHandler ClickEvent;

        protected virtual void FireClickEvent(System.EventArgs e)
        {
            if (ClickEvent != null)
            {
                ClickEvent(this, e);
            }
        }

        public event System.EventHandler DoubleClickEvent;

        protected virtual void FireDoubleClickEvent(System.EventArgs e)
        {
            if (DoubleClickEvent != null)
            {
                DoubleClickEvent(this, e);
            }
        }
        #endregion

        /// <summary>
        /// Write-only. Any exception from loading, such as a missing or unreadable file, swaps the
        /// picture for the label and leaves the previous image in the picture box.
        /// </summary>
        public string ImageFileName
        {
            set
            {
                try
                {
                    _imagePictureBox.Image = System.Drawing.Image.FromFile(value);
                    _infoLabel.Visible = false;
                    _imagePictureBox.Visible = true;
                }
                catch (System.Exception)
                {
                    // The resource text is a format string whose first argument receives the file
                    // name.
                    _infoLabel.Text = String.Format(_stringResourceManager.GetString("ImageNotFoundText"), value);
                    _infoLabel.Visible = true;
                    _imagePictureBox.Visible = false;
                }
            }
        }

        /// <summary>
        /// True selects Zoom, which scales to fit while keeping proportions; false stretches the
        /// image to fill the box exactly.
        /// </summary>
        public bool MainTainImageAspectRatio
        {
            set
            {
                if (value)
                    _imagePictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                else
                    _imagePictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            }
        }


        private void ImageContentHolderForm_Click(object sender, System.EventArgs e)
        {
            FireClickEvent(e);
        }

        private void ImageContentHolderForm_DoubleClick(object sender, System.EventArgs e)
        {
            FireDoubleClickEvent(e);
        }

        /// <summary>
        /// Moves keyboard focus to the picture box, which has TabStop off and so is not reached by
        /// tabbing.
        /// </summary>
        internal void ResetFocus()
        {
            if (_imagePictureBox != null)
                _imagePictureBox.Focus();
        }
    }
}
