/*
 * Defines the recording-search panel, which registers itself under a fixed Guid and hosts a
 * RecordingSearchControl inside its own form.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Panel.Controls.WPF;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    public class RecordingSearchPanelControl : PanelControlBase
    {
        #region Private fields
        private RecordingSearchControl _recordingSearchControl;
        #endregion

        #region Public fields
        public static readonly Guid Id = new Guid("F330B15F-71AA-4EF7-839D-98B486E61EF6");
        #endregion

        #region Constructors
        /// <summary>
        /// The static constructor runs before the first use of Id or of this type. Passing Id to
        /// PanelControlBase.Create therefore triggers the registration in time.
        /// </summary>
        static RecordingSearchPanelControl()
        {
            RegisterFactoryMethod(Id, controllerManager => new RecordingSearchPanelControl(controllerManager));
        }

        public RecordingSearchPanelControl(ControllerManager controllerManager)
            : base(controllerManager, new RecordingSearchPanelControlForm())
        {
            // The search control is initialized with the same ControllerManager as the panel
            // before it is placed in the form.
            _recordingSearchControl = new RecordingSearchControl();
            _recordingSearchControl.Init(controllerManager);

            ((RecordingSearchPanelControlForm)_uiComponentForm).SetPanelUIComponent(_recordingSearchControl);
        }
        #endregion

        #region Properties
        public override Guid PanelControlId
        {
            get { return Id; }
        }
        #endregion
    }
}
