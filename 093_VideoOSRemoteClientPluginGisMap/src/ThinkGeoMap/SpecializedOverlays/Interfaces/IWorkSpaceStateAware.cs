/*
 * One parameterless callback; ISelectionHelper's version also takes the source overlay.
 */
namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces
{
    internal interface IWorkSpaceStateAware
    {
        void OnWorkSpaceStateChanged();
    }
}
