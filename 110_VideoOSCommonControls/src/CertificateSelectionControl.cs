/*
 * Implements a WinForms control that lets the user switch encryption on or off and pick one
 * certificate, and keeps all of its state in a CertificateSelectionControlViewModel. Every change
 * writes into the view model first, whether it comes from a property setter or a UI event.
 * UpdateViewModelState then pushes the view model back into the check box, buttons and text box.
 * The IsUpdatingModel flag stops that push from coming back through the CheckedChanged handler.
 * Only user actions raise SelectionChanged, which carries the current validity. The encryption
 * check box is made taller to fit its wrapped text after load, on resize, when its text is set and
 * when resources are reloaded.
 */
namespace VideoOS.Common.Controls
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Security.Cryptography.X509Certificates;
    using System.Windows.Forms;
    using VideoOS.Common.Controls.Properties;
    using VideoOS.Common.Integration;

    public class CertificateSelectionControl : UserControl
    {
        /// <summary>
        /// Built by a field initializer, so the certificate store is read once per control, before
        /// the constructor body and InitializeComponent run.
        /// </summary>
        private readonly CertificateSelectionControlViewModel _viewModel = new CertificateSelectionControlViewModel();
        /// <summary>
        /// Stays zero until OnLoad records the laid-out height, and AdjustCheckBoxHeight does
        /// nothing while it is zero.
        /// </summary>
        private int initialEncryptionCheckBoxHeight;
        /// <summary>
        /// Custom check box text. While this is null or empty, ReloadResources restores the text
        /// from resources.
        /// </summary>
        private string _encryptionCheckBoxText;
        private IContainer components;
        private CheckBox encryptionCheckBox;
        private Button certificateDetailsButton;
        private Button selectCertificateButton;
        private TextBox selectedCertificateDisplayNameTextBox;
        private TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// The currently selected certificate selection.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CertificateSelection2 CertificateSelection
        {
            get => _viewModel.CertificateSelection;

            set
            {
                // Rejected here as well as in the view model. CertificateSelection2.NoSelection is
                // the value that represents an empty choice.
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                // A selection set from code refreshes the UI but does not raise SelectionChanged.
                _viewModel.CertificateSelection = value;
                UpdateViewModelState();
            }
        }

        /// <summary>
        /// Indicates whether encryption is enabled, the value is set to true as default.
        /// </summary>
        public bool EncryptionEnabled
        {
            get => _viewModel.EncryptionCheckBoxChecked;
            set
            {
                // Also refreshes the UI without raising SelectionChanged. The CheckedChanged that
                // this causes is ignored because UpdateViewModelState sets IsUpdatingModel first.
                _viewModel.EncryptionCheckBoxChecked = value;
                UpdateViewModelState();
            }
        }

        /// <summary>
        /// Indicates whether the current selection state is valid, or if it requires further input from the user before it can be committed.
        ///
        /// For instance:
        /// If no certificate is selected, then encryption is disabled.
        /// If encryption is enabled, then the selected certificate must be valid.
        /// </summary>
        [Browsable(false)]
        public bool IsSelectionValid => _viewModel.IsSelectionValid;

        /// <summary>
        /// Occurs when the selection has changed
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public CertificateSelectionControl()
        {
            InitializeComponent();
            // Pushes the view model's starting state into the child controls. That state is
            // encryption on and nothing selected, so the select button is enabled, the details
            // button is disabled and the text box shows the no-selection text.
            UpdateViewModelState();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Taken after load so it is the laid-out one-line height, and taken before the first
            // adjustment changes it. All later wrap calculations scale from this value.
            initialEncryptionCheckBoxHeight = encryptionCheckBox.Height;
            AdjustCheckBoxHeight(encryptionCheckBox, initialEncryptionCheckBoxHeight);
        }

        public void ReloadResources()
        {
            // Re-reads the localized texts for the current UI culture.
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CertificateSelectionControl));

            // don't reload text from resources if a custom text has been set
            if (string.IsNullOrEmpty(EncryptionCheckBoxText))
            {
                encryptionCheckBox.Text = resources.GetString("encryptionCheckBox.Text");
            }

            AdjustCheckBoxHeight(encryptionCheckBox, initialEncryptionCheckBoxHeight);

            certificateDetailsButton.Text = resources.GetString("certificateDetailsButton.Text");
            selectCertificateButton.Text = resources.GetString("selectCertificateButton.Text");

            // Refreshes the text box as well, because its placeholder texts also come from
            // resources.
            UpdateViewModelState();
        }

        private void CertificateSelectionControl_Resize(object sender, System.EventArgs e)
        {
            AdjustCheckBoxHeight(encryptionCheckBox, initialEncryptionCheckBoxHeight);
        }

        private static void AdjustCheckBoxHeight(CheckBox checkBox, int initialHeight)
        {
            // Before OnLoad there is no one-line height to scale from, so the current height is
            // left alone.
            if (initialHeight == 0)
            {
                return;
            }

            using (var g = checkBox.CreateGraphics())
            {
                var size = g.MeasureString(checkBox.Text, checkBox.Font);
                // Estimates wrapped lines as the measured text width plus 10 pixels, divided by
                // the box width and rounded up. For example, text 250 px wide in a 120 px box
                // gives 260 / 120 = 2.17, which rounds up to 3 lines.
                var lineCount = (int)Math.Ceiling((size.Width + 10d) / checkBox.Width);
                // Each line adds initialHeight minus 2 pixels, plus 2 pixels once. With
                // initialHeight 17 and 3 lines the height becomes 3 * 15 + 2 = 47.
                checkBox.Height = lineCount * (initialHeight - 2) + 2;
            }
        }

        /// <summary>
        /// Update control state based on the internal view model
        /// </summary>
        private void UpdateViewModelState()
        {
            // Prevents re-entry: setting encryptionCheckBox.Checked below raises CheckedChanged,
            // and that handler returns early while this flag is set.
            if (IsUpdatingModel)
            {
                return;
            }
            // The finally block clears the flag even if SelectedCertificateDisplayName throws, so
            // later updates are not locked out.
            try
            {
                IsUpdatingModel = true;
                SuspendLayout();
                encryptionCheckBox.Checked = _viewModel.EncryptionCheckBoxChecked;
                // The details button needs a found certificate as well as encryption on. The
                // select button needs only encryption on.
                certificateDetailsButton.Enabled = _viewModel.CertificateDetailsButtonEnabled;
                selectCertificateButton.Enabled = _viewModel.SelectCertificateButtonEnabled;
                selectedCertificateDisplayNameTextBox.Text = SelectedCertificateDisplayName;
                ResumeLayout();
            }
            finally
            {
                IsUpdatingModel = false;
            }
        }

        private void encryptionCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            // Skips changes made by UpdateViewModelState itself, so only a user click reaches
            // SelectionChanged.
            if (IsUpdatingModel)
            {
                return;
            }
            _viewModel.EncryptionCheckBoxChecked = encryptionCheckBox.Checked;
            UpdateViewModelState();
            // Validity is read after the update. For example, unchecking the box makes the
            // selection valid whatever certificate is chosen.
            OnSelectionChanged(new SelectionChangedEventArgs(_viewModel.IsSelectionValid));
        }

        /// <summary>
        /// The text that will be displayed beside of the Encryption Checkbox.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("Text shown for the 'Enable encryption' check box")]
        [Category("Appearance")]
        [Localizable(true)]
        public string EncryptionCheckBoxText
        {
            get => _encryptionCheckBoxText;
            set
            {
                // Stores the custom text and shows it at once. An empty value also empties the box
                // now and lets ReloadResources restore the resource text later.
                encryptionCheckBox.Text = _encryptionCheckBoxText = value;
                AdjustCheckBoxHeight(encryptionCheckBox, initialEncryptionCheckBoxHeight);
            }
        }

        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
        {
            // Height is the padding plus two rows: the check box row and the button row, each with
            // its margins. Width passes through unchanged, so the control grows only vertically as
            // the check box wraps.
            return new System.Drawing.Size(proposedSize.Width, Padding.Top
                + encryptionCheckBox.Margin.Top + encryptionCheckBox.Height + encryptionCheckBox.Margin.Bottom
                + certificateDetailsButton.Margin.Top + certificateDetailsButton.Height + certificateDetailsButton.Margin.Bottom
                + Padding.Bottom
            );
        }

        /// <summary>
        /// Flag indicating internal state is being updated - to avoid triggering events while updating model.
        /// </summary>
        private bool IsUpdatingModel { get; set; }

        private void certificateDetailsButton_Click(object sender, EventArgs e)
        {
            // SelectedCertificateData is null when nothing is selected or the hash matches no
            // loaded certificate. The button is disabled in both cases.
            if (_viewModel.SelectedCertificateData != null)
            {
                // Display the certificate in a new window
                X509Certificate2UI.DisplayCertificate(_viewModel.SelectedCertificateData.Certificate, this.Handle);
            }
        }

        /// <summary>
        /// Offers only the view model's filtered certificates, and the user can pick at most one.
        /// </summary>
        private void selectCertificateButton_Click(object sender, EventArgs e)
        {
            // Select the certificate using the built-in windows selection UI 
            X509Certificate2Collection selectedCertificates = X509Certificate2UI.SelectFromCollection(
                GetAvailableCertificatesToDisplay(),
                Resources.CertificateSelectionControl_ChooseCertificateWindowTitle,
                Resources.CertificateSelectionControl_ChooseCertificateWindowMessage,
                X509SelectionFlag.SingleSelection,
                this.Handle
            );

            // If the user cancels the dialog, the collection is empty and the earlier selection is
            // kept.
            if (selectedCertificates.Count == 0)
            {
                return;
            }
            else
            {
                // Replacing the selection clears the view model's cached lookup, so the new hash
                // is looked up on the next read.
                _viewModel.CertificateSelection = CertificateSelection2.FromCertificate(selectedCertificates[0]);
            }

            UpdateViewModelState();
            OnSelectionChanged(new SelectionChangedEventArgs(_viewModel.IsSelectionValid));
        }

        private void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            SelectionChanged?.Invoke(this, e);
        }

        private X509Certificate2Collection GetAvailableCertificatesToDisplay()
        {
            // Unwraps each CertificateData to its X509Certificate2 for the Windows selection
            // dialog.
            return new X509Certificate2Collection(_viewModel.AvailableCertificates.Select(certificateData => certificateData.Certificate).ToArray());
        }

        private string SelectedCertificateDisplayName
        {
            get
            {
                // A found certificate shows its friendly name, or its simple subject name when the
                // friendly name is empty. No selection and an unmatched hash each show a localized
                // placeholder.
                switch (_viewModel.SelectionType)
                {
                    case CertificateSelectionType.Certificate:
                        return string.IsNullOrEmpty(_viewModel.SelectedCertificateData.FriendlyName)
                            ? _viewModel.SelectedCertificateData.SimpleSubjectName
                            : _viewModel.SelectedCertificateData.FriendlyName;
                    case CertificateSelectionType.NoSelection:
                        return Resources.CertificateSelectionControl_Selection_NoSelectionText;

                    case CertificateSelectionType.CertificateNotFound:
                        return Resources.CertificateSelectionControl_Selection_CertificatenotFoundText;

                    default:
                        // Any other enum value throws here, and the exception escapes through
                        // UpdateViewModelState.
                        throw new System.ArgumentException("Unsupported certificate type...");
                }
            }
        }

        /// <summary>
        ///   Dispose of resources
        /// </summary>
        /// <param name="disposing">true to dispose Managed Resources</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a table: the check box spans three columns of row 0, and row 1 holds the name
        /// text box, the select button and the details button in columns 0, 1 and 2. Texts, sizes
        /// and positions come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CertificateSelectionControl));
            encryptionCheckBox = new CheckBox();
            certificateDetailsButton = new Button();
            selectCertificateButton = new Button();
            selectedCertificateDisplayNameTextBox = new TextBox();
            tableLayoutPanel1 = new TableLayoutPanel();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // encryptionCheckBox
            // 
            resources.ApplyResources(encryptionCheckBox, "encryptionCheckBox");
            tableLayoutPanel1.SetColumnSpan(encryptionCheckBox, 3);
            encryptionCheckBox.Name = "encryptionCheckBox";
            encryptionCheckBox.UseVisualStyleBackColor = true;
            encryptionCheckBox.CheckedChanged += new EventHandler(encryptionCheckBox_CheckedChanged);
            // 
            // certificateDetailsButton
            // 
            resources.ApplyResources(certificateDetailsButton, "certificateDetailsButton");
            certificateDetailsButton.Name = "certificateDetailsButton";
            certificateDetailsButton.UseVisualStyleBackColor = true;
            certificateDetailsButton.Click += new EventHandler(certificateDetailsButton_Click);
            // 
            // selectCertificateButton
            // 
            resources.ApplyResources(selectCertificateButton, "selectCertificateButton");
            selectCertificateButton.Name = "selectCertificateButton";
            selectCertificateButton.UseVisualStyleBackColor = true;
            selectCertificateButton.Click += new EventHandler(selectCertificateButton_Click);
            // 
            // selectedCertificateDisplayNameTextBox
            // 
            resources.ApplyResources(selectedCertificateDisplayNameTextBox, "selectedCertificateDisplayNameTextBox");
            selectedCertificateDisplayNameTextBox.Name = "selectedCertificateDisplayNameTextBox";
            selectedCertificateDisplayNameTextBox.ReadOnly = true;
            selectedCertificateDisplayNameTextBox.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(encryptionCheckBox, 0, 0);
            tableLayoutPanel1.Controls.Add(selectedCertificateDisplayNameTextBox, 0, 1);
            tableLayoutPanel1.Controls.Add(certificateDetailsButton, 2, 1);
            tableLayoutPanel1.Controls.Add(selectCertificateButton, 1, 1);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // CertificateSelectionControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            Name = "CertificateSelectionControl";
            Resize += new EventHandler(CertificateSelectionControl_Resize);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
