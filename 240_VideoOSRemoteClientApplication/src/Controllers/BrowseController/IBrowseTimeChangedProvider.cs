/*
 * Gives read access to the browse time and an event carrying TimeEventArgs when it changes;
 * BrowseController implements it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.Shared;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.BrowseController
{
    /// <summary>
    /// Implemented by <see cref="BrowseController"/>.
    /// </summary>
    public interface IBrowseTimeChangedProvider
    {
        /// <summary>
        /// Read-only here, so code holding only this interface cannot move the browse time.
        /// </summary>
        DateTime BrowseTime { get; }

        event EventHandler<TimeEventArgs> BrowseTimeChangedEvent;
    }
}
