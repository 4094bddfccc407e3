/*
 * Request for Drarivel items of one Kind inside a map Area, with three clustering settings and the
 * buildings in the extent together with their active levels, all packed by the base class into its
 * DataProperties list.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Building;
using VideoOS.GisMapSharedData.DataContracts.Repository;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetDrarivelItemsByKindAndAreaParams", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class GetDrarivelItemsByKindAndAreaParams : ParamsRespBase
    {
        [DataProperty]
        public Guid Kind { get; set; }
        /// <summary>
        /// Rectangle is a class-data type, so Area is sent as a nested record typed "Rectangle"
        /// rather than as one value.
        /// </summary>
        [DataProperty]
        public Rectangle Area { get; set; }
        [DataProperty]
        public double ClusteringThreshold { get; set; }
        [DataProperty]
        public double MinimumScaleToCluster { get; set; }
        [DataProperty]
        public int ClusterLevelOffset { get; set; }
        [DataProperty]
        public BuildingWithActiveLevelData[] BuildingsInExtent { get; set; }
        public GetDrarivelItemsByKindAndAreaParams()
        {
        }
    }
}
