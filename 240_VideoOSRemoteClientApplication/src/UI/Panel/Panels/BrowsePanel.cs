/*
 * Builds the browse side panel from nine panel controls, all created with the same controller
 * manager and added in a fixed order. Only the views control is added with the flag set to true.
 * Every control except views and browse starts collapsed. Selecting the panel switches the
 * application into browse mode. The panel icon is loaded once for the whole type. Saving and
 * restoring the views tree's expand states is passed straight to the views control.
 */
using System.Drawing;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Reflection;

using Infragistics.Shared;
using Infragistics.Win.UltraWinTree;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Panel.Controls;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Panel.Panels
{
    /// <summary>
    /// Representation of the browse panel.
    /// </summary>
    public class BrowsePanel : PanelBase
    {
        private ViewsPanelControl _viewsPanelControl;
        private AlarmsPanelControl _alarmsPanelControl;
        private AlertsPanelControl _alertsPanelControl;
        private BrowsePanelControl _browsePanelControl;
        private AudioPanelControl _audioPanelControl;
        private SmartSearchPanelControl _smartSearchPanelControl;
        private PrintPanelControl _printPanelControl;
        private ExportPanelControl _exportPanelControl;
        private PtzPanelControl _ptzPanelControl;

        /// <summary>
        /// Static, so every BrowsePanel instance returns the same Image object from GetPanelIcon.
        /// </summary>
        private static Image _staticPanelImage;

        /// <summary>
        /// Runs once, before the type is first used, so the embedded image is read a single time
        /// per application domain.
        /// </summary>
        static BrowsePanel()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string name = assembly.GetName().Name;
            // The manifest resource name is the assembly name followed by the dotted folder path
            // and the file name; it must match the embedded resource exactly, spaces included.
            _staticPanelImage = Image.FromStream(assembly.GetManifestResourceStream(name + ".UI.Panel.Panels.BrowsePanel.resources.Browse 32 n p.png"));
        }

        /// <summary>
        /// Initializes a new instance of the BrowsePanel class.
        /// </summary>
        public BrowsePanel(ControllerManager controllerManager)
            :
            base(controllerManager, new BrowsePanelForm())
        {
            // Every child control gets the same controller manager, so they all observe and change
            // one shared application state.
            _viewsPanelControl = new ViewsPanelControl(controllerManager);
            _alarmsPanelControl = new AlarmsPanelControl(controllerManager);
            _alertsPanelControl = new AlertsPanelControl(controllerManager);
            _browsePanelControl = new BrowsePanelControl(controllerManager);
            _audioPanelControl = new AudioPanelControl(controllerManager);
            _smartSearchPanelControl = new SmartSearchPanelControl(controllerManager);
            _printPanelControl = new PrintPanelControl(controllerManager);
            _exportPanelControl = new ExportPanelControl(controllerManager);
            _ptzPanelControl = new PtzPanelControl(controllerManager);

            // The add order here sets the order in which the controls are registered with the base
            // panel; the views control is the only one passed true.
            AddPanelControl(_viewsPanelControl, true);
            AddPanelControl(_alarmsPanelControl, false);
            AddPanelControl(_alertsPanelControl, false);
            AddPanelControl(_browsePanelControl, false);
            AddPanelControl(_audioPanelControl, false);
            AddPanelControl(_smartSearchPanelControl, false);
            AddPanelControl(_printPanelControl, false);
            AddPanelControl(_exportPanelControl, false);
            AddPanelControl(_ptzPanelControl, false);

            // Collapse all panels
            _alarmsPanelControl.Collapsed = true;
            _alertsPanelControl.Collapsed = true;
            _audioPanelControl.Collapsed = true;
            _smartSearchPanelControl.Collapsed = true;
            _printPanelControl.Collapsed = true;
            _exportPanelControl.Collapsed = true;
            _ptzPanelControl.Collapsed = true;
            // The audio control is shared in form with other panels; setting BrowseMode after it
            // is added tells it which behaviour this panel needs.
            _audioPanelControl.Mode = AudioPanelControl.ModeType.BrowseMode;
        }

        /// <summary>
        /// Sets whether the panel is selected or unselected.
        /// </summary>
        public override bool Selected
        {
            set
            {
                base.Selected = value;

                // Checked after the base setter has run, relying on base.Selected to update
                // _selected; deselecting leaves the application mode unchanged.
                if (_selected)
                {
                    _controllerManager.ApplicationController.ApplicationMode = ApplicationController.ApplicationModeType.BrowseMode;
                }
            }
        }

        /// <summary>
        /// Gets the panel label.
        /// </summary>
        /// <returns>The label of the panel.</returns>
        public override string GetPanelLabel()
        {
            return _uiComponentForm.StringResourceManager.GetString("BrowsePanelLabel");
        }

        /// <summary>
        /// Gets the panel icon.
        /// </summary>
        /// <returns>The panel icon.</returns>
        public override Image GetPanelIcon()
        {
            return _staticPanelImage;
        }

        /// <summary>
        /// Gets the panel's view tree item expanded/collapsed states.
        /// </summary>
        /// <returns>True is expanded, false is collapsed.</returns>
        public override bool[] GetGroupViewsTreeNodeExpandStates()
        {
            // The states come from the views control's group tree, so an array saved here must be
            // restored through SetGroupViewsTreeNodeExpandStates on a matching tree.
            return _viewsPanelControl.GetGroupViewsTreeNodeExpandStates();
        }

        /// <summary>
        /// Sets the tree view expanded/collapsed states.
        /// </summary>
        /// <param name="nodeExpandStates">True for expanded, false for collapsed.</param>
        public override void SetGroupViewsTreeNodeExpandStates(bool[] nodeExpandStates)
        {
            _viewsPanelControl.SetGroupViewsTreeNodeExpandStates(nodeExpandStates);
        }

    }
}
