/*
 * Builds the setup panel. A shared icon is loaded once per type from an embedded resource. Views,
 * system and properties panel controls are created over one ControllerManager and registered with
 * the base panel. Selecting the panel switches the application into setup mode, and the expand
 * states of the views tree are passed through to the views control.
 */
using System.Drawing;
using System.Reflection;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Panel.Controls;
using VideoOS.RemoteClient.Application.UI.Panel.Elements;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Panel.Panels
{
	/// <summary>
	/// Setup panel
	/// </summary>
	public class SetupPanel : PanelBase
	{
        /// <summary>
        /// Shared by all instances, set in the static constructor and returned by GetPanelIcon.
        /// </summary>
        private static Image _staticPanelImage;

        private VideoOS.RemoteClient.Application.UI.Panel.Controls.SystemPanelControl _systemPanelControl;
        private VideoOS.RemoteClient.Application.UI.Panel.Controls.ViewsPanelControl _viewsPanelControl;
        private VideoOS.RemoteClient.Application.UI.Panel.Controls.PropertiesPanelControl _propertiesPanelControl;

        static SetupPanel()
        {
            Assembly a = Assembly.GetExecutingAssembly();
            string assemName = a.GetName().Name;
            // The resource name is the assembly's simple name plus the panel's folder path, so
            // renaming the assembly or moving the image breaks this lookup.
            _staticPanelImage = Image.FromStream(a.GetManifestResourceStream(assemName + ".UI.Panel.Panels.SetupPanel.resources.Options 3 32 n p.png"));
        }
		                
        /// <param name="controllerManager"></param>
        public SetupPanel(ControllerManager controllerManager) : base(controllerManager, new SetupPanelForm())
		{
			_systemPanelControl = new SystemPanelControl(controllerManager);
			_viewsPanelControl = new ViewsPanelControl(controllerManager);
            _propertiesPanelControl = new PropertiesPanelControl(controllerManager);

            // Registered in the order views, system, properties.
            AddPanelControl(_viewsPanelControl, false);
			AddPanelControl(_systemPanelControl, false);
            AddPanelControl(_propertiesPanelControl, false);


            // Default behavior
            _viewsPanelControl.AllowConfigurationChanges = true;
		}

        public override bool Selected
        {
            set
            {
                base.Selected = value;
                // Reads _selected after the base setter has run, so the mode changes only if the
                // base stored true. Deselecting leaves the application mode unchanged.
                if(_selected)
                {
                    _controllerManager.ApplicationController.ApplicationMode = ApplicationController.ApplicationModeType.SetupMode;
                }
            }
        }

        public override string GetPanelLabel()
        {
            return _uiComponentForm.StringResourceManager.GetString("SetupPanelLabel");
        }

        public override Image GetPanelIcon()
        {
            return _staticPanelImage;
        }

        public override bool[] GetGroupViewsTreeNodeExpandStates()
		{
			// The views control holds the group-views tree, so this only delegates.
			return _viewsPanelControl.GetGroupViewsTreeNodeExpandStates();
		}

		/// <param name="nodeExpandStates"></param>
		public override void SetGroupViewsTreeNodeExpandStates(bool[] nodeExpandStates)
		{
			_viewsPanelControl.SetGroupViewsTreeNodeExpandStates(nodeExpandStates);
		}
	}
}
