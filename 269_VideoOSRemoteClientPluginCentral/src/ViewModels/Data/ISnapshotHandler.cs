/*
 * Declares the contract of a snapshot fetcher: a caller subscribes to AllResultsReceived and then
 * calls GetSnapshots.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Results;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;
using static VideoOS.Platform.Data.ThumbnailQueue;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data
{
    /// <summary>
    /// What SnapshotHandler offers to the classes that take it through this interface.
    /// </summary>
    internal interface ISnapshotHandler
    {
        /// <summary>
        /// Carries SnapshotHandlerEventArgs. Subscribe before calling GetSnapshots, since a handler
        /// added after the event is raised does not receive it.
        /// </summary>
        event EventHandler<SnapshotHandlerEventArgs> AllResultsReceived;
        /// <summary>
        /// Returns void, so results reach callers only through AllResultsReceived.
        /// </summary>
        void GetSnapshots();
    }
}
