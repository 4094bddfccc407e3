using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Decorators
{
    /// <summary>
    /// Adds child items (view zones, titles) to a layer visibility item.
    /// </summary>
    public interface ILayerVisibilityItemDataChildrenDecorator
    {
        void Decorate([NotNull] LayerVisibilityItemData layerVisibilityItemData);
    }
}
