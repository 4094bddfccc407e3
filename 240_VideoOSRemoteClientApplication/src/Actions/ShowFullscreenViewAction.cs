using VideoOS.RemoteClient.Application.Data.Configuration;
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
	/// <summary>
	/// Makes it possible to change to fullscreen mode.
	/// </summary>
	public class ShowFullscreenViewAction : ActionBase, IButtonAction
	{
        /// <summary>
		/// The Guid uniquely identifying this class.
		/// </summary>
		public override Guid Id
		{
            get { return new Guid("D5CE548C-6516-400d-BB85-6DBD66FE6552"); }
        }

        /// <summary>
		/// Gets the associated ActionGroup for this Action.
		/// </summary>
		public override IActionGroup Group
		{
			get
			{
				return ActionGroupManager.ApplicationGroup;
			}
		}

        /// <summary>
        /// Check license
        /// </summary>
        public override bool PluginLicenseOk
        {
            get
            {
                return true;
            }
        }

		/// <summary>
		/// Gets information about the method to be called when an action has to be performed - for instance when the user activates an action button.
		/// </summary>
		public override MethodInfo MethodInfo
		{
			// The method is looked up by name, so this string must match ShowFullScreenView in its
			// exact casing.
			get { return GetType().GetMethod("ShowFullScreenView"); }
		}

		/// <summary>
		/// Check server version
		/// </summary>
		public override bool ApiVisible
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Shows the full-screen.
		/// </summary>
		public void ShowFullScreenView()
		{
            if (!IsReady)
                return;

            // Fullscreen applies to the globally selected window manager, not necessarily to the
            // workroom's window.
            GetGlobalSelectedWindowManager.EnterFullScreen();
        }
    }
}
