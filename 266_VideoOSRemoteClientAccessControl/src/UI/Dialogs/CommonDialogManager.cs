using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.RemoteClient.AccessControl.Resources;

namespace VideoOS.RemoteClient.AccessControl.UI.Dialogs
{
    /// <summary>
    /// Opens the access control pick dialogs for the client's views.
    /// </summary>
    public class CommonDialogManager : ICommonDialogManager
    {
        /// <summary>
        /// The event types offered are those of the given units' systems.
        /// </summary>
        public IEnumerable<Guid> ShowSelectAccessControlEventsDialog(IEnumerable<Guid> eventTypeIds, IEnumerable<AccessControlOperationableInstance> operationableInstances)
        {
            var systems = new HashSet<Guid>(operationableInstances.Select(unit => unit.AccessControlSystemManager.Id));
            var eventTypes = AccessControlManagerCore.Instance.GetAccessControlElements(typeof(AccessControlEventType))
                .Where(eventType => systems.Contains(eventType.AccessControlSystemManager.Id));
            return SelectAccessControlTypesDialog.DoShowDialog(Strings.CUSTOM_EVENTS_PICKER_TITLE, eventTypes, eventTypeIds);
        }
    }
}
