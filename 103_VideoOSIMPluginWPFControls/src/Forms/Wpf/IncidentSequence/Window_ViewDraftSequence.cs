/*
 * Hosts a sequence-management control in draft-viewing mode, with the control's purpose set by the
 * caller. Every control action is translated into this window's MyFormActions and raised through
 * MyActionChosen. The subscriber then does the real work, using GetAllSelectedSequences,
 * GetAllSequences and ReloadData, which pass straight through to the control. Only CloseWindow
 * closes the window, ending with a false DialogResult; all other actions leave it open.
 */
using System.Collections.Generic;
using System.Windows;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentSequence;
using VideoOS.IM.Common.GlobalDefinitions.GeneralForms;
using VideoOS.IM.Common.Service.Abstractions;
using VideoOS.IM.Plugin.WPFControls.CommonCode;
using VideoOS.IM.Plugin.WPFControls.SmartClient.IncidentSequence;
using VideoOS.UI.Common.WPF.Converters;
using VideoOS.UI.Common.WPF.MessageBox;

namespace VideoOS.IM.Plugin.WPFControls.Forms.Wpf.IncidentSequence
{
    public partial class Window_ViewDraftSequence : Window
    {
        public enum MyFormActions
        {
            CloseWindow = 0,
            ViewDraftSequence_RemoveItem = 1,
            ViewDraftSequence_SaveAllAsNew = 2,
            ViewDraftSequence_AddAllToIncident = 3,
            ViewDraftSequence_SelectiveSave = 4,
            ViewDraftSequence_PlayClip = 5,
            ViewDraftSequence_ClearDraftSequence = 6
        }

        public delegate void MyActionChosenEventHandler(MyFormActions inMyFormAction);

        public event MyActionChosenEventHandler MyActionChosen;
        
        /// <summary>
        /// With no subscribers the action is silently dropped.
        /// </summary>
        public void NotifyMyActionChosen(MyFormActions inMyFormAction)
        {
            if (MyActionChosen != null)
            {
                MyActionChosen.Invoke(inMyFormAction);
            }
        }
        
        /// <summary>
        /// Resolved once in the constructor; it is null when no DAL selector delegate is assigned.
        /// </summary>
        public ADtoDAL dtoDAL { get; set; }


        public Window_ViewDraftSequence(EListDialogPurpose inPurpose)
        {
            InitializeComponent();
            dtoDAL = GlobalWpfControlsDALInstanceSelector.GetDtoDALImplementation?.Invoke(); 

            GlobalFunctionsWPFControls.UpdateWindowToCalbeviaTheme(this);
            manageIncidentSequence_main.SetPurpose(inPurpose);
            manageIncidentSequence_main.UserActionExecuted += ManageIncidentSequence_main_UserActionExecuted;
        }

        /// <summary>
        /// Both getters delegate to the control, so their results reflect its current list and
        /// selection.
        /// </summary>
        public List<DtoIncidentSequence> GetAllSelectedSequences()
        {
            return manageIncidentSequence_main.GetAllSelectedSequences();
        }
        
        public List<DtoIncidentSequence> GetAllSequences()
        {
            return manageIncidentSequence_main.GetAllSequences();
        }
        
        /// <summary>
        /// Lets a subscriber refresh the list after handling an action such as RemoveItem or
        /// ClearDraftSequence, which this window does not do itself.
        /// </summary>
        public void ReloadData()
        {
            manageIncidentSequence_main.ReloadIncidentSequence();
        }

        private void ManageIncidentSequence_main_UserActionExecuted(object sender, UserActionEventArguments<DtoIncidentSequence, EManageIncidentSequenceActionId> e)
        {
            // A null event gives a null ActionId, which matches no case, so nothing is raised.
            switch (e?.ActionId)
            {
                case EManageIncidentSequenceActionId.ViewDraftSequence_SaveAllAsNew:
                    NotifyMyActionChosen(MyFormActions.ViewDraftSequence_SaveAllAsNew);
                    return;

                case EManageIncidentSequenceActionId.ViewDraftSequence_AddAllToIncident:
                    NotifyMyActionChosen(MyFormActions.ViewDraftSequence_AddAllToIncident);
                    return;

                case EManageIncidentSequenceActionId.ViewDraftSequence_SelectiveSave:
                    NotifyMyActionChosen(MyFormActions.ViewDraftSequence_SelectiveSave);
                    return;

                case EManageIncidentSequenceActionId.ViewDraftSequence_PlayClip:
                    NotifyMyActionChosen(MyFormActions.ViewDraftSequence_PlayClip);
                    return;

                case EManageIncidentSequenceActionId.ViewDraftSequence_RemoveItem:
                    NotifyMyActionChosen(MyFormActions.ViewDraftSequence_RemoveItem);
                    return;
                case EManageIncidentSequenceActionId.ViewDraftSequence_ClearDraftSequence:
                    NotifyMyActionChosen(MyFormActions.ViewDraftSequence_ClearDraftSequence);
                    return;
                // CloseWindow is the only action that ends the dialog. Subscribers are notified
                // first, and then DialogResult is set to false, which requires the window to have
                // been opened with ShowDialog.
                case EManageIncidentSequenceActionId.CloseWindow:
                    NotifyMyActionChosen(MyFormActions.CloseWindow);
                    DialogResult = false;
                    Close();
                    return;
                
            }
        }
    }
}
