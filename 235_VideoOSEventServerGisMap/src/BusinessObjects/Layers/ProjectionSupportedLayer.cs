/*
 * Abstract base for layers that carry an SRID, an original extent and transform info, and converts
 * them to and from ProjectionSupportedLayerData. The parameterless constructor starts with an
 * empty Rectangle and TransformInfo. The contract constructor copies matching properties, then
 * rebuilds the extent and transform info from the contract when they are present.
 * WcfObjectCopyData writes them back as their WcfObject forms, and subclasses chain onto it
 * through base calls.
 */
using System;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Layers
{
    [DatabaseTypeName(@"ProjectionSupportedLayer")]
    [Datagram(typeof(ProjectionSupportedLayerData))]
    public abstract class ProjectionSupportedLayer : Layer
    {
        protected ProjectionSupportedLayer()
        {
            OriginalExtent = new Rectangle();
            TransformInfo = new TransformInfo();

            CopyPropertyHelper.AddPropertyMap<ProjectionSupportedLayer, ProjectionSupportedLayerData>();
        }

        protected ProjectionSupportedLayer(ProjectionSupportedLayerData layer) : base(layer)
        {
            if (layer == null)
                throw new ArgumentNullException(nameof(layer));

            CopyPropertyHelper.AddPropertyMap<ProjectionSupportedLayer, ProjectionSupportedLayerData>();
            CopyPropertyHelper.CopyMatchingProperties(layer, this);

            // Runs after the property copy, so a non-null contract extent overrides whatever the
            // copy left. When the contract has none, this constructor creates no Rectangle and the
            // property may stay null.
            if (layer.OriginalExtent != null)
                OriginalExtent = new Rectangle(layer.OriginalExtent);

            if (layer.TransformInfo != null)
                TransformInfo = new TransformInfo(layer.TransformInfo);
        }

        protected override void WcfObjectCopyData(MapLayerBrowseData layer)
        {
            base.WcfObjectCopyData(layer);
            var projectionSupportedLayer = layer as ProjectionSupportedLayerData;
            CopyPropertyHelper.CopyMatchingProperties(this, projectionSupportedLayer);

            // ReSharper disable ConstantConditionalAccessQualifier
            // ReSharper disable ConstantNullCoalescingCondition
            projectionSupportedLayer.OriginalExtent = OriginalExtent?.WcfObject ?? new Rectangle().WcfObject;
            // A null extent or transform info is sent as the WcfObject of a new default instance
            // instead of failing on a null reference.
            projectionSupportedLayer.TransformInfo = TransformInfo?.WcfObject ?? new TransformInfo().WcfObject;
            // ReSharper restore ConstantNullCoalescingCondition
            // ReSharper restore ConstantConditionalAccessQualifier
        }

        [Property]
        public int SRID { get; set; }

        [Property]
        public Rectangle OriginalExtent { get; set; }

        [Property]
        public TransformInfo TransformInfo { get; set; }
    }
}
