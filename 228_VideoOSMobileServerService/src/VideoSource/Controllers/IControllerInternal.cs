/*
 * Declares the internal contract behind playback control: the owner assigns callbacks for state,
 * time, frame fetching and client iteration, then drives playback through ChangeState, GoToTime
 * and GoToFrame.
 */
using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Platform.Data;

namespace VideoOS.Mobile.Server.Service.VideoSource.Controllers
{
    internal delegate void OnClient (ClientData clientData);
    /// <summary>
    /// A ClientsIterator is given an OnClient callback, which it can invoke with each ClientData it
    /// supplies.
    /// </summary>
    internal delegate void ClientsIterator (OnClient onClient);
    internal delegate void StateChangedInternal (PlaybackFlags newFlags, double speed);

    /// <summary>
    /// None, Previous and Next are the steps passed to GoToFrame and to the ObtainFrame delegate.
    /// </summary>
    public enum FrameMove
    {
        None,
        Previous,
        Next
    }

    internal interface IControllerInternal
    {
        StateChangedInternal StateChanged { get; set; }
        TimeChanged TimeChanged { get; set; }
        ObtainFrame ObtainFrame { get; set; }
        ClientsIterator Iterator { get; set; }
        Guid Id { get; }
        
        void ChangeState (PlaybackFlags playbackFlags, double speed = 0, bool autoLoop = false);
        void ClientTimeChanged (Guid clientId, PlaybackTimeInformationCustom clientTimeInformationData);
        
        int Fps { get; set; }
        VideoChannel.TimeRange PlaybackRange { get; set; }

        void GoToTime (DateTime utcTime);
        void GoToFrame (FrameMove frameMove);
    }
}
