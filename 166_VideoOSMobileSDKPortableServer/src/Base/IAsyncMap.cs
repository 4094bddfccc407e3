/*
 * Declares asynchronous map calls: fetching a map item by MapParams, and a validation call that
 * takes no parameters.
 */
using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public interface IAsyncMap
    {
        IAsyncResult GetMapItem(MapParams mapParams, OnResponse onresponse = null);
        IAsyncResult ValidateMapItem(OnResponse onresponse = null);
    }
}
