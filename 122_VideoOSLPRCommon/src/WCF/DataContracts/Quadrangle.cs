/*
 * Four independent corner points, so together they describe any four-sided region; members not
 * declared here are kept in ExtensionData across a round trip.
 */
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://lpr.example/2/LPRCommand")]
    public class Quadrangle : IExtensibleDataObject
    {
        [DataMember]
        public Point UpperLeft { get; set; }
        [DataMember]
        public Point UpperRight { get; set; }
        [DataMember]
        public Point LowerLeft { get; set; }
        [DataMember]
        public Point LowerRight { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
