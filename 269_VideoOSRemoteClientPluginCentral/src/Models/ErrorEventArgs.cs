/*
 * Event data carrying a search error wrapper, which stays null until assigned.
 */
using System;

using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Models
{
    public class ErrorEventArgs : EventArgs
    {
        public ISearchErrorWrapper SearchErrorWrapper { get; set; }
    }
}
