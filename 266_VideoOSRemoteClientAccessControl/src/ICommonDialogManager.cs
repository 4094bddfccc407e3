using System;
using System.Collections.Generic;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;

namespace VideoOS.RemoteClient.AccessControl
{
    /// <summary>
    /// The access control dialogs that the client's views open.
    /// </summary>
    public interface ICommonDialogManager
    {
        /// <summary>
        /// Lets the user pick event types, the given ones checked; null when cancelled.
        /// </summary>
        IEnumerable<Guid> ShowSelectAccessControlEventsDialog(IEnumerable<Guid> eventTypeIds, IEnumerable<AccessControlOperationableInstance> operationableInstances);
    }
}
