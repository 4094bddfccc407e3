/*
 * Declares asynchronous action calls: listing actions from OutputsEventsParams and activating one
 * from ActivateParams, each with an optional OnResponse callback.
 */
#region using statements

using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;

#endregion

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public interface IAsyncActions
    {
        IAsyncResult GetActions(OutputsEventsParams actionsParams, OnResponse onResponse = null);
        IAsyncResult ActivateAction(ActivateParams activateParams, OnResponse onResponse = null);
    }
}
