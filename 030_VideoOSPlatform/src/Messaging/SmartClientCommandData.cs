using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Messaging
{
    /// <summary>
    /// The data of MessageId.SmartClient.SetCameraInViewCommand: the camera (and its stream) that the view item
    /// at Index of the destination window's view shows.
    /// </summary>
    [Serializable]
    public class SetCameraInViewCommandData
    {
        public int Index { get; set; }

        public FQID CameraFQID { get; set; }

        public Guid StreamId { get; set; }
    }

    /// <summary>
    /// The data of MessageId.SmartClient.SetSelectedViewItemCommand: how the view item selection moves
    /// ("Up", "Down", "Left", "Right", "Deselect", or "Index" to select the view item at LayoutIndex).
    /// </summary>
    [Serializable]
    public class SetSelectedViewItemData
    {
        public string MoveCommand { get; set; }

        public int LayoutIndex { get; set; }
    }

    /// <summary>
    /// The data of MessageId.SmartClient.TalkToSpeakerCommand: start (true) or stop (false) talking to the
    /// selected speaker.
    /// </summary>
    [Serializable]
    public class TalkToSpeakerData
    {
        public bool Talk { get; set; }
    }

    /// <summary>
    /// The data of MessageId.SmartClient.ShowCamerasInFloatingWindowCommand: the cameras that a new floating
    /// window shows, in live (or alarm) mode or in playback from BrowseTime.
    /// </summary>
    [Serializable]
    public class ShowCamerasInFloatingWindowData
    {
        public List<Item> Cameras { get; set; } = new List<Item>();

        public Mode Mode { get; set; } = Mode.ClientLive;

        public DateTime BrowseTime { get; set; }
    }
}
