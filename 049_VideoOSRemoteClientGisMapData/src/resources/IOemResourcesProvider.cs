using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace VideoOS.RemoteClient.GisMapData.resources
{
    /// <summary>
    /// The device icons of one device kind, by icon id (the OEM resources' images).
    /// </summary>
    public interface IOemResourcesProvider
    {
        Lazy<Dictionary<Guid, ImageSource>> DeviceIcons { get; }
    }
}
