/*
 * Platform view item manager that gives the server communication object it was built with to each
 * workspace user control it generates, and leaves property editing and saving to the base class.
 */
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.Platform.Client;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace
{
    public class LPRWorkspaceViewItemManager : ViewItemManager
    {
        private ServerCommunication _serverCommunication;
        public LPRWorkspaceViewItemManager(ServerCommunication serverCommunication)
            : base("LPRWorkspaceViewItemManager")
        {
            _serverCommunication = serverCommunication;
        }

        public override ViewItemUserControl GenerateViewItemUserControl()
        {
            // Passes itself along as well, so the new control, and the view it builds, can reach
            // this manager.
            return new LPRWorkspaceViewItemUserControl(_serverCommunication, this);
        }

        public override PropertiesUserControl GeneratePropertiesUserControl()
        {
            return base.GeneratePropertiesUserControl();
        }

        protected override void SaveProperties()
        {
            base.SaveProperties();
        }


    }
}
