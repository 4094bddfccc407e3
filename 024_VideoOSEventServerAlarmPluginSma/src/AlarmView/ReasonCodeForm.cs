/*
 * Dialog that lets the user pick a reason code from a drop-down list and edit a comment, closing
 * with OK or Cancel through the buttons' DialogResult values. The caller constructs it, calls
 * SetReasonContent before showing it, and reads ReasonCode and Comment afterwards. Picking a
 * reason copies that entry's stored comment into the text box, and every text change recomputes
 * whether OK is enabled, so the two handlers together keep OK tied to the comment rule.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Dialog that asks for a reason code and (optional) comment.
    /// </summary>
    public class ReasonCodeForm : Form
    {
        private ReasonContent[] _reasonContent;
        private bool _commentRequired;
        private string _defaultCommentLabelText;
        private IContainer components;
        private ComboBox _reasonComboBox;
        private Label label1;
        private Label _commentLabel;
        private TextBox _commentTextBox;
        private Button _okButton;
        private Button _cancelButton;

        /// <summary>
        /// Constructor
        /// </summary>
        public ReasonCodeForm()
        {
            InitializeComponent();
            // Keeps the designer's label text so SetReasonContent can put it back when a later
            // call no longer requires a comment.
            _defaultCommentLabelText = _commentLabel.Text;
        }

        /// <summary>
        /// Configure dialog
        /// </summary>
        /// <param name="reasonContent">Reason codes to select from.</param>
        /// <param name="commentRequired">Must a comment be introduced?.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId="System.String.IndexOf(System.String,System.StringComparison)")] 
        public void SetReasonContent(ReasonContent[] reasonContent, bool commentRequired)
        {
            // don't allow OK before any comment is typed if comment is required
            _commentLabel.Text = commentRequired ? StringResources.AlarmReasonCommentRequired : _defaultCommentLabelText;
            _commentRequired = commentRequired;
            // When a comment is required OK starts disabled; only the TextChanged handler can
            // enable it again, once non-blank text is present.
            _okButton.Enabled = !_commentRequired;
            _reasonContent = reasonContent;
            _reasonComboBox.Items.Clear();
            if (_reasonContent != null && _reasonContent.Length > 0)
            {
                foreach (ReasonContent content in _reasonContent)
                {
                    // Items are added in array order, so a combo index equals the matching index
                    // in _reasonContent, which the selection handler relies on.
                    _reasonComboBox.Items.Add(content.ReasonCode);
                }

                // Moving from no selection to index 0 raises SelectedIndexChanged, which fills in
                // the first entry's comment; with null or empty content nothing is selected and
                // ReasonCode returns null.
                _reasonComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The selected reason code
        /// </summary>
        public String ReasonCode
        {
            get
            {
                return _reasonComboBox.SelectedItem as string;
            }
        }

        /// <summary>
        /// The entered comment
        /// </summary>
        public String Comment
        {
            get
            {
                // Surrounding whitespace is dropped, so "  late  " is returned as "late".
                return _commentTextBox.Text.Trim();
            }
        }
    
        private void _reasonComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // if no reason - erase comment and disable OK
            //
            if (_reasonComboBox.SelectedItem == null || (_reasonComboBox.SelectedItem as string) == "")
            {
                // Clearing the text can raise TextChanged, which may enable OK when no comment is
                // required; disabling OK on the next line, after that, keeps it off for an empty
                // reason.
                _commentTextBox.Text = "";
                _okButton.Enabled = false;
                return;
            }

            int index = _reasonComboBox.SelectedIndex;
            string comment = _reasonContent[index].Comment;
            // A null or empty stored comment becomes "", so with a required comment OK stays
            // disabled until the user types one.
            _commentTextBox.Text = (!String.IsNullOrEmpty(comment)) ? comment : "";
        }

        /// <summary>
        /// enable OK button if comment not empty
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _commentTextBox_TextChanged(object sender, EventArgs e)
        {
            // Trim makes whitespace-only text count as empty, so "   " keeps OK disabled when a
            // comment is required.
            _okButton.Enabled = (!_commentRequired || !String.IsNullOrEmpty(_commentTextBox.Text.Trim()));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize component
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]   
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReasonCodeForm));
            this._reasonComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this._commentLabel = new System.Windows.Forms.Label();
            this._commentTextBox = new System.Windows.Forms.TextBox();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _reasonComboBox
            // 
            resources.ApplyResources(this._reasonComboBox, "_reasonComboBox");
            this._reasonComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._reasonComboBox.FormattingEnabled = true;
            this._reasonComboBox.Name = "_reasonComboBox";
            this._reasonComboBox.SelectedIndexChanged += new System.EventHandler(this._reasonComboBox_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _commentLabel
            // 
            resources.ApplyResources(this._commentLabel, "_commentLabel");
            this._commentLabel.Name = "_commentLabel";
            // 
            // _commentTextBox
            // 
            resources.ApplyResources(this._commentTextBox, "_commentTextBox");
            this._commentTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._commentTextBox.Name = "_commentTextBox";
            this._commentTextBox.TextChanged += new System.EventHandler(this._commentTextBox_TextChanged);
            // 
            // _okButton
            // 
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._okButton.Name = "_okButton";
            this._okButton.UseVisualStyleBackColor = true;
            // 
            // _cancelButton
            // 
            resources.ApplyResources(this._cancelButton, "_cancelButton");
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.UseVisualStyleBackColor = true;
            //
            // ReasonCodeForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._commentTextBox);
            this.Controls.Add(this._commentLabel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._reasonComboBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReasonCodeForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Class represents a reason code and an associated comment.
    /// </summary>
    public class ReasonContent
    {
        /// <summary>
        /// Reason code
        /// </summary>
        public string ReasonCode { get; set; }

        /// <summary>
        /// Comment to associate with reason code
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="reasonCode">Reason code.</param>
        /// <param name="comment">The comment.</param>
        public ReasonContent(String reasonCode, String comment)
        {
            ReasonCode = reasonCode;
            Comment = comment;
        }
    }
}
