/*
 * Pairs a command with the call context it was issued under so both travel as one object; only the
 * constructor sets the properties.
 */
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.RecorderCommunication
{
    internal class CommandPackage
    {
        public CommandPackage(CommandBase commandBase, ICallContextInfo callContextInfo)
        {
            CommandBase = commandBase;
            CallContextInfo = callContextInfo;
        }

        public CommandBase CommandBase
        {
            get;
            private set;
        }

        public ICallContextInfo CallContextInfo
        {
            get;
            private set;
        }
    }
}
