/*
 * Reports whether playback at a given time or live viewing is restricted, and creates search
 * objects for repeated playback checks.
 */
using System;

namespace VideoOS.Recorder.ObjectModel
{
    internal interface IRestrictedMediaHandler
    {
        IRestrictedMediaSearch CreateSearch();

        bool IsPlaybackRestricted(DateTime time);

        bool IsLiveRestricted { get; }
    }
}
