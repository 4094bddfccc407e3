/*
 * Serializable list of device ids that is carried as drag-and-drop data.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.DragDrop
{
    [Serializable]
    public class DraggedDeviceIdList : List<Guid>
    {
    }
}
