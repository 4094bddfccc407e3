using System;

namespace VideoOS.UI.Common.WPF.Dashboard
{
    /// <summary>
    /// Flags, so values combine; Undefined is zero and so HasFlag(Undefined) is always true.
    /// </summary>
    [Flags]
    public enum ConfigurableEntityCategory
    {
        Undefined = 0,
        Server = 1,
        ServerType = 2,
        Camera = 4,
        CameraGroup = 8,
        CameraGrouping = 16,
        ServerGrouping = 32,
        All = Server | ServerType | Camera | CameraGroup | CameraGrouping | ServerGrouping,
        // Values the administration add-in (080) uses: the requests for all cameras and for the
        // other camera devices, whose camera groups it then fetches (this build's own bits).
        AllCameras = 64,
        OtherCameraDevices = 128,
        // Value the client's report viewer (240) uses: a request for the reportable entities, whose camera
        // groups it fetches as for the camera groupings (this build's own bit).
        Reportable = 256,
        // Values the client's report viewer (240) uses: the schedule-based and event-based state sources that its camera
        // tiles' requests filter by (this build's own bits).
        SystemScheduleBasedState = 512,
        SystemEventBasedState = 1024,
        // The requests the administration add-in's configuration report (080) makes for the entities of its
        // server tiles and of its camera tiles (all the kinds each tile can show).
        ServerTile = Server | ServerType | ServerGrouping,
        CameraTile = Camera | CameraGroup | CameraGrouping | AllCameras
    }

    public interface IConfigurableEntity
    {
        Guid TypeId { get; set; }
        Guid InstanceId { get; set; }
        string DisplayName { get; set; }
        ConfigurableEntityCategory Category { get; set; }
        IPickerChoice PickerChoice { get; set; }
        /// <summary>
        /// True means the entry only becomes a concrete choice after the picker dialog sets its
        /// IDs.
        /// </summary>
        bool RequiresPicking { get; }
    }
}
