/*
 * Tool window that hosts a WPF button control and mirrors its layout for right-to-left languages.
 * It turns the control's chosen action into its own MyActionChosen event and then closes itself.
 */
using System.Windows.Forms;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.IM.Plugin.WPFControls.SmartClient;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;

namespace VideoOS.IM.Plugin.Client.Forms
{
    public partial class CameraViewOptions : Form
    {
        public delegate void MyActionChosenEventHandler(MyFormActions inMyFormAction);

        public event MyActionChosenEventHandler MyActionChosen;

        /// <summary>
        /// Raises MyActionChosen only when there is a subscriber; with none, the choice is dropped.
        /// </summary>
        public void NotifyMyActionChosen(MyFormActions inMyFormAction)
        {
            if (MyActionChosen != null)
            {
                MyActionChosen(inMyFormAction);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CameraViewOptions"/> class.
        /// </summary>
        public CameraViewOptions()
        {
            InitializeComponent();

            // Mirroring is decided once, at construction, from the selected flow direction.
            if (RtlUtility.SelectedFlowDirection == System.Windows.FlowDirection.RightToLeft)
            {
                this.RightToLeft = RightToLeft.Yes;
                RightToLeftLayout = true;
            }

            // Subscribing has to follow InitializeComponent, because that is where the control
            // instance is created.
            buttonsAddCamera_WpfControl1.MyActionChosen += ButtonsAddCamera_WpfControl1_MyActionChosen;

            //Strings for localization
            SetLocalizedStrings();
        }

        private void SetLocalizedStrings()
        {
            Text = Strings.Incidents;
        }




        /// <summary>
        /// Each recognized action is raised to subscribers before Close, so handlers run while the
        /// form is still open. An action value not in this chain is ignored, and the form stays
        /// open.
        /// </summary>
        private void ButtonsAddCamera_WpfControl1_MyActionChosen(ButtonsAddCamera_WpfControl.MyFormActions inMyFormAction)
        {
            if (inMyFormAction == ButtonsAddCamera_WpfControl.MyFormActions.Close)
            {
                NotifyMyActionChosen(MyFormActions.Close);
                Close();
            }
            else if (inMyFormAction == ButtonsAddCamera_WpfControl.MyFormActions.AddCameraToDraftSequence)
            {
                NotifyMyActionChosen(MyFormActions.AddCameraToDraftSequence);
                Close();
            }
            else if (inMyFormAction == ButtonsAddCamera_WpfControl.MyFormActions.AddCameraToExistingIncident)
            {
                NotifyMyActionChosen(MyFormActions.AddCameraToExistingIncident);
                Close();
            }
            else if (inMyFormAction == ButtonsAddCamera_WpfControl.MyFormActions.StartNewIncident)
            {
                NotifyMyActionChosen(MyFormActions.StartNewIncident);
                Close();
            }
            else if (inMyFormAction == ButtonsAddCamera_WpfControl.MyFormActions.ViewDraftSequence)
            {
                NotifyMyActionChosen(MyFormActions.ViewDraftSequence);
                Close();
            }
        }
        /// <summary>
        /// Values are mapped by name in the handler above, not by casting, so this order need not
        /// match the control's enum.
        /// </summary>
        public enum MyFormActions
        {
            Close,
            AddCameraToDraftSequence,
            AddCameraToExistingIncident,
            StartNewIncident,
            ViewDraftSequence,
        }

    }
}
