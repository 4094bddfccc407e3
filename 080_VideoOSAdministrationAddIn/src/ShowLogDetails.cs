/*
 * Builds a read-only dialog that shows every field of one grid row. The constructor only stores
 * the row, the two column keys, the layout and the image list. The Load handler then walks the
 * row's band columns and adds a caption label plus an icon or a text box for each one to logPanel,
 * stacking them 30 pixels apart. The log-level column comes first and is shown as an icon. Other
 * visible columns follow as single-line boxes. The description column comes last, in a multiline
 * box that fills the panel's remaining height.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.WpfControls;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Shows the log details form.
    /// </summary>
    public partial class ShowLogDetails : Form
    {
        /// <summary>
        /// Supplies both the cell values and the icon, and its Band.Columns decide which fields get
        /// controls.
        /// </summary>
        private readonly UltraGridRow dataRow;
        private readonly string descriptionColumnKey;
        private readonly string logLevelColumnKey;
        /// <summary>
        /// Only its first band is read, indexed by each column's Index, so its columns must line up
        /// with the row's band for captions to match.
        /// </summary>
        private readonly UltraGridLayout layout;
        /// <summary>
        /// May be null; the level picture box is then added without an image.
        /// </summary>
        private readonly ImageList imageList;

        /// <summary>
        /// Initializes a new instance of the <see cref="ShowLogDetails"/> class.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="descriptionColumnKey">The description column key.</param>
        /// <param name="logLevelColumnKey">The log level column key.</param>
        /// <param name="layout">The layout.</param>
        /// <param name="imageList">The image list.</param>
        public ShowLogDetails(UltraGridRow row, string descriptionColumnKey, string logLevelColumnKey, UltraGridLayout layout, ImageList imageList)
        {
            InitializeComponent();
            // Runs after InitializeComponent so these images replace the logo and background that
            // the designer loaded from resources.
            logoHorizontalResizable.Logo = OemResources.Instance.Manager.WizardSmallLogo;
            logoHorizontalResizable.BackgroundImage = OemResources.Instance.Manager.WizardSmallTopBar;
            dataRow = row;
            this.descriptionColumnKey = descriptionColumnKey;
            this.logLevelColumnKey = logLevelColumnKey;
            this.layout = layout;
            this.imageList = imageList;
        }

        private void ShowLogDetails_Load(object sender, EventArgs e)
        {
            // Top edge of the next row of controls; with a level column present, the level sits at
            // 10 and the first other field at 40.
            var startY = 10;

            // Show Log Level
            var logLevelColumn = dataRow.Band.Columns.Cast<UltraGridColumn>().FirstOrDefault(c => string.Equals(c.Key, logLevelColumnKey, StringComparison.OrdinalIgnoreCase));
            // Keys match case-insensitively; if no column matches, no icon row is drawn and the
            // first field starts at 10. This step does not check Hidden, so a hidden level column
            // is still shown.
            if (logLevelColumn != null)
            {
                logPanel.Controls.Add(GenerateNewKeyLabel(logLevelColumn, startY));
                logPanel.Controls.Add(GenerateNewKeyPictureBox(logLevelColumn, startY));
                startY += 30;
            }

            // Show the others
            UltraGridColumn descriptionColumn = null;
            // The level column is skipped here even when visible, so it never appears twice.
            foreach (var column in dataRow.Band.Columns)
            {
                // Skip hidden columns and the column identified as the log level
                if (column.Hidden || string.Equals(column.Key, logLevelColumnKey, StringComparison.OrdinalIgnoreCase))
                    continue;

                if (string.Equals(column.Key, descriptionColumnKey, StringComparison.OrdinalIgnoreCase))
                {
                    // Held back because its text box takes its height from the final startY, which
                    // is known only after all other rows are placed.
                    descriptionColumn = column;  // Needs to go last.
                }
                else
                {
                    logPanel.Controls.Add(GenerateNewKeyLabel(column, startY));
                    logPanel.Controls.Add(GenerateNewTextBox(column, startY, false));
                    startY += 30;
                }
            }
            if (descriptionColumn != null)
            {
                // Show the Description large textbox
                logPanel.Controls.Add(GenerateNewKeyLabel(descriptionColumn, startY));
                // Height is logPanel.Height minus startY minus 10, so with a 300-pixel panel and
                // startY of 100 the box is 190 high.
                logPanel.Controls.Add(GenerateNewTextBox(descriptionColumn, startY, true));
            }
        }

        private Label GenerateNewKeyLabel(UltraGridColumn column, int yPosition)
        {
            // Labels sit at x 10 in a fixed 180 by 13 box, so long captions are clipped rather
            // than pushing the value column at x 200.
            var lb = new Label
            {
                AutoSize = false,
                Location = new Point(10, yPosition),
                Name = column.Key,
                Size = new Size(180, 13),
                Text = string.Format(CultureInfo.CurrentCulture, LogResources.LogDetailsLabelFormat,
                    layout.Bands[0].Columns[column.Index].Header.Caption)
            };
            return lb;
        }

        private PictureBox GenerateNewKeyPictureBox(UltraGridColumn column, int yPosition)
        {
            var pictureBox = new PictureBox();
            pictureBox.AutoSize = false;
            pictureBox.Location = new Point(200, yPosition);
            pictureBox.Name = column.Key;
            pictureBox.Size = new Size(16, 16);
            if (imageList != null)
            {
                // The cell's Appearance.Image must hold an IconDefinition; its integer value is
                // used as the index into imageList.
                var icon = (IconDefinition)dataRow.Cells[column.Index].Appearance.Image;
                var image = imageList.Images[(int)icon];
                pictureBox.Image = image;
            }
            return pictureBox;
        }

        private TextBox GenerateNewTextBox(UltraGridColumn column, int yPosition, bool makeLarge)
        {
            var tb = new TextBox();
            tb.Location = new Point(200, yPosition);
            tb.Name = column.Key;
            tb.ReadOnly = true;
            if (makeLarge)
            {
                // Width leaves 220 pixels, the 200-pixel left offset plus a 20-pixel margin, so a
                // 500-wide panel gives a 280-wide box.
                tb.Size = new Size(logPanel.Width - 220, logPanel.Height - yPosition - 10);
                tb.BorderStyle = BorderStyle.Fixed3D;
                tb.Multiline = true;
                tb.ScrollBars = ScrollBars.Vertical;
            }
            else
            {
                // Single-line fields are 13 high with no border, so they read like labels but can
                // still be selected and copied.
                tb.Size = new Size(logPanel.Width - 220, 13);
                tb.BorderStyle = BorderStyle.None;
            }
            // The cell's Value must be non-null here, since ToString is called on it directly.
            tb.Text = dataRow.Cells[column.Index].Value.ToString();
            return tb;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // btnClose is also the form's Accept and Cancel button, so Enter and Escape reach the
            // same close.
            this.Close();
        }
    }
}
