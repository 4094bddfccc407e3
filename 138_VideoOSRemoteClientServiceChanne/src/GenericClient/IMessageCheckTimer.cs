/*
 * Timer abstraction for rescheduling by due time and period, and for signalled disposal.
 */
using System.Threading;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    internal interface IMessageCheckTimer
    {
        bool Change(int dueTime, int period);
        bool Dispose(WaitHandle notifyObject);
    }
}
