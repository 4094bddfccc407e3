/*
 * Two layer shapes: a browse form with identity, map id, order, modifiers and MapLayerBrowseData
 * conversion, plus ILayer, which extends it with visibility, extent and level.
 */
using System;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.GisMapSharedData.DataContracts.Layer;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Layers
{
    public interface IBrowseLayer : IProperties, IAuditable<LayerAuditParameters>, IWcfObjectConvertible<MapLayerBrowseData>
    {
        Guid Id { get; set; }
        Guid MapId { get; set; }
        string Name { get; set; }
        string Note { get; set; }
        int Order { get; set; }
        int Modifiers { get; set; }
    }
    
    /// <summary>
    /// ILayer declares no WcfObject of its own, so its conversion still yields MapLayerBrowseData.
    /// </summary>
    public interface ILayer : IBrowseLayer
    {
        bool IsVisible { get; set; }
        Rectangle Extent { get; set; }
        Guid LevelId { get; set; }
    }
}
