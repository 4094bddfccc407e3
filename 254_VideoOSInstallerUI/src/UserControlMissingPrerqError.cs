/*
 * Shows a message line above a two-column table that lists missing prerequisites, each optionally
 * paired with a "more info" link. The constructor moves the table below the message label.
 * SetMissingPrerequisites rebuilds the rows from a name-to-URL dictionary. Clicking a link hands
 * the URL kept in its Tag to Process.Start and logs any failure.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Installer.Logging;

namespace VideoOS.Installer.UI
{
    public partial class UserControlMissingPrerqError : UserControl
    {
        public UserControlMissingPrerqError()
        {
            this.InitializeComponent();
            this.messageLabel.Text = Properties.Resources.ErrorMessage_PrerequisitesRequiredLabelSubLine;
            // The table takes the height left under the label plus an 18-pixel gap; with the
            // designer sizes (control 258 high, label 15 high) it becomes 258 - 33 = 225 pixels
            // tall and is placed at y = 33.
            this.tableLayoutPanel1.Size = new Size(this.Width, this.Size.Height - (this.messageLabel.Size.Height + 18));
            this.tableLayoutPanel1.Location = new Point(0, this.messageLabel.Size.Height + 18);
        }

        public void SetMissingPrerequisites(Dictionary<string, string> missingPrerequisites)
        {
            // Layout is suspended while rows are rebuilt and resumed at the end, so the table lays
            // out once instead of after every Add.
            this.SuspendLayout();
            this.tableLayoutPanel1.Controls.Clear();
            int numCell = 0;
            // Each entry fills one row: the key as plain text in column 0 and, only when the value
            // is not null, a link in column 1; a null value leaves column 1 empty.
            foreach (KeyValuePair<string, string> kvp in missingPrerequisites)
            {
                Label label = this.CreateLabel(kvp.Key);
                this.tableLayoutPanel1.Controls.Add(label, 0, numCell);

                if (kvp.Value != null)
                {
                    LinkLabel linkLabel = this.CreateLinkLabel(kvp.Value);
                    this.tableLayoutPanel1.Controls.Add(linkLabel, 1, numCell);
                }

                ++numCell;
            }

            // A blank label is added in the row after the last entry; with an empty dictionary it
            // lands in row 0.
            Label emptyLable = this.CreateLabel(string.Empty);
            this.tableLayoutPanel1.Controls.Add(emptyLable, 0, numCell);

            // Every existing row style, including the three 242-pixel rows from the designer, is
            // forced to a fixed 20 pixels.
            foreach (RowStyle style in this.tableLayoutPanel1.RowStyles)
            {
                style.SizeType = SizeType.Absolute;
                style.Height = 20f;
            }

            this.ResumeLayout();
        }

        private Label CreateLabel(string text)
        {
            return new Label()
            {
                Anchor = AnchorStyles.Bottom | AnchorStyles.Left,
                Text = text,
                TextAlign = ContentAlignment.BottomLeft,
                Dock = DockStyle.Bottom,
                AutoSize = true,
                Font = new Font("Arial", 9)
            };
        }

        /// <summary>
        /// The visible text is always the same resource string; the URL travels only in Tag, which
        /// MoreInfo_Click reads back.
        /// </summary>
        private LinkLabel CreateLinkLabel(string link)
        {
            LinkLabel linkLabel = new LinkLabel()
            {
                TextAlign = ContentAlignment.BottomLeft,
                Anchor = AnchorStyles.Bottom | AnchorStyles.Left,
                Text = Properties.Resources.ErrorMessage_PrerequisitesRequiredMoreInfo,
                Font = new Font("Arial", 9),
                Dock = DockStyle.Bottom,
                Tag = link
            };

            linkLabel.LinkClicked += MoreInfo_Click;
            return linkLabel;
        }

        private void MoreInfo_Click(object sender, EventArgs e)
        {
            var linkLabel = sender as LinkLabel;
            if (linkLabel != null)
            {
                // Exceptions from starting the URL are logged and swallowed, so a launch failure
                // leaves the page running.
                var url = linkLabel.Tag.ToString();
                if (!string.IsNullOrEmpty(url))
                {
                    try
                    {
                        Process.Start(url);
                    }
                    catch (Exception ex)
                    {
                        LogManager.Write(ex);
                    }
                }
            }
        }
    }
}
