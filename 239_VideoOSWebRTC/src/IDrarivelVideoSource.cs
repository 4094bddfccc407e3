/*
 * Extends the SIPSorcery IVideoSource with camera control: PTZ moves with per-axis speeds,
 * stopping, single-direction moves, Aux switching, preset listing and selection, and the playback
 * controller ID. PTZDirection takes implicit values 0 to 10 (Down 0, Home 3, ZoomOut 10), which
 * match PtzMoveDirection's explicit numbers, so a numeric cast between the two enums keeps the
 * direction; reordering either enum breaks that.
 */
using SIPSorceryMedia.Abstractions;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.WebRTC.DataModel;

namespace VideoOS.WebRTC;
public interface IDrarivelVideoSource : IVideoSource
{
    enum PTZDirection
    {
        Down,
        DownLeft,
        DownRight,
        Home,
        Left,
        Right,
        Up,
        UpLeft,
        UpRight,
        ZoomIn,
        ZoomOut
    }
    void PTZMoveStartExecute(double pan, double tilt, double zoom, double panSpeed, double tiltSpeed, double zoomSpeed);
    void PTZMoveStopExecute();
    void PTZMoveExecute(PTZDirection ptzDirection);
    void PTZAUXExecute(bool On, int number);
    IEnumerable<WebRTCPresetItem> GetPresets();
    void GotoPreset(WebRTCPresetItem presetItem);
    FQID GetPlaybackControllerID();
}
