/*
 * Declares one asynchronous call that creates a bookmark from BookmarkParams and returns an
 * IAsyncResult.
 */
using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public interface IAsyncBookmark
    {
        IAsyncResult CreateBookmark(BookmarkParams bookmarkParams, OnResponse onResponse = null);
    }
}
