/*
 * Describes a camera together with its related microphone and speaker as three Guids mapped to XML
 * attributes, and supplies an IEqualityComparer that treats two instances as equal when all three
 * Guids match.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
    {
    public class CameraRelatedIds
        {
        [XmlAttribute(AttributeName = "CameraId")]
        public Guid CameraId { get; set; }
        /// <summary>
        /// The XML attribute name differs from the property name, so renaming the property does not
        /// change the serialized XML.
        /// </summary>
        [XmlAttribute(AttributeName = "RelatedMicrophone")]
        public Guid RelatedMicrohponeId { get; set; }
        [XmlAttribute(AttributeName = "RelatedSpeaker")]
        public Guid RelatedSpeakerId { get; set; }
        }
    public class CameraRelatedIdsEqualityComparer : IEqualityComparer<CameraRelatedIds>
        {
        public bool Equals(CameraRelatedIds x, CameraRelatedIds y)
            {
            return (x.CameraId == y.CameraId) && (x.RelatedMicrohponeId == y.RelatedMicrohponeId) && (x.RelatedSpeakerId == y.RelatedSpeakerId);
            }

        /// <summary>
        /// XORing the three hashes gives equal triples equal hashes, which keeps the hash
        /// consistent with Equals.
        /// </summary>
        public int GetHashCode(CameraRelatedIds obj)
            {
            return obj.CameraId.GetHashCode() ^ obj.RelatedMicrohponeId.GetHashCode() ^ obj.RelatedSpeakerId.GetHashCode();
            }
        }
    }
