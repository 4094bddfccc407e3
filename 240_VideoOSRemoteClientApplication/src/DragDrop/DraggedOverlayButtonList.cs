/*
 * Serializable list of arbitrary objects that is carried as drag-and-drop data.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.DragDrop
{
    [Serializable]
    public class DraggedOverlayButtonList : List<object>
    {
    }
}
