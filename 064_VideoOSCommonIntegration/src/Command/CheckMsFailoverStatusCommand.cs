/*
 * Serializable command holding one flag, ShouldInvokeNodeStartEvent, which is fixed in the
 * constructor and carried to whichever command visitor accepts it. Accept dispatches
 * synchronously, while AcceptAsync awaits the visitor's task.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration.Command
{
    [Serializable]
    [DataContract]
    public class CheckMsFailoverStatusCommand : CommonCommandBase
    {
        [DataMember]
        public bool ShouldInvokeNodeStartEvent { get; private set; }

        public CheckMsFailoverStatusCommand(bool shouldInvokeNodeStartEvent)
        {
            ShouldInvokeNodeStartEvent = shouldInvokeNodeStartEvent;
        }

        public override void Accept(ICommandVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }

            visitor.Visit(this);
        }

        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
	        if (visitor == null)
	        {
		        throw new ArgumentNullException(nameof(visitor));
	        }

	        // Because the task is awaited here, an exception from the visitor's task surfaces to
	        // the caller of AcceptAsync.
	        await visitor.Visit(this);
        }
    }
}
