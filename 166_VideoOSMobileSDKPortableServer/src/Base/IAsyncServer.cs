/*
 * Declares asynchronous server calls for status, for applying string key/value settings, and for
 * reading a configuration by name and Guid. GetServerStatus takes its callback before its optional
 * params.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public interface IAsyncServer
    {
        IAsyncResult GetServerStatus(OnResponse onResponse = null, GetServerStatusParams tServerStatusParams = null);

        IAsyncResult ApplySettings(Dictionary<string, string> settings, OnResponse onResponse = null);

        IAsyncResult GetConfiguration(string name, Guid id, OnResponse onResponse = null);
    }
}
