using System.ComponentModel;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using VideoOS.Platform.Admin;

namespace VideoOS.Platform.UI
{
    /// <summary>
    /// Generic help panel aimed to be used within a ItemNodeUserControl.
    /// </summary>
    public partial class HelpUserControl : ItemNodeUserControl
    {
        /// <summary>
        /// Create a simple help panel with image, text header and a description.
        /// </summary>
        public HelpUserControl()
        {
            InitializeComponent();
        }      

        /// <summary>
        /// Create a help panel with image, text header and a description.
        /// </summary>
        /// <param name="image">Image shown on the left.</param>
        /// <param name="header">Text shown in top of panel.</param>
        /// <param name="description">Simple description text shown on right side of the panel.</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000")]
        public HelpUserControl(Image image, string header, string description)
        {
            InitializeComponent();

            // Goes through the Image setter, so a null image throws here.
            Image = image;
            labelHelpName.Text = header;
            // The text box fills the panel, which is anchored on all sides, so it grows with the
            // control.
            RichTextBox textBox = new RichTextBox
            {
                Location = new Point(0, 0),
                // Layout.
                Dock = DockStyle.Fill,
                Multiline = true,
                Text = description,
                Font = new Font("Verdana", 8, FontStyle.Regular, GraphicsUnit.Point, 0),
                BorderStyle = BorderStyle.None,
                ReadOnly = true,
                BackColor=Color.White
            };

            panelContent.Controls.Add(textBox);            
        }

        /// <summary>
        /// Create a help panel with image, text header and complex content using a UserControl to display information.
        /// </summary>
        /// <param name="image">Image shown on the left.</param>
        /// <param name="header">Text shown in top of panel.</param>
        /// <param name="userControl">A complex UserControl can be used to display information on the right side of the panel.</param>
        public HelpUserControl(Image image, string header, UserControl userControl)
        {
            InitializeComponent();

            Image = image;
            labelHelpName.Text = header;

            // Added beside any existing content; use the UserControl property to replace it
            // instead.
            panelContent.Controls.Add(userControl);
        }

        /// <summary>
        /// Image shown to the top left in the HelpUserControl.
        /// The image is funneled through a Bitmap to resize it to pictureBox.Width/Height.
        /// </summary>
        public Image Image
        {
            get { return pictureBoxIcon.Image; }
            set
            {
                // Images of exactly 32x32 are used as is; any other size is copied into a new
                // 32x32 Bitmap, which may stretch it.
                if (value.Width == 32 && value.Height == 32)
                    pictureBoxIcon.Image = value;
                else
                    pictureBoxIcon.Image = new Bitmap(value, new Size(32, 32));
            }
        }

        /// <summary>
        /// Simple help name shown in the top title label.
        /// </summary>
        public string HelpName
        {
            get { return labelHelpName.Text; }
            set { labelHelpName.Text = value; }
        }
        /// <summary>
        /// Replace the all content of the help control, with a new user control.
        /// </summary>
        public UserControl UserControl
        {
            set
            {
                // Removed controls are not disposed here.
                panelContent.Controls.Clear();
                panelContent.Controls.Add(value);
            }
        }
    }
}
