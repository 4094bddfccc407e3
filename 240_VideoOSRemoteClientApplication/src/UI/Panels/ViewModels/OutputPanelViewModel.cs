using System;
using System.Collections.ObjectModel;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.UI.Panels.Controls;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using DelegateCommand = VideoOS.UI.Common.WPF.Utils.MvvmHelpers.DelegateCommand;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels
{
    /// <summary>
    /// Represents a <see cref="PanelViewModelBase">panel's view model</see> that handles outputs.
    /// </summary>
    public class OutputPanelViewModel : PanelViewModelBase
    {
        private OutputPanelControl _outputPanelControl;
        private DelegateCommand _activateSelectedOutputCommand;
        private Output _selectedOutput;
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputPanelViewModel" /> class.
        /// </summary>
        /// <param name="parentViewModel">The parent view model.</param>
        /// <param name="workroom">The workroom.</param>
        public OutputPanelViewModel([NotNull] SidePanelsViewModel parentViewModel, [NotNull] IWorkroom workroom)
            : base(parentViewModel, workroom)
        {
            // Unsubscribed in Dispose. Until then, every change to system information re-checks
            // whether the panel has outputs to show.
            ControllerManager.ApplicationController.SystemInformationChangedEvent += this.ApplicationController_SystemInformationChangedEvent;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        ///   <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The flag is set before the cleanup runs, so a repeated Dispose call skips it;
            // base.Dispose runs on every call.
            if (!_disposed && disposing)
            {
                _disposed = true;
                ControllerManager.ApplicationController.SystemInformationChangedEvent -= this.ApplicationController_SystemInformationChangedEvent;
                if (this.Content != null)
                {
                    this.Content.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Executes when the panel is activated.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();

            // Refreshing on activation as well as on change keeps the panel in step with the
            // configuration that is current when it is shown.
            this.UpdateOutputControls();
        }

        private void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            this.UpdateOutputControls();
        }

        private void UpdateOutputControls()
        {
            // Stays false when SystemInformation is null or the server reports no outputs, and
            // that hides the panel through IsAvailable.
            bool result = false;

            // check if there are outputs to display
            if (ControllerManager.ApplicationController.SystemInformation != null
                && ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.HasOutputs)
            {
                ReadOnlyCollection<OutputGroup> outputs = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.OutputGroups;
                foreach (OutputGroup t in outputs)
                {
                    // A group counts only if it holds subgroups or outputs. A list of empty groups
                    // leaves the panel unavailable.
                    if ((t.OutputGroups != null && t.OutputGroups.Count > 0) ||
                        (t.Outputs != null && t.Outputs.Count > 0))
                    {
                        result = true;
                        break;
                    }
                }

                // The control and command are built once. Later refreshes only change IsAvailable.
                if (result && this._outputPanelControl == null)
                {
                    // The command must exist before SelectedOutput is set, because that setter
                    // writes to its Enabled flag. It starts disabled until an output is chosen.
                    this.ActivateSelectedOutputCommand = new DelegateCommand(_ => this.ActivateSelectedOutput()) { Enabled = false };
                    // Setting Content assigns _outputPanelControl, which the next two lines read.
                    this.Content = new OutputPanelControl(ControllerManager) { DataContext = this };
                    // The control's initial selection is copied first, so the two-way binding
                    // pushes that same value back to the control instead of an empty one.
                    this.SelectedOutput = this._outputPanelControl.SelectedOutput;
                    this._outputPanelControl.SetBinding(OutputPanelControl.SelectedOutputProperty, new System.Windows.Data.Binding("SelectedOutput") { Mode = System.Windows.Data.BindingMode.TwoWay });
                }
            }

            this.IsAvailable = result;
        }

        private void ActivateSelectedOutput()
        {
            // Activating with no output selected does nothing.
            if (this.SelectedOutput != null)
            {
                ControllerManager.ServerCommandController.AsyncOutputTrigger(this.SelectedOutput.DeviceId, null, true);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="OutputPanelControl">content</see> of this panel.
        /// </summary>
        /// <value>The content.</value>
        public OutputPanelControl Content
        {
            get
            {
                return this._outputPanelControl;
            }
            set
            {
                this.SetProperty(ref this._outputPanelControl, value, () => this.Content);
            }
        }

        /// <summary>
        /// Gets or sets the selected output.
        /// </summary>
        /// <value>The selected output.</value>
        public Output SelectedOutput
        {
            get
            {
                return this._selectedOutput;
            }
            set
            {
                // Enabled changes only when the selection actually changes. The command is assumed
                // to exist already.
                if (this.SetProperty(ref this._selectedOutput, value, () => SelectedOutput))
                    this._activateSelectedOutputCommand.Enabled = SelectedOutput != null;
            }
        }

        /// <summary>
        /// Gets or sets the command that activates the selected output.
        /// </summary>
        /// <value>The command that activates the selected output.</value>
        public DelegateCommand ActivateSelectedOutputCommand
        {
            get
            {
                return _activateSelectedOutputCommand;
            }
            set
            {
                SetProperty(ref _activateSelectedOutputCommand, value, () => ActivateSelectedOutputCommand);
            }
        }
    }
}
