/*
 * Runs a background plugin only inside the Smart Client that ties the shared ServerCommunication
 * to a MessageCommunication. Init creates and starts the MessageCommunication, and Close shuts it
 * down, so Close depends on Init having run first.
 */
namespace VideoOS.LPR.Plugin.Client.Communication
{
    using System.Collections.Generic;
    using System;
    
    using VideoOS.Platform;
    using VideoOS.Platform.Background;

    public class CommunicationBackgroundPlugin : BackgroundPlugin
    {
        MessageCommunication _messageCommunication;
        private ServerCommunication _serverCommunication;

        public CommunicationBackgroundPlugin(ServerCommunication serverCommunication)
        {
            // The same ServerCommunication instance is passed on to MessageCommunication in Init.
            _serverCommunication = serverCommunication;
        }

        public override void Close()
        {
            // If Init was never called, _messageCommunication is still null here and this call
            // throws.
            _messageCommunication.Close();
        }

        public override Guid Id
        {
            get { return Constants.LPRCommunicationBackgroundPluginId; }
        }

        public override void Init()
        {
            _messageCommunication = new MessageCommunication(_serverCommunication);
            _messageCommunication.Init();
        }

        public override string Name
        {
            get { return "CommunicationBackgroundPlugin"; }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override List<EnvironmentType> TargetEnvironments
        {
            // A new list is built on each read, so changes to it do not affect the plugin.
            get { return new List<EnvironmentType>() { EnvironmentType.SmartClient }; }
        }
    }
}
