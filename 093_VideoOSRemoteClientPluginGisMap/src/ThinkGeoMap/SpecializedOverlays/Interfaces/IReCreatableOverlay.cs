using System;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces
{
    /// <summary>
    /// Indicates overlays for which re-creation is allowed by table overlay.
    /// As example there are sub-overlays used by the "BuildingOverlay", which is re-creatable.
    /// </summary>
    public interface IReCreatableOverlay
    {
        /// <summary>
        /// Use it to request re-creation of re-creatable overlay. The method handlers must be declared in the table overlay.
        /// </summary>
        event EventHandler ReCreate;
    }
}
