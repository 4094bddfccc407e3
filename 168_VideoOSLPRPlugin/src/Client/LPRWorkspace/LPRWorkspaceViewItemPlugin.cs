/*
 * Registers the LPR workspace view item with the platform under a fixed id. It keeps the server
 * communication object it is given and passes it to every manager it generates, so all controls
 * built through it share that one object. It has no icon, an empty name and no setup entry.
 */
using System;
using System.Drawing;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace
{
    public class LPRWorkspaceViewItemPlugin : ViewItemPlugin
    {

        private ServerCommunication _serverCommunication;
        public LPRWorkspaceViewItemPlugin(ServerCommunication serverCommunication)
        {
            _serverCommunication = serverCommunication;
        }

        public override void Close()
        {
        }


        /// <summary>
        /// Each call makes a fresh manager, but each one shares the same server communication
        /// object.
        /// </summary>
        public override ViewItemManager GenerateViewItemManager()
        {
            return new LPRWorkspaceViewItemManager(_serverCommunication);
        }

        public override System.Drawing.Image Icon
        {
            get { return null; }
        }

        public override Guid Id
        {
            get
            {
                // This id is what ties the platform's view item to this plugin.
                return Constants.LPRWorkspaceViewItemId;
            }
        }

        public override void Init()
        {
        }

        public override string Name
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Returning true keeps this view item out of the setup item list.
        /// </summary>
        public override bool HideSetupItem { get { return true; } }

    }
}
