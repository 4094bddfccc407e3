/*
 * Defines four retrieval states for sources and two delegate signatures for update and
 * state-change notifications.
 */
using System;
using VideoOS.Transact.Webservice;

namespace VideoOS.RemoteClient.Plugin.Transact
{
    public enum SourcesRetrieverState { NotStarted, Retrieving, Failed, Done };
    public delegate void SourcesUpdatedEventHandler(object sender);
    public delegate void SourceRetrieverStateChangedEventHandler(object sender, EventArgs e);
}
