using System;

namespace VideoOS.SNMPCOMCommBridge
{
    /// <summary>
    /// The server side of the SNMP agent bridge: answers the agent's requests, hands it the queued
    /// traps, takes its keep-alives and queues traps for it.
    /// </summary>
    public interface ISNMPManager
    {
        string ProcessSNMPRequest(string request);

        string ProcessSNMPTrapRequest();

        void KeepAlive();

        void AddSNMPTrap(string trapXml);
    }

    /// <summary>
    /// The object that the SNMP agent reaches over .NET remoting; it passes each call on to the
    /// manager that published it.
    /// </summary>
    public class SNMPAgentRemotingCommObject : MarshalByRefObject
    {
        private readonly ISNMPManager _manager;

        public SNMPAgentRemotingCommObject(ISNMPManager manager)
        {
            _manager = manager ?? throw new ArgumentNullException(nameof(manager));
        }

        public string ProcessSNMPRequest(string request)
        {
            return _manager.ProcessSNMPRequest(request);
        }

        public string ProcessSNMPTrapRequest()
        {
            return _manager.ProcessSNMPTrapRequest();
        }

        public void KeepAlive()
        {
            _manager.KeepAlive();
        }

        /// <summary>
        /// The published object lives as long as the manager that published it.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
