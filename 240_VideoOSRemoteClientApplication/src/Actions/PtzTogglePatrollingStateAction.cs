using System;
using System.Drawing;
using System.Reflection;

using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
	/// <summary>
	/// Toggle patrolling at toggle speed or previous/next preset for PTZ cameras.
	/// </summary>
	public class PtzTogglePatrollingStateAction: ActionBase, IOverlayButtonCapability
	{
		#region Construct

		/// <summary>
		/// Construct a new PTZ Toggle Patrolling Button State Action. For internal use by SC only.
		///</summary>
		public PtzTogglePatrollingStateAction()
			: base()
		{
		}
		#endregion

		/// <summary>
		/// 
		/// </summary>
		public override Guid Id
        {
            // The Guid is built from the same literal on every access, so the value never changes.
            get { return new Guid("2ABD9ADA-1438-11DC-92C8-C35056D89593"); }
        }


		/// <summary>
		/// 
		/// </summary>
		public override IActionGroup Group
        {
            get { return ActionGroupManager.PtzGroup; }
        }

        protected static Image _actionIcon;

        /// <summary>
        /// 
        /// </summary>
        public override Image Icon
        {
            get 
            {
                if (_actionIcon == null)
                {
                    // The icon is loaded once and then shared by all instances of this class.
                    _actionIcon = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(Assembly.GetExecutingAssembly().GetName().Name + ".Actions.resources." + "icn16x16_single_PTZ.png"));
                }
                return _actionIcon;

            }
        }


        /// <summary>
        /// 
        /// </summary>
        public override MethodInfo MethodInfo
        {
            get
            {
                // This string must match the public method name below, or GetMethod returns null.
                return this.GetType().GetMethod("PtzTogglePatrollingState");
            }
        }

        /// <summary>
        /// Indicates whether this action is to be accessible from API on the client as well as use by the ApplicationActionPlugin and ApplicationButton.ExecuteAction
        /// </summary>
        public override bool ApiVisible
        {
            get { return true; }
        }

		/// <summary>
		/// Toggle patrolling at toggle speed or previous/next preset for PTZ camera in selected view item.
		/// </summary>
		public void PtzTogglePatrollingState()
        {
            // Only the controller manager of the globally selected window is consulted.
            Controllers.ControllerManager.IControllerManager cm = ControllerManager.MultiWindowController.GetGlobalSelectedWindowControllerManager();
			// Nothing is sent when that window has no selected view item.
			if (cm.ApplicationController.GlobalSelectedViewItem != null)
			{
				// The live controller is the selected workroom's, in the same globally selected window.
				SelectedWorkroom.LiveController.PtzTogglePatrollingState(null);
			}
        }
    }
}
