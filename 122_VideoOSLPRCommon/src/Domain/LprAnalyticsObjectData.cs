/*
 * Describes the LPR analytics data that LprAnalyticsObjectDataLoader reads from the JSON object
 * data of an alarm event line. The vehicle properties and the plate style stay null when the JSON
 * omits them.
 */
using System.Runtime.Serialization;

using VideoOS.LPR.Common.WCF.DataContracts;

#nullable enable

namespace VideoOS.LPR.Common.Domain
{
    public class LprAnalyticsObjectData
    {
        [DataMember]
        public string? PlateStyleId { get; set; }

        /// <summary>
        /// This is left at the enum's default value when the JSON does not contain it.
        /// </summary>
        [DataMember]
        public MatchListItemType MatchListItemType { get; set; }

        [DataMember]
        public VehicleProperty? VehicleType { get; set; }

        [DataMember]
        public VehicleProperty? VehicleColor { get; set; }

        [DataMember]
        public VehicleProperty? VehicleMake { get; set; }

        [DataMember]
        public VehicleProperty? VehicleModel { get; set; }

        [DataMember]
        public VehicleProperty? VehicleSide { get; set; }
    }
}
