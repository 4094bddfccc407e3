/*
 * Declares one asynchronous call that fetches banners, with an optional callback.
 */
using System;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public interface IAsyncBanner
    {
        IAsyncResult GetBanners(OnResponse onResponse = null);
    }
}
