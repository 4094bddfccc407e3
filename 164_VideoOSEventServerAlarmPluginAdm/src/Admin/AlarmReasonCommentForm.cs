/*
 * A modal dialog whose Comment property reads and writes its text box, with OK and Cancel buttons
 * that set the DialogResult.
 */
using System;
using System.Windows.Forms;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    public partial class AlarmReasonCommentForm : Form
    {
        public String Comment
        {
            get => commentTextBox.Text;
            set => commentTextBox.Text = value;
        }

        public AlarmReasonCommentForm()
        {
            InitializeComponent();
        }
    }
}
