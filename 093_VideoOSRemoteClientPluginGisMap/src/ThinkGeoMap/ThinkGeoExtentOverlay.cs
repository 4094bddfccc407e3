/*
 * Keeps the base extent overlay's mouse-down handling, but cancels any pan started with a button
 * other than the left one, so only left-dragging pans the map.
 */
using ThinkGeo.Core;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap
{
    public class ThinkGeoExtentOverlay : ExtentInteractiveOverlay
    {
        protected override InteractiveResult MouseDownCore(InteractionArguments interactionArguments)
        {
            var result = base.MouseDownCore(interactionArguments);
            if (ExtentChangedType == ExtentChangedType.Pan && interactionArguments.MouseButton != MapMouseButton.Left)
            {
                ExtentChangedType = ExtentChangedType.None;
            }
            return result;
        }
    }
}
