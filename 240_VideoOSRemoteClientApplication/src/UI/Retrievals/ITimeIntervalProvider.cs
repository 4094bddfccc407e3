/*
 * Declares one read-only TimeInterval property, so code can get a retrieval's time interval
 * without depending on the view model that supplies it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.CrossServerTime;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.Data.Retrievals;
using VideoOS.RemoteClient.Application.UI.Caching;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.RemoteClient.Application.UI.Retrievals.resources;
using VideoOS.UI.Common.WPF.Utils.Validation;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.Controllers;
using VideoOS.Shared.ServerAPI;
using VideoOS.Platform.Search;

namespace VideoOS.RemoteClient.Application.UI.Retrievals
{
    /// <summary>
    /// Implemented by <see cref="RetrievalViewModel"/>.
    /// </summary>
    public interface ITimeIntervalProvider
    {
        /// <summary>
        /// The interface gives no change notification, so callers that need the latest interval
        /// must read this property again.
        /// </summary>
        TimeInterval TimeInterval { get; }
    }
}
