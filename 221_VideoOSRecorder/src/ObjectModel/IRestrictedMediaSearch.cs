/*
 * Offers the same restriction queries as the handler, on a search object created by
 * IRestrictedMediaHandler.CreateSearch.
 */
using System;

namespace VideoOS.Recorder.ObjectModel
{
    internal interface IRestrictedMediaSearch
    {
        bool IsPlaybackRestricted(DateTime time);

        bool IsLiveRestricted { get; }
    }
}
