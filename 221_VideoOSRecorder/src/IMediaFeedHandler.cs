/*
 * Contract for a frame buffer between a producer calling PutFrame and waiting readers.
 * RegisterEvent and GetNextMedia both take a ManualResetEvent with the reader's last sync time and
 * frame index. ReleaseFrame takes the frame by reference. The handler also reports stream removal,
 * current resolution and registration changes.
 */
using System;
using System.Threading;

using VideoOS.Common.Integration.Media;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Interface for handling feeds
    /// </summary>
    internal interface IMediaFeedHandler
    {
        void PutFrame(GenericFrame frame);
        GenericFrame GetNextMedia(ManualResetEvent manualResetEvent, DateTime lastSyncTime, int lastFrameIndex);
        GenericFrame FindLastKeyframe();
        void ReleaseFrame(ref GenericFrame frame);
        void ClearFrames(bool onlyActiveMedia);
        void RegisterEvent(ManualResetEvent manualResetEvent, DateTime lastSyncTime, int lastFrameIndex);
        void UnregisterEvent(ManualResetEvent manualResetEvent);
        int FindRegisteredEventCount();
        void SignalStreamRemoved();
        bool StreamRemoved { get; }
        bool GetCurrentResolution(out int width, out int height);

        event EventHandler<MediaFeedRegistrationChangedEventArgs> RegistrationChanged;
    }
}
