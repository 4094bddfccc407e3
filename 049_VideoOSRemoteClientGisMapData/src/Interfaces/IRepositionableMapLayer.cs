using System;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// A layer that the user places on the map by moving, scaling and rotating it.
    /// </summary>
    public interface IRepositionableMapLayer : IMapLayer
    {
        /// <summary>
        /// How the layer is moved, scaled and rotated on the map.
        /// </summary>
        GisTransformInfo TransformInfo { get; set; }

        /// <summary>
        /// The file of the layer's preview image in the repository.
        /// </summary>
        string PreviewImageFileName(Guid repositoryId);

        bool IsRepositionMode { get; set; }
    }
}
