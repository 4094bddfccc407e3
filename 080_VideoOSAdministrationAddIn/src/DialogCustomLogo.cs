/*
 * Dialog for choosing, previewing and clearing a logo that is held as a base64 string of the image
 * file's raw bytes. SetLogo loads an existing string, the Import button reads a file with an
 * allowed extension no larger than MaxLogoSize, and Clear empties both the picture and the string;
 * ChosenImage returns whichever string is current. A loaded image is kept unscaled in
 * _originalImage, and the SizeChanged handler draws a copy scaled to fit the picture box with its
 * aspect ratio kept. Both load paths call that handler themselves so the first display is scaled
 * too.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn
{
    public class DialogCustomLogo : System.Windows.Forms.Form
    {
        /// <summary>
        /// Limit in bytes on the file's contents, checked before the image is decoded.
        /// </summary>
        private const int MaxLogoSize = 512000; // 512 Kb

        /// <summary>
        /// Unscaled image that every resize redraws from, so repeated resizing never scales an
        /// already scaled bitmap.
        /// </summary>
        private Image _originalImage = null;
        /// <summary>
        /// Empty means no logo is chosen; this is the value ChosenImage hands back.
        /// </summary>
        private string _selectedBase64EncodedImage = String.Empty;

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraButton cmdCancel;
        private Infragistics.Win.Misc.UltraButton cmdOK;
        private System.Windows.Forms.GroupBox groupBox1;
        private Infragistics.Win.Misc.UltraButton cmdImport;
        private System.Windows.Forms.PictureBox picBoxLogo;
        private Infragistics.Win.Misc.UltraButton cmdClear;


        /// <summary>
        /// This constructor is a window used to choose the Custom Logo
        /// </summary>
        public DialogCustomLogo()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        // Handle the clearing of the logo
        private void cmdClear_Click(object sender, EventArgs e)
        {
            // Only the picture and the string are cleared; with no picture set, the resize handler
            // does nothing and _originalImage is not used.
            picBoxLogo.Image = null;

            _selectedBase64EncodedImage = String.Empty;
        }

        /// <summary>
        /// Sets the logo to indicate the current logo.
        /// </summary>
        /// <param name="base64EncodedImage"></param>
        public void SetLogo(string base64EncodedImage)
        {
            if (!String.IsNullOrEmpty(base64EncodedImage))
            {
                // The string is stored before decoding, so ChosenImage returns it even if the
                // decoding below throws and the picture is left as it was.
                _selectedBase64EncodedImage = base64EncodedImage;

                try
                {
                    using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(_selectedBase64EncodedImage)))
                    using (Image img = Image.FromStream(ms))
                    {
                        // Image.FromStream needs its stream for the image's whole lifetime, so a
                        // Bitmap copy is taken before both usings dispose the stream and the
                        // source image.
                        picBoxLogo.Image = new Bitmap(img);
                    }

                    // _originalImage must be set before the resize handler runs, because that
                    // handler scales from it.
                    _originalImage = picBoxLogo.Image;

                    // Just kick off the event again...
                    DialogCustomLogo_SizeChanged(this, new EventArgs());
                }
                catch
                {
                }
            }
            else // If setting the image to an empty string or null then just reset things.
            {
                _selectedBase64EncodedImage = String.Empty;
                picBoxLogo.Image = null;
            }
        }

        /// <summary>
        /// The selected Custom Logo
        /// </summary>
        public string ChosenImage
        {
            get { return _selectedBase64EncodedImage; }
        }

        // Handles the click event of the Import button.
        private void cmdImport_Click(object sender, EventArgs e)
        {
            // Extensions are upper case because the chosen file's extension is upper-cased before
            // the lookup below.
            List<string> validExtensions = new List<string> { "BMP", "JPG", "JPEG", "JPE", "JFIF", "GIF", "PNG", "TIF", "TIFF" };

            // Open file dialog for filtering image files
            using (var openFileDialog = new OpenFileDialog())
            {
                openFileDialog.CheckFileExists = true;
                openFileDialog.FilterIndex = 2;
                openFileDialog.RestoreDirectory = true;

                StringBuilder sb = new StringBuilder();

                // Builds the filter pattern "*.BMP;*.JPG;…;*.TIFF", removing the trailing
                // semicolon.
                validExtensions.ForEach(s => sb.Append($"*.{s};"));
                sb.Remove(sb.Length - 1, 1);
                var filter = sb.ToString();

                sb.Clear();
                // Builds the readable list "*.BMP, *.JPG, …" shown in the filter's description,
                // removing the trailing comma and space.
                validExtensions.ForEach(s => sb.Append($"*.{s}, "));
                sb.Remove(sb.Length - 2, 2);

                var extMessage = sb.ToString();

                // Now build the dialog filter
                openFileDialog.Filter = String.Format(CultureInfo.InvariantCulture, "{0} ({1})|{2}", AddInResources.ImageFiles, extMessage, filter);

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // Make sure that the choosen file is a correct extension.
                        var extension = Path.GetExtension(openFileDialog.SafeFileName);
                        // For "logo.png" the extension ".png" becomes "PNG", which is in the list.
                        extension = extension.TrimStart('.');
                        extension = extension.ToUpperInvariant();
                        if (!validExtensions.Contains(extension))
                        {
                            // The error message lists the extensions without the "*." prefix.
                            sb.Clear();
                            validExtensions.ForEach(s => sb.Append($"{s}, "));
                            sb.Remove(sb.Length - 2, 2);
                            extMessage = sb.ToString();

                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                                                    string.Format(CultureInfo.InvariantCulture, ClientProfileResources.ErrorCustomLogoWrongExtention, extMessage),
                                                    this);
                            return;
                        }

                        // Only a FileStream result is read; any other stream type leaves the
                        // dialog unchanged with no message.
                        var file = openFileDialog.OpenFile() as FileStream;
                        if (file != null)
                        {
                            using (file)
                            {
                                using (var ms = new MemoryStream())
                                {
                                    file.CopyTo(ms);
                                    byte[] fileContents = ms.ToArray();
                                    // The size is checked on the raw file bytes; those same bytes
                                    // become the stored base64 string, so the file is kept as it
                                    // was and not re-encoded from the bitmap.
                                    if (fileContents.Length <= MaxLogoSize) // If the image is smaller than allowed then accept it.
                                    {
                                        // The stream is rewound because CopyTo left its position
                                        // at the end.
                                        ms.Position = 0;
                                        using (Image img = Image.FromStream(ms))
                                        {
                                            picBoxLogo.Image = new Bitmap(img);
                                        }
                                        _selectedBase64EncodedImage = Convert.ToBase64String(fileContents);
                                        _originalImage = picBoxLogo.Image;

                                        // Just kick off the event again...
                                        DialogCustomLogo_SizeChanged(sender, e);
                                    }
                                    else // If image is too large then show message
                                    {
                                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                                                                 ClientProfileResources.ErrorCustomLogoToLarge,
                                                                 this);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure while opening, reading or decoding the file is shown as an
                        // error, and the previous logo is kept.
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName,
                                                 string.Format(CultureInfo.CurrentCulture, ClientProfileResources.ErrorCustomLogoUnknownError, ex.Message),
                                                 this);
                    }
                }
            }
        }

        // Handles anchoring of the image being shown.
        private void DialogCustomLogo_SizeChanged(object sender, EventArgs e)
        {
            if (picBoxLogo.Image != null)
            {
                // Aspect ratios are width divided by height; for example a 200x100 image has 2.0.
                double originalImageAspect = (double)_originalImage.Size.Width / _originalImage.Size.Height;
                double newImageAspect = (double)picBoxLogo.Size.Width / picBoxLogo.Size.Height;

                // this is the base image that is used.  This should not be scaled except to fill the PictureBox
                using (Bitmap tempImage = new Bitmap(_originalImage))
                {
                    Bitmap newImage;
                    // The new image is oriented by width and needs to be anchored in height
                    if (newImageAspect > originalImageAspect)
                    {
                        // Box wider than the image: height fills the box and width follows; a
                        // 300x100 box with a 2.0 image gives a 200x100 bitmap.
                        newImage = new Bitmap((int)(picBoxLogo.Size.Height * originalImageAspect), picBoxLogo.Size.Height);
                    }
                    else // Image is oriented be height and needs to be anchored by width.
                    {
                        // Box no wider than the image: width fills the box and height follows; a
                        // 100x100 box with a 2.0 image gives height 100 / 2.0 = 50.
                        double factor = picBoxLogo.Size.Width / originalImageAspect;

                        newImage = new Bitmap(picBoxLogo.Size.Width, (int)factor);
                    }

                    Graphics g = Graphics.FromImage(newImage);

                    g.DrawImage(tempImage, 0, 0, newImage.Width, newImage.Height);
                    // The scaled bitmap replaces only the shown image; _originalImage keeps the
                    // source for the next resize.
                    picBoxLogo.Image = newImage;
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Child components are disposed only on an explicit Dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogCustomLogo));
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            this.cmdOK = new Infragistics.Win.Misc.UltraButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cmdImport = new Infragistics.Win.Misc.UltraButton();
            this.cmdClear = new Infragistics.Win.Misc.UltraButton();
            this.picBoxLogo = new System.Windows.Forms.PictureBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdCancel
            // 
            resources.ApplyResources(this.cmdCancel, "cmdCancel");
            this.cmdCancel.DialogResult = DialogResult.Cancel;
            this.cmdCancel.Name = "cmdCancel";
            // 
            // cmdOK
            // 
            resources.ApplyResources(this.cmdOK, "cmdOK");
            this.cmdOK.DialogResult = DialogResult.OK;
            this.cmdOK.Name = "cmdOK";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.cmdImport);
            this.groupBox1.Controls.Add(this.cmdClear);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // cmdImport
            // 
            resources.ApplyResources(this.cmdImport, "cmdImport");
            this.cmdImport.Name = "cmdImport";
            this.cmdImport.Click += new System.EventHandler(this.cmdImport_Click);
            // 
            // cmdClear
            // 
            resources.ApplyResources(this.cmdClear, "cmdClear");
            this.cmdClear.Name = "cmdClear";
            this.cmdClear.Click += new System.EventHandler(this.cmdClear_Click);
            // 
            // picBoxLogo
            // 
            resources.ApplyResources(this.picBoxLogo, "picBoxLogo");
            this.picBoxLogo.BackColor = SystemColors.ActiveBorder;
            this.picBoxLogo.BorderStyle = BorderStyle.Fixed3D;
            this.picBoxLogo.Name = "picBoxLogo";
            this.picBoxLogo.TabStop = false;
            // 
            // DialogCustomLogo
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.picBoxLogo);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOK);
            this.Name = "DialogCustomLogo";
            this.ShowIcon = false;
            this.SizeChanged += new System.EventHandler(this.DialogCustomLogo_SizeChanged);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxLogo)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
