/*
 * Holds four corner Positions and converts them to and from the contract TransformInfo, exposing
 * them as named properties through PropertyDataHelper. Unlike Rectangle, each corner is stored on
 * its own, so the four points can describe any quadrilateral, such as a rotated or skewed outline.
 * Both constructors register the copy map and the property definitions, and the contract
 * constructor then rebuilds each non-null corner as a Position.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.Utilities;
using VideoOS.Utilities.Interfaces;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.EventServer.GisMap.Utilities;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects
{
    /// <summary>
    /// Transformation info for the outline of the floortype
    /// </summary>
    public class TransformInfo : IProperties
    {
        /// <summary>
        /// All four corners start at 0,0,0, so WcfObject and property reads find no null corners on
        /// a fresh object.
        /// </summary>
        public TransformInfo()
        {
            UpperLeft = new Position();
            UpperRight = new Position();
            LowerLeft = new Position();
            LowerRight = new Position();

            CopyPropertyHelper.AddPropertyMap<TransformInfo, GisMapSharedData.DataContracts.TransformInfo>();
            PropertyDataHelper.AddPropertyDefinitions(GetType());
        }

        public TransformInfo(GisMapSharedData.DataContracts.TransformInfo transformInfo)
        {
            if (transformInfo == null)
                throw new ArgumentNullException(nameof(transformInfo));

            CopyPropertyHelper.AddPropertyMap<TransformInfo, GisMapSharedData.DataContracts.TransformInfo>();
            // The corners are converted after the copy step, so each corner present in the
            // contract ends up as a business Position.
            CopyPropertyHelper.CopyMatchingProperties<GisMapSharedData.DataContracts.TransformInfo, TransformInfo>(transformInfo, this, true);
            PropertyDataHelper.AddPropertyDefinitions(GetType());

            // Copy properties

            if (transformInfo.UpperLeft != null)
                UpperLeft = new Position(transformInfo.UpperLeft);

            // Each corner is handled on its own: a null contract corner leaves only that corner as
            // the copy step set it and does not affect the others.
            if (transformInfo.UpperRight != null)
                UpperRight = new Position(transformInfo.UpperRight);

            if (transformInfo.LowerLeft != null)
                LowerLeft = new Position(transformInfo.LowerLeft);

            if (transformInfo.LowerRight != null)
                LowerRight = new Position(transformInfo.LowerRight);
        }

        [Property]
        public Position UpperLeft { get; set; }

        [Property]
        public Position UpperRight { get; set; }

        [Property]
        public Position LowerLeft { get; set; }

        [Property]
        public Position LowerRight { get; set; }

        public ReadOnlyCollection<PropertyName> PropertyNames =>
            PropertyDataHelper.PropertyNames(GetType());

        public bool UpdateProperties(System.Collections.Generic.IEnumerable<PropertyData> propertyData) =>
            PropertyDataHelper.UpdateProperties(this, propertyData);
        
        public ReadOnlyCollection<PropertyData> Properties => PropertyDataHelper.Properties(this);

        /// <summary>
        /// Null corners are sent as zero Positions, so a partly filled object still yields a
        /// contract with all four corners; with only UpperLeft set, for example, the other three
        /// corners go out at 0,0,0.
        /// </summary>
        public GisMapSharedData.DataContracts.TransformInfo WcfObject
        {
            get
            {
                var wcfObject = new GisMapSharedData.DataContracts.TransformInfo();
                CopyPropertyHelper.CopyMatchingProperties<TransformInfo, GisMapSharedData.DataContracts.TransformInfo>(this, wcfObject, true);
                wcfObject.UpperLeft = UpperLeft != null ? UpperLeft.WcfObject : new Position().WcfObject;
                wcfObject.UpperRight = UpperRight != null ? UpperRight.WcfObject : new Position().WcfObject;
                wcfObject.LowerLeft = LowerLeft != null ? LowerLeft.WcfObject : new Position().WcfObject;
                wcfObject.LowerRight = LowerRight != null ? LowerRight.WcfObject : new Position().WcfObject;
                return wcfObject;
            }
        }
    }
}
