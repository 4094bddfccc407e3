namespace VideoOS.RemoteClient.Application.UI.SmartMap
{
    /// <summary>
    /// The features (labels, backdrops) that a smart map layer of one kind shows; each kind has its own (049's
    /// CameraLayerFeatures, InputLayerFeatures...), got and set through the map control by kind.
    /// </summary>
    public interface ILayerFeatures
    {
    }
}
