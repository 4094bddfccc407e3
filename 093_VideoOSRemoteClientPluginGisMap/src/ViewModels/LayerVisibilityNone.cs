/*
 * Placeholder "none" row shown last in the geographic list. Its Visible is a plain auto-property
 * that touches no layer and sends no telemetry, and IsGeographic always returns true.
 */
using VideoOS.RemoteClient.Plugin.GisMap.resources;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels
{
    internal sealed class LayerVisibilityNone : LayerVisibilityItemData
    {
        public override bool Visible
        {
            get;
            set;
        } 

        public override bool IsGeographic
        {
            get
            {
                return true;
            }
        }

        public LayerVisibilityNone()
        {
            Headline = Strings.LayerFlyoutNone;
        }
    }
}
