/*
 * Offline and export members of a camera view item, each taking a data directory as a string:
 * InitializeOffline, and two serializers that write the item to an XmlTextWriter, one for an
 * export and one for offline use.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Threading.Tasks;
using System.Xml;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.VideoQuality;
using VideoOS.RemoteClient.Data.Export;
using VideoOS.Shared.ServerAPI;
using VideoOS.Platform.Util;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType
{
    /// <summary>
    /// Implemented by <see cref="CameraViewItem"/>.
    /// </summary>
    public interface IOfflineViewItem
    {
        void InitializeOffline(string dataDirectory);

        /// <summary>
        /// Both serializers take the same two arguments, so only their names tell export from
        /// offline.
        /// </summary>
        void SerializeViewItemExport(XmlTextWriter xmlTextWriter, string dataDirectory);

        void SerializeViewItemOffline(XmlTextWriter xmlTextWriter, string dataDirectory);
    }
}
