/*
 * Shows a window for entering the details of an incident that is about to be saved. The
 * constructor hands the incident and a list of dynamic options to an embedded details control. It
 * then listens for that control's Save or Cancel choice and re-raises it as this window's own
 * MyActionChosen event before closing. Callers subscribe to MyActionChosen to learn which button
 * was used and, for Save, to get the incident to persist.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentComment;
using VideoOS.IM.Common.Service.Abstractions;
using VideoOS.IM.Common.Service.Interfaces.Common;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.IM.Plugin.WPFControls.CommonCode;
using VideoOS.IM.Plugin.WPFControls.SmartClient;
using VideoOS.UI.Common.WPF.Converters;
using VideoOS.UI.Common.WPF.MessageBox;

namespace VideoOS.IM.Plugin.WPFControls.Forms.Wpf.Incident
{
    public partial class Window_NewIncidentDetailToSave : Window, INotifyPropertyChanged
    {
        public enum MyFormActions
        {
            Save = 0,
            Cancel = 1
        }

        /// <summary>
        /// For Save the second argument carries the incident supplied by the details control; for
        /// Cancel it is left null.
        /// </summary>
        public delegate void MyActionChosenEventHandler(MyFormActions inMyFormAction, DtoIncident inNewObjectDetails = null);

        public event MyActionChosenEventHandler MyActionChosen;
        
        public void NotifyMyActionChosen(MyFormActions inMyFormAction, DtoIncident inNewObjectDetails = null)
        {
            MyActionChosen?.Invoke(inMyFormAction, inNewObjectDetails);
        }

        private DtoIncident _currentObject;

        /// <summary>
        /// The setter compares references, so assigning the instance already held raises no
        /// PropertyChanged.
        /// </summary>
        public DtoIncident CurrentObject
        {
            get
            {
                return _currentObject;
            }
            set
            {
                if (_currentObject != value)
                {
                    _currentObject = value;
                    NotifyPropertyChanged();
                }
            }
        }
        public Window_NewIncidentDetailToSave(List<DtoDynamicalDataTypesAndOptions> inAllOptions, DtoIncident inNewObjectDetails = null)
        {
            InitializeComponent();
            
            // A null argument is replaced by a new empty DtoIncident, so the details control
            // always receives an object to fill.
            CurrentObject = inNewObjectDetails ?? new DtoIncident();
            
            GlobalFunctionsWPFControls.UpdateWindowToCalbeviaTheme(this);

            IncidentDetailsToSave_WPFControl_mainControl.AllDynamicOptions = inAllOptions;
            IncidentDetailsToSave_WPFControl_mainControl.ActiveObject = CurrentObject;
            // This subscription is removed again in the Closed handler.
            IncidentDetailsToSave_WPFControl_mainControl.MyActionChosen += IncidentDetailsToSave_WPFControl_mainControl_MyActionChosen;
        }

        /// <summary>
        /// Subscribers are notified before Close, so they run while the window is still open. Save
        /// forwards the incident passed by the control, which need not be the CurrentObject
        /// instance. Any action value other than Save or Cancel matches no case and leaves the
        /// window open.
        /// </summary>
        private void IncidentDetailsToSave_WPFControl_mainControl_MyActionChosen(IncidentDetailsToSave_WPFControl.MyFormActions inMyFormAction, DtoIncident inNewObjectDetails = null)
        {
            switch (inMyFormAction)
            {
                case IncidentDetailsToSave_WPFControl.MyFormActions.Cancel:
                    NotifyMyActionChosen(MyFormActions.Cancel);
                    Close();
                    return;
                case IncidentDetailsToSave_WPFControl.MyFormActions.Save:
                    NotifyMyActionChosen(MyFormActions.Save, inNewObjectDetails);
                    Close();
                    return;
            }
        }

        private void Window_NewIncidentDetailToSave_OnClosed(object inSender, EventArgs inE)
        {
            // Detaching the handler stops the control from calling back into a window that has
            // already closed.
            IncidentDetailsToSave_WPFControl_mainControl.MyActionChosen -= IncidentDetailsToSave_WPFControl_mainControl_MyActionChosen;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When called from the CurrentObject setter without an argument, CallerMemberName fills in
        /// "CurrentObject" as the property name.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
