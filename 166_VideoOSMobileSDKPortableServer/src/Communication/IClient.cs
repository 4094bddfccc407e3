/*
 * Callback delegate type that takes the IAsyncResult of an asynchronous operation.
 */
using System;

namespace VideoOS.Mobile.SDK.Portable.Server.Communication
{
    public delegate void OnCompletion(IAsyncResult result);
}
