/*
 * Event data for batch initialization: InitializeWorkroomsCore passes the full list of newly built
 * workrooms, disabled ones included, after every WorkroomAdded has fired and before any initial
 * selection events.
 */
using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.WorkroomController
{
    public class WorkroomsCreatedEventArgs : EventArgs
    {
        public IList<IWorkroom> CreatedWorkrooms { get; }

        public WorkroomsCreatedEventArgs([NotNull] IList<IWorkroom> createdWorkrooms)
        {
            createdWorkrooms.NullCheck();
            CreatedWorkrooms = createdWorkrooms;
        }
    }
}
