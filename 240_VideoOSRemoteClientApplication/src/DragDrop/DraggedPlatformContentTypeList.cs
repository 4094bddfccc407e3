using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.DragDrop
{
    /// <summary>
    /// For DRARIVEL plugins to use as DragDrop.ContentType when using DrarivelPluginCamera objects in camera
    /// lists.  Using this class in the drag ('data') object will embed any DRARIVEL plugin in a camera
    /// when dragged to a camera tile.
    /// </summary>
    [Serializable]
    public class DraggedPlatformContentTypeList : List<string>
    {
    }
}
