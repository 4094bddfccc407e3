/*
 * Four data holders that extend APIGatewayGroupInfo, one each for microphone, speaker, metadata
 * device and event type groups. Each adds an array of child groups typed by its own group
 * interface, so groups can nest into a tree. Each also adds a Guid array. Both arrays start null
 * despite their non-nullable types, so readers must expect null until a caller assigns them. None
 * of the classes copies or checks the arrays it is given.
 */
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;
using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    public class APIGatewayMicrophoneGroupInfo : APIGatewayGroupInfo, IMicrophoneGroupInfo
    {
        /// <summary>
        /// The analyzer warnings for a settable collection property are silenced, so callers can
        /// replace a whole array rather than only its items; the same pattern repeats in each class
        /// below.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public IMicrophoneGroupInfo[] MicrophoneGroups { get; set; } = null!;

        public Guid[] Microphones { get; set; } = null!;
    }

    public class APIGatewaySpeakerGroupInfo : APIGatewayGroupInfo, ISpeakerGroupInfo
    {
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public ISpeakerGroupInfo[] SpeakerGroups { get; set; } = null!;

        public Guid[] Speakers { get; set; } = null!;
    }

    public class APIGatewayMetadataDeviceGroupInfo : APIGatewayGroupInfo, IMetadataDeviceGroupInfo
    {
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public IMetadataDeviceGroupInfo[] MetadataDeviceGroups { get; set; } = null!;

        public Guid[] MetadataDevices { get; set; } = null!;
    }

    /// <summary>
    /// Same shape as the three classes above, here for event type groups.
    /// </summary>
    public class APIGatewayEventTypeGroupInfo : APIGatewayGroupInfo, IEventTypeGroupInfo
    {
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public IEventTypeGroupInfo[] EventTypeGroups { get; set; } = null!;
        public Guid[] EventTypes { get; set; } = null!;
    }
}
