/*
 * Shows an audio picture inside a content holder and, when asked, swaps it for a "not available"
 * message panel built at runtime. The constructor runs the designer layout first, then loads the
 * picture from an embedded resource. Clicks and double-clicks on either the form or the picture
 * are passed on through ClickEvent and DoubleClickEvent, with the form as sender. The message
 * panel is created at most once, registered with the theme controller and kept in step with theme
 * changes. Dispose removes that theme subscription only when the panel exists.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Data.OnScreenDisplay;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Controllers;
using System.Reflection;
using System.Resources;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.AudioContentType
{
    internal class AudioContentHolderForm : ContentHolderFormBase
    {
        private System.Windows.Forms.PictureBox _imagePictureBox;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Stays null until ShowAudioNotAvailable first runs. Its null state also tells Dispose
        /// whether a theme subscription has to be removed.
        /// </summary>
        private Panel _audioNoAvailablePanel;
        private Label _audioNotAvailableLabel;

        static AudioContentHolderForm() {
        }

        /// <summary>
        /// The base gets a ResourceManager for the string table named from the assembly's root name
        /// plus ".Data.ContentTypes.AudioContentType.resources.Strings", looked up in this
        /// assembly.
        /// </summary>
        public AudioContentHolderForm() : base(new System.Resources.ResourceManager(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".Data.ContentTypes.AudioContentType.resources.Strings", System.Reflection.Assembly.GetExecutingAssembly()))
        {
            // This call is necessary to initialize the Form Components
            // Do not remove
            InitializeComponent();

            // Any exception while reading or decoding the embedded audio.png is swallowed and the
            // picture box is hidden, so the form still opens without the picture.
            try
            {
                Assembly asem = Assembly.GetExecutingAssembly();
                AssemblyName assemName = asem.GetName();
                this._imagePictureBox.Image = Image.FromStream(asem.GetManifestResourceStream(assemName.Name + ".Data.ContentTypes.AudioContentType.resources.audio.png"));
                this._imagePictureBox.Visible = true;
            }
            catch (Exception)
            {
               this._imagePictureBox.Visible = false;
            }
        }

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

                // The panel doubles as the flag for the theme subscription, since both are created
                // together. Unsubscribing stops the theme controller's event from keeping a
                // reference to this form and calling into it after disposal.
                if (_audioNoAvailablePanel != null)
                {
                    Application.ControllerManager.ThemeController.ThemeChangedEvent -= new System.EventHandler<Controllers.Theme.ThemeChangedEventArgs>(ThemeController_ThemeChangedEvent);
                    this._audioNoAvailablePanel = null;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AudioContentHolderForm));
            this._imagePictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this._imagePictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _imagePictureBox
            // 
            resources.ApplyResources(this._imagePictureBox, "_imagePictureBox");
            this._imagePictureBox.BackColor = System.Drawing.Color.Black;
            this._imagePictureBox.Name = "_imagePictureBox";
            this._imagePictureBox.TabStop = false;
            this._imagePictureBox.Click += new System.EventHandler(this.AudioContentHolderForm_Click);
            this._imagePictureBox.DoubleClick += new System.EventHandler(this.AudioContentHolderForm_DoubleClick);
            // 
            // AudioContentHolderForm
            // 
            this.Controls.Add(this._imagePictureBox);
            this.Name = "AudioContentHolderForm";
            this.SizeChanged += new System.EventHandler(this.AudioContentHolderForm_SizeChanged);
            this.Click += new System.EventHandler(this.AudioContentHolderForm_Click);
            this.DoubleClick += new System.EventHandler(this.AudioContentHolderForm_DoubleClick);
            ((System.ComponentModel.ISupportInitialize)(this._imagePictureBox)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        public event EventHandler ClickEvent;
        /// <summary>
        /// Raises ClickEvent with this form as sender, so listeners see the form even when the
        /// click landed on the picture box.
        /// </summary>
        protected virtual void FireClickEvent(System.EventArgs e)
        {
            if (ClickEvent != null)
            {
                ClickEvent(this, e);
            }
        }

        public event EventHandler DoubleClickEvent;
        protected virtual void FireDoubleClickEvent(System.EventArgs e)
        {
            if (DoubleClickEvent != null)
            {
                DoubleClickEvent(this, e);
            }
        }

        /// <summary>
        /// Wired to both the form and the picture box, so a click on either raises the same
        /// ClickEvent.
        /// </summary>
        private void AudioContentHolderForm_Click(object sender, EventArgs e)
        {
            FireClickEvent(e);
        }

        private void AudioContentHolderForm_DoubleClick(object sender, EventArgs e)
        {
            FireDoubleClickEvent(e);
        }

        private void AudioContentHolderForm_SizeChanged(object sender, EventArgs e)
        {
            // Repositions only while the message panel is showing. For example, a form 200 pixels
            // high puts the label top at 150. The label's width follows the panel, which its
            // anchors stretch with the form.
            if (_audioNoAvailablePanel != null && _audioNoAvailablePanel.Visible)
            {
                if (this._audioNotAvailableLabel != null)
                {
                    _audioNotAvailableLabel.Location = new System.Drawing.Point(0, (int)((float)Height * .75));
                    _audioNotAvailableLabel.Width = _audioNoAvailablePanel.Width;
                }
            }
        }

        /// <summary>
        /// Hides the audio picture and builds the message panel on the first call only. Later calls
        /// keep the first message text, because the label text is set only when the label is
        /// created.
        /// </summary>
        internal void ShowAudioNotAvailable(string message)
        {
            _imagePictureBox.Visible = false;

            if (_audioNoAvailablePanel == null)
            {
                this._audioNoAvailablePanel = new System.Windows.Forms.Panel();
                this.SuspendLayout();

                this._audioNoAvailablePanel.Dock = System.Windows.Forms.DockStyle.None;
                // The panel is inset 16 pixels on every side, so it is 32 pixels smaller in each
                // direction. A 300x200 form gives a 268x168 panel at (16,16), and anchoring to all
                // four edges keeps that inset on resize.
                this._audioNoAvailablePanel.Location = new System.Drawing.Point(16, 16);
                this._audioNoAvailablePanel.Size = new System.Drawing.Size(this.Width - 32, this.Height - 32);
                this._audioNoAvailablePanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                _audioNoAvailablePanel.Margin = new System.Windows.Forms.Padding(3);

                System.Windows.Forms.PictureBox unknownPictureBox = new PictureBox();
                unknownPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                unknownPictureBox.Dock = DockStyle.Fill;

                this._audioNotAvailableLabel = new System.Windows.Forms.Label();
                this._audioNotAvailableLabel.BackColor = Color.Transparent;
                // The top is three quarters of the form height, not the panel height, so a
                // 200-pixel form puts the label at 150 inside the panel.
                this._audioNotAvailableLabel.Location = new System.Drawing.Point(0, (int)((float)Height * .75));
                this._audioNotAvailableLabel.Width = _audioNoAvailablePanel.Width;
                this._audioNotAvailableLabel.Height = 30;
                this._audioNotAvailableLabel.Text = message;
                this._audioNotAvailableLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;

                _audioNoAvailablePanel.Controls.Add(unknownPictureBox);
                _audioNoAvailablePanel.Controls.Add(_audioNotAvailableLabel);
                // The watermark picture box fills the panel, so the label is brought to the front
                // to draw over it.
                this._audioNotAvailableLabel.BringToFront();
                this.Controls.Add(_audioNoAvailablePanel);
                this.ResumeLayout();

                // Registration and subscription happen once, together with the panel. The
                // immediate update makes the watermark match the current theme before any theme
                // change arrives.
                Application.ControllerManager.ThemeController.AddWinFormControl(this._audioNoAvailablePanel);

                Application.ControllerManager.ThemeController.ThemeChangedEvent += new System.EventHandler<ThemeChangedEventArgs>(ThemeController_ThemeChangedEvent);
                UpdateUnknownViewPicture();
            }
        }

        private void ThemeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            UpdateUnknownViewPicture();
        }

        private void UpdateUnknownViewPicture()
        {
            if (_audioNoAvailablePanel != null)
            {
                foreach (Control control in _audioNoAvailablePanel.Controls)
                {
                    PictureBox pictureBox = control as PictureBox;
                    if (pictureBox != null)
                    {
                        // Themes other than Dark and Light leave the picture box's image
                        // unchanged.
                        switch (Application.ControllerManager.ThemeController.Theme)
                        {
                            case ThemeType.Dark:
                                {
                                    pictureBox.Image = OemResourceController.Instance.UnknownViewItemWatermarkImageDark;
                                    break;
                                }
                            case ThemeType.Light:
                                {
                                    pictureBox.Image = OemResourceController.Instance.UnknownViewItemWatermarkImageLight;
                                    break;
                                }
                        }
                    }
                }
            }
        }
    }
}
