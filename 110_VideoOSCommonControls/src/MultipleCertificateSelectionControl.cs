/*
 * Lets the user pick encryption certificates either once for all services or separately for a
 * primary and a secondary service. It shows three CertificateSelectionControl children and keeps
 * their state in a MultipleCertificateSelectionViewModel. Edits in a child are copied into its
 * service view model by CertificateControl_SelectionChanged, and UpdateStateFromViewModel pushes
 * view-model state back into the radio buttons, panels and children. On Load, ResolveMode settles
 * the mode, pushes the state and refreshes validity, and mode changes from the radio buttons go
 * through UpdateMode. Each of these paths ends by raising SelectionChanged with the overall
 * validity. Callers read results through PrimaryService and SecondaryService.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using VideoOS.Common.Integration;

namespace VideoOS.Common.Controls
{
    /// <summary>
    /// EventArgs for the event indicating changes in the selection state of the control.
    /// </summary>
    public class SelectionChangedEventArgs: EventArgs
    {
        /// <summary>
        /// true if the selection state for the control is valid (settings > 1 certificate must be
        /// selected, and for control for all services a non empty subject name must be selected).
        /// </summary>
        public bool ValidSelection { get; }

        /// <summary>
        /// Stores the overall validity computed by the control at the moment the event is raised.
        /// </summary>
        public SelectionChangedEventArgs(bool validSelection)
        {
            ValidSelection = validSelection;
        }
    }


    /// <summary>
    /// A UserControl to select certificate used for encrypting Camera and Web Server communication, either for all
    /// Image Servers, or for the Primary and Secondary Image Server.
    /// </summary>
    public class MultipleCertificateSelectionControl : UserControl
    {
        /// <summary>
        /// Single source of state for all three children and the selected mode, created once in the
        /// constructor after the child controls exist.
        /// </summary>
        private readonly MultipleCertificateSelectionViewModel viewModel;
        /// <summary>
        /// True while UpdateStateFromViewModel is writing into the child controls, so that a nested
        /// call set off by events from those writes returns at once instead of starting a second
        /// update.
        /// </summary>
        private bool isUpdatingFromViewModel;
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel;
        private Panel allServicesPanel;
        private Panel individualSettingsPanel;
        private CertificateSelectionControl secondaryServiceCertificateControl;
        private CertificateSelectionControl primaryServiceCertificateControl;
        private Panel sameSettingsPanel;
        private CertificateSelectionControl allServicesCertificateControl;
        private Label spaceLabel;
        private Panel radioButtonsPanel;
        private RadioButton configureServersSameRadioButton;
        private RadioButton configureServersIndividuallyRadioButton;

        /// <summary>
        /// Text shown for the "Enable encryption" check box for the all services panel
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("Text shown for the 'Enable encryption' check box for the all services ")]
        [Category("Appearance")]
        [Localizable(true)]
        public string EncryptionCheckBoxTextAllServices
        {
            get
            {
                return allServicesCertificateControl.EncryptionCheckBoxText;
            }
            set
            {
                allServicesCertificateControl.EncryptionCheckBoxText = value;
            }
        }

        /// <summary>
        /// Text shown for the "Enable encryption" check box for the primary service panel
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("Text shown for the 'Enable encryption' check box for the primary service")]
        [Category("Appearance")]
        [Localizable(true)]
        public string EncryptionCheckBoxTextPrimaryService
        {
            get
            {
                return primaryServiceCertificateControl.EncryptionCheckBoxText;
            }
            set
            {
                primaryServiceCertificateControl.EncryptionCheckBoxText = value;
            }
        }

        /// <summary>
        /// Text shown for the "Enable encryption" check box for the secondary service panel
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("Text shown for the 'Enable encryption' check box for the secondary service")]
        [Category("Appearance")]
        [Localizable(true)]
        public string EncryptionCheckBoxTextSecondaryService
        {
            get
            {
                return secondaryServiceCertificateControl.EncryptionCheckBoxText;
            }
            set
            {
                secondaryServiceCertificateControl.EncryptionCheckBoxText = value;
            }
        }


        /// <summary>
        /// Raised when either the selection in one of the CertificateSelectionControl
        /// or the selection of the configuration mode (same settings for all servers or individual) was changed.
        /// </summary>
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        private void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            SelectionChanged?.Invoke(this, e);
        }


        /// <summary>
        /// Settings for the primary Recording service.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ServiceEncryptionSettings PrimaryService { get; }

        /// <summary>
        /// Settings for the secondary Recording service.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ServiceEncryptionSettings SecondaryService { get; }


        /// <summary>
        /// Settings for Recording service.
        /// </summary>
        public class ServiceEncryptionSettings
        {
            /// <summary>
            /// The same service view model that the matching child control writes into, so this
            /// wrapper sees user edits without any copy step.
            /// </summary>
            private readonly MultipleCertificateSelectionViewModel.ServiceViewModel serviceSettingsViewModel;

            /// <summary>
            /// true when encryption is enabled.
            /// </summary>
            public bool EncryptionEnabled
            {
                get
                {
                    // Reads the resolved value while the setter writes the plain one, so a read
                    // goes through the view model's resolution rather than echoing the last
                    // assignment.
                    return serviceSettingsViewModel.EncryptionEnabledResolved;
                }
                set
                {
                    serviceSettingsViewModel.EncryptionEnabled = value;
                }
            }

            /// <summary>
            /// The selected StoreName and SubjectName.
            /// </summary>
            [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public CertificateSelection2 CertificateSelection
            {
                get
                {
                    return serviceSettingsViewModel.CertificateSelectionResolved;
                }
                set
                {
                    serviceSettingsViewModel.CertificateSelection = value;
                }
            }

            /// <summary>
            /// Internal, so only this control creates the wrappers, each backed by one of its view
            /// model's service view models.
            /// </summary>
            internal ServiceEncryptionSettings(MultipleCertificateSelectionViewModel.ServiceViewModel serviceSettingsViewModel)
            {
                this.serviceSettingsViewModel = serviceSettingsViewModel;
            }
        }


        /// <summary>
        /// Initializes a new instance of the control.
        /// </summary>
        public MultipleCertificateSelectionControl()
        {
            InitializeComponent();

            viewModel = new MultipleCertificateSelectionViewModel();
            // Only the primary and secondary service view models are exposed; the all-services
            // view model has no public wrapper.
            PrimaryService = new ServiceEncryptionSettings(viewModel.PrimaryServiceViewModel);
            SecondaryService = new ServiceEncryptionSettings(viewModel.SecondaryServiceViewModel);

            // Each lambda ignores the sender and event arguments and passes the control together
            // with its matching service view model, so one handler serves all three children.
            allServicesCertificateControl.SelectionChanged +=
                (s, e) => CertificateControl_SelectionChanged(allServicesCertificateControl, viewModel.AllServicesViewModel);
            primaryServiceCertificateControl.SelectionChanged +=
                (s, e) => CertificateControl_SelectionChanged(primaryServiceCertificateControl, viewModel.PrimaryServiceViewModel);
            secondaryServiceCertificateControl.SelectionChanged +=
                (s, e) => CertificateControl_SelectionChanged(secondaryServiceCertificateControl, viewModel.SecondaryServiceViewModel);
        }

        private void CertificateControl_SelectionChanged(CertificateSelectionControl control, MultipleCertificateSelectionViewModel.ServiceViewModel serviceViewModel)
        {
            // Copies the child's three values into the view model before the event is raised, so
            // listeners that read PrimaryService, SecondaryService or IsSelectionValid see the new
            // state.
            serviceViewModel.EncryptionEnabled = control.EncryptionEnabled;
            serviceViewModel.CertificateSelection = control.CertificateSelection;
            serviceViewModel.IsSelectionValid = control.IsSelectionValid;

            // Reports the view model's overall validity, not just that of the child that changed.
            OnSelectionChanged(new SelectionChangedEventArgs(IsSelectionValid));
        }

        private void UpdateStateFromViewModel()
        {
            if(isUpdatingFromViewModel)
            {
                return;
            }

            try
            {
                isUpdatingFromViewModel = true;
                // Layout is suspended while panel visibility changes, so the table lays out once
                // at ResumeLayout instead of after each step.
                this.SuspendLayout();
                // Any other mode value leaves the radio buttons and panels as they are and only
                // refreshes the child controls below.
                switch(viewModel.SelectedMode)
                {
                    case MultipleCertificateSelectionViewModel.Mode.SameCertificateForAllServices:
                        // Setting Checked raises CheckedChanged, which calls UpdateMode; the mode
                        // it computes already matches the view model, so that call changes
                        // nothing.
                        configureServersSameRadioButton.Checked = true;
                        allServicesPanel.Visible = true;
                        individualSettingsPanel.Visible = false;
                        break;

                    case MultipleCertificateSelectionViewModel.Mode.IndividualCertificateForEachService:
                        configureServersIndividuallyRadioButton.Checked = true;
                        allServicesPanel.Visible = false;
                        individualSettingsPanel.Visible = true;
                        break;
                }
                // All three children are refreshed whatever the mode, so the hidden panel also
                // shows current values when the user switches to it.
                allServicesCertificateControl.EncryptionEnabled = viewModel.AllServicesViewModel.EncryptionEnabled;
                allServicesCertificateControl.CertificateSelection = viewModel.AllServicesViewModel.CertificateSelection;

                primaryServiceCertificateControl.EncryptionEnabled = viewModel.PrimaryServiceViewModel.EncryptionEnabled;
                primaryServiceCertificateControl.CertificateSelection = viewModel.PrimaryServiceViewModel.CertificateSelection;

                secondaryServiceCertificateControl.EncryptionEnabled = viewModel.SecondaryServiceViewModel.EncryptionEnabled;
                secondaryServiceCertificateControl.CertificateSelection = viewModel.SecondaryServiceViewModel.CertificateSelection;
                this.ResumeLayout();
            }
            finally
            {
                // Cleared in finally so an exception during the update does not leave the guard
                // set and block every later update.
                isUpdatingFromViewModel = false;
            }
        }

        private void configureServersSameRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Toggling the radio buttons fires CheckedChanged on both of them. Both handlers call
            // UpdateMode, and the second call finds the mode already stored and does nothing.
            UpdateMode();
        }

        private void configureServersIndividuallyRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            UpdateMode();
        }

        private void UpdateMode()
        {
            // Derived only from the individual button, so if neither button is checked the mode is
            // SameCertificateForAllServices.
            MultipleCertificateSelectionViewModel.Mode newMode = configureServersIndividuallyRadioButton.Checked ? MultipleCertificateSelectionViewModel.Mode.IndividualCertificateForEachService : MultipleCertificateSelectionViewModel.Mode.SameCertificateForAllServices;
            if(viewModel.SelectedMode != newMode)
            {
                viewModel.SelectedMode = newMode;
                UpdateStateFromViewModel();
                // Raised because the visible panel and therefore the preferred height changed
                // while Size did not, so SizeChanged listeners can lay the control out again.
                OnSizeChanged(EventArgs.Empty);
                OnSelectionChanged(new SelectionChangedEventArgs(IsSelectionValid));
            }
        }

        private void MultiServerCertificateControl_Load(object sender, EventArgs e)
        {
            // Load fires the first time the control is shown, which is where the automatic
            // resolution happens.
            ResolveMode();
        }

        /// <summary>
        /// Fills in missing certificate details. This is done automatically the first time the control is displayed.
        /// </summary>
        public void ResolveMode()
        {
            // The mode is resolved first so that UpdateStateFromViewModel shows the panel for the
            // resolved mode.
            viewModel.ResolveSelectedMode();
            UpdateStateFromViewModel();
            // Validity is read back from the children only after their values were pushed into
            // them, so it reflects the resolved state rather than the designer defaults.
            viewModel.AllServicesViewModel.IsSelectionValid = allServicesCertificateControl.IsSelectionValid;
            viewModel.PrimaryServiceViewModel.IsSelectionValid = primaryServiceCertificateControl.IsSelectionValid;
            viewModel.SecondaryServiceViewModel.IsSelectionValid = secondaryServiceCertificateControl.IsSelectionValid;

            // Raised even when nothing changed, so listeners always learn the initial validity.
            OnSelectionChanged(new SelectionChangedEventArgs(IsSelectionValid));
        }

        /// <summary>
        /// Makes it possible to detect when the selection is valid.
        /// The selection is valid if this control is able to provide a certificate that can
        /// be used or empty (no encryption).
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsSelectionValid
        {
            get
            {
                // Delegates to the view model, which holds the per-service validity flags set by
                // the handlers and ResolveMode.
                return viewModel.IsSelectionValid;
            }
        }

        /// <summary>
        /// Reloads all resources using the ResourceManager
        /// </summary>
        public void ReloadResources()
        {
            // Uses the current UI culture, so calling this after the culture changes re-reads the
            // localised texts. Only the radio-button texts and the children's resources are
            // reloaded; the layout resources applied in InitializeComponent are not.
            var resources = new ComponentResourceManager(typeof(MultipleCertificateSelectionControl));
            configureServersSameRadioButton.Text = resources.GetString("configureServersSameRadioButton.Text");
            configureServersIndividuallyRadioButton.Text = resources.GetString("configureServersIndividuallyRadioButton.Text");
            allServicesCertificateControl.ReloadResources();
            primaryServiceCertificateControl.ReloadResources();
            secondaryServiceCertificateControl.ReloadResources();
        }

        /// <summary>
        /// Resizes the control given a specified size.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            // The width is passed through unchanged, and the height is the sum of the parts
            // visible in the current mode. For example, a 40-pixel radio panel and a 100-pixel
            // all-services control, each with 3-pixel top and bottom margins, give 46 + 106 = 152.
            switch (viewModel.SelectedMode)
            {
                case MultipleCertificateSelectionViewModel.Mode.SameCertificateForAllServices:
                    return new Size(proposedSize.Width, GetPreferredHeight(radioButtonsPanel) + GetPreferredHeight(allServicesCertificateControl));

                case MultipleCertificateSelectionViewModel.Mode.IndividualCertificateForEachService:
                    // In individual mode the height adds both service controls and the spacer
                    // label between them.
                    return new Size(proposedSize.Width, GetPreferredHeight(radioButtonsPanel) + GetPreferredHeight(primaryServiceCertificateControl) + GetPreferredHeight(spaceLabel) + GetPreferredHeight(secondaryServiceCertificateControl));

                default:
                    // For any other mode value the base UserControl computes the size.
                    return base.GetPreferredSize(proposedSize);
            }
        }
        
        private static int GetPreferredHeight(Control control)
        {
            // Uses the control's current Height plus its vertical margins, not the child's own
            // preferred size, so the result follows the sizes the children already have.
            return control.Margin.Top + control.Height + control.Margin.Bottom;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the Control and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to releases only unmanaged resources</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is released here; the child controls are disposed by the
            // base class through the Controls collection.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer generated initialization code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultipleCertificateSelectionControl));
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.individualSettingsPanel = new System.Windows.Forms.Panel();
            this.spaceLabel = new System.Windows.Forms.Label();
            this.allServicesPanel = new System.Windows.Forms.Panel();
            this.sameSettingsPanel = new System.Windows.Forms.Panel();
            this.radioButtonsPanel = new System.Windows.Forms.Panel();
            this.configureServersIndividuallyRadioButton = new System.Windows.Forms.RadioButton();
            this.configureServersSameRadioButton = new System.Windows.Forms.RadioButton();
            this.secondaryServiceCertificateControl = new CertificateSelectionControl();
            this.primaryServiceCertificateControl = new CertificateSelectionControl();
            this.allServicesCertificateControl = new CertificateSelectionControl();
            this.tableLayoutPanel.SuspendLayout();
            this.individualSettingsPanel.SuspendLayout();
            this.allServicesPanel.SuspendLayout();
            this.radioButtonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.individualSettingsPanel, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.allServicesPanel, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.radioButtonsPanel, 0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // individualSettingsPanel
            // 
            resources.ApplyResources(this.individualSettingsPanel, "individualSettingsPanel");
            this.individualSettingsPanel.Controls.Add(this.secondaryServiceCertificateControl);
            this.individualSettingsPanel.Controls.Add(this.spaceLabel);
            this.individualSettingsPanel.Controls.Add(this.primaryServiceCertificateControl);
            this.individualSettingsPanel.Name = "individualSettingsPanel";
            // 
            // spaceLabel
            // 
            resources.ApplyResources(this.spaceLabel, "spaceLabel");
            this.spaceLabel.Name = "spaceLabel";
            // 
            // allServicesPanel
            // 
            resources.ApplyResources(this.allServicesPanel, "allServicesPanel");
            this.allServicesPanel.Controls.Add(this.allServicesCertificateControl);
            this.allServicesPanel.Name = "allServicesPanel";
            // 
            // sameSettingsPanel
            // 
            resources.ApplyResources(this.sameSettingsPanel, "sameSettingsPanel");
            this.sameSettingsPanel.Name = "sameSettingsPanel";
            // 
            // radioButtonsPanel
            // 
            resources.ApplyResources(this.radioButtonsPanel, "radioButtonsPanel");
            this.radioButtonsPanel.Controls.Add(this.configureServersSameRadioButton);
            this.radioButtonsPanel.Controls.Add(this.configureServersIndividuallyRadioButton);
            this.radioButtonsPanel.Name = "radioButtonsPanel";
            // 
            // configureServersIndividuallyRadioButton
            // 
            resources.ApplyResources(this.configureServersIndividuallyRadioButton, "configureServersIndividuallyRadioButton");
            this.configureServersIndividuallyRadioButton.Name = "configureServersIndividuallyRadioButton";
            this.configureServersIndividuallyRadioButton.TabStop = true;
            this.configureServersIndividuallyRadioButton.UseVisualStyleBackColor = true;
            this.configureServersIndividuallyRadioButton.CheckedChanged += new System.EventHandler(this.configureServersIndividuallyRadioButton_CheckedChanged);
            // 
            // configureServersSameRadioButton
            // 
            resources.ApplyResources(this.configureServersSameRadioButton, "configureServersSameRadioButton");
            this.configureServersSameRadioButton.Name = "configureServersSameRadioButton";
            this.configureServersSameRadioButton.TabStop = true;
            this.configureServersSameRadioButton.UseVisualStyleBackColor = true;
            this.configureServersSameRadioButton.CheckedChanged += new System.EventHandler(this.configureServersSameRadioButton_CheckedChanged);
            // 
            // secondaryServiceCertificateControl
            // 
            resources.ApplyResources(this.secondaryServiceCertificateControl, "secondaryServiceCertificateControl");
            this.secondaryServiceCertificateControl.EncryptionEnabled = true;
            this.secondaryServiceCertificateControl.Name = "secondaryServiceCertificateControl";
            // 
            // primaryServiceCertificateControl
            // 
            resources.ApplyResources(this.primaryServiceCertificateControl, "primaryServiceCertificateControl");
            this.primaryServiceCertificateControl.EncryptionEnabled = true;
            this.primaryServiceCertificateControl.Name = "primaryServiceCertificateControl";
            // 
            // allServicesCertificateControl
            // 
            resources.ApplyResources(this.allServicesCertificateControl, "allServicesCertificateControl");
            this.allServicesCertificateControl.EncryptionEnabled = true;
            this.allServicesCertificateControl.Name = "allServicesCertificateControl";
            // 
            // MultipleCertificateSelectionControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "MultipleCertificateSelectionControl";
            this.Load += new System.EventHandler(this.MultiServerCertificateControl_Load);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.individualSettingsPanel.ResumeLayout(false);
            this.individualSettingsPanel.PerformLayout();
            this.allServicesPanel.ResumeLayout(false);
            this.allServicesPanel.PerformLayout();
            this.radioButtonsPanel.ResumeLayout(false);
            this.radioButtonsPanel.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
