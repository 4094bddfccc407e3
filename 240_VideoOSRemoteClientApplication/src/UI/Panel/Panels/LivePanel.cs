/*
 * Builds the live-mode panel from five panel controls (views, events, output, audio, PTZ) and
 * stacks them in a fixed order. Only the views control is added with maximized height. Selecting
 * the panel switches the application controller into live mode. The label comes from the form's
 * string resources, the icon from an embedded image loaded once for all instances, and the
 * group-view tree expand states are passed straight through to the views control.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.Panel;
using VideoOS.RemoteClient.Application.UI.Panel.Controls;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.UI.Panels.Controls;
using ViewsPanelControl = VideoOS.RemoteClient.Application.UI.Panel.Controls.ViewsPanelControl;
using EventPanelControl = VideoOS.RemoteClient.Application.UI.Panel.Controls.EventPanelControl;

namespace VideoOS.RemoteClient.Application.UI.Panel.Panels
{
    public class LivePanel : PanelBase
    {
        #region Private fields

        private ViewsPanelControl _viewsPanelControl;
        private EventPanelControl _eventPanelControl;
        private OutputPanelControl _outputPanelControl;
        private AudioPanelControl _audioPanelControl;
        private PtzPanelControl _ptzPanelControl;

        #region Static fields

        /// <summary>
        /// Loaded once in the static constructor and returned by GetPanelIcon to every instance.
        /// </summary>
        private static Image _staticPanelImage;

        #endregion

        #endregion

        #region Static constructor

        static LivePanel()
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            string nameSpace = myAssembly.GetName().Name;
            // A missing resource leaves a null stream, Image.FromStream throws, and the type
            // cannot be used at all.
            _staticPanelImage = Image.FromStream(myAssembly.GetManifestResourceStream(nameSpace + @".UI.Panel.Panels.LivePanel.resources.Live 32 n p.png"));
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a LivePanel object.
        /// </summary>
        /// <param name="controllerManager">The controller manager.</param>
        public LivePanel(ControllerManager controllerManager):
            base(controllerManager, new LivePanelForm())
        {
            // All five controls share the panel's controller manager.
            _viewsPanelControl = new ViewsPanelControl(controllerManager);
            _eventPanelControl = new EventPanelControl(controllerManager);
            _outputPanelControl = new OutputPanelControl(controllerManager);
            _audioPanelControl = new AudioPanelControl(controllerManager);
            _ptzPanelControl = new PtzPanelControl(controllerManager);

            // Order of adding panel controls matter - first added, is placed topmost
            AddPanelControl(_viewsPanelControl, true);
            // Only the views control passes true for maximizeHeight; the others keep their own
            // height.
            AddPanelControl(_eventPanelControl, false);
            AddPanelControl(_outputPanelControl, false);
            AddPanelControl(_audioPanelControl, false);
            AddPanelControl(_ptzPanelControl, false);
            // Puts the audio control into live mode; runs after the controls are added.
            _audioPanelControl.Mode = AudioPanelControl.ModeType.LiveMode;
        }

        #endregion

        #region Public methods

        #region Events

        #region Accessor methods

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Only the setter is overridden, so reading Selected still uses the base getter.
        /// </summary>
        public override bool Selected
        {
            set
            {
                base.Selected = value;
                // Because the base setter stores the value first, this test sees the new value;
                // setting false leaves the application mode unchanged.
                if (_selected)
                {
                    _controllerManager.ApplicationController.ApplicationMode = ApplicationController.ApplicationModeType.LiveMode;
                }
            }
        }
        
        public override string GetPanelLabel()
        {
            // The label is looked up by the key "LivePanelLabel"; if the key is absent,
            // ResourceManager.GetString returns null.
            return _uiComponentForm.StringResourceManager.GetString("LivePanelLabel");
        }

        public override Image GetPanelIcon()
        {
            return LivePanel._staticPanelImage;
        }

        /// <summary>
        /// Unlike the base default of an empty array, this returns the views control's actual
        /// states.
        /// </summary>
        public override bool[] GetGroupViewsTreeNodeExpandStates()
        {
            return _viewsPanelControl.GetGroupViewsTreeNodeExpandStates();
        }

        public override void SetGroupViewsTreeNodeExpandStates(bool[] nodeExpandStates)
        {
            _viewsPanelControl.SetGroupViewsTreeNodeExpandStates(nodeExpandStates);
        }

        #endregion

        #region Private methods

        #endregion

        #endregion
    }
}
