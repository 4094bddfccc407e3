/*
 * Pairs a visitable command with the call-context information it came with, so both travel
 * together as one value whose properties are set only here.
 */
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
    internal class CommandPackage
    {
        public CommandPackage(
            IVisitableCommand command,
            ICallContextInfo callContextInfo)
        {
            Command = command;
            CallContextInfo = callContextInfo;
        }

        public IVisitableCommand Command { get; private set; }

        public ICallContextInfo CallContextInfo { get; private set; }
    }
}
