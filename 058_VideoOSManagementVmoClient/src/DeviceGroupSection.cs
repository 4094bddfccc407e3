/*
 * Exposes the device groups of one management server as six typed collections, one per device
 * kind: camera, microphone, metadata, speaker, output and input. Each collection is handed a
 * private load method. Every load method asks the shared repositories for objects of its group
 * type whose parent is this management server and passes the refreshCachedObjects flag straight
 * through. A NotSupportedException from that lookup becomes an empty array. The constructor sets
 * both fields before building the collections, because the load methods read them.
 */
using System;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Grouping of device groups.
    /// </summary>
    /// <remarks>
    /// Contains all device groups assigned to different devices under the current Management Server.
    /// </remarks>
    public class DeviceGroupSection
    {
        /// <summary>
        /// Repositories of the owning management server, shared by all six load methods.
        /// </summary>
        private readonly IVmoRepositories Repositories;
        private readonly Guid ManagementServerId;

        internal DeviceGroupSection(ManagementServer managementServer)
        {
            Repositories = managementServer.Repositories;
            // The server's InternalId string is parsed as a Guid here, so an InternalId that is
            // not in Guid form makes the constructor throw a FormatException.
            ManagementServerId = new Guid(managementServer.InternalId);
            // Each collection gets false as its isInitialized argument and is bound to a load
            // method of this instance; the collection decides when to call it.
            CameraDeviceGroups = new CameraDeviceGroupCollection(LoadCameraDeviceGroups, managementServer, false);
            MicrophoneDeviceGroups = new MicrophoneDeviceGroupCollection(LoadMicrophoneDeviceGroups, managementServer, false);
            MetadataDeviceGroups = new MetadataDeviceGroupCollection(LoadMetadataDeviceGroups, managementServer, false);
            SpeakerDeviceGroups = new SpeakerDeviceGroupCollection(LoadSpeakerDeviceGroups, managementServer, false);
            OutputDeviceGroups = new OutputDeviceGroupCollection(LoadOutputDeviceGroups, managementServer, false);
            InputDeviceGroups = new InputDeviceGroupCollection(LoadInputDeviceGroups, managementServer, false);
        }

        /// <summary>
        /// Gets the collection of device groups with cameras.
        /// </summary>
        public CameraDeviceGroupCollection CameraDeviceGroups { get; private set; }

        /// <summary>
        /// Gets the collection of device groups with microphones.
        /// </summary>
        public MicrophoneDeviceGroupCollection MicrophoneDeviceGroups { get; private set; }

        /// <summary>
        /// Gets the collection of device groups with metadata.
        /// </summary>
        public MetadataDeviceGroupCollection MetadataDeviceGroups { get; private set; }

        /// <summary>
        /// Gets the collection of device groups with speakers.
        /// </summary>
        public SpeakerDeviceGroupCollection SpeakerDeviceGroups { get; private set; }

        /// <summary>
        /// Gets the collection of device groups with outputs.
        /// </summary>
        public OutputDeviceGroupCollection OutputDeviceGroups { get; private set; }

        /// <summary>
        /// Gets the collection of device groups with inputs.
        /// </summary>
        public InputDeviceGroupCollection InputDeviceGroups { get; private set; }

        //LoadMethod
        private CameraDeviceGroup[] LoadCameraDeviceGroups(bool refreshCachedObjects)
        {
            // A NotSupportedException from the lookup yields an empty array, so camera groups read
            // as none instead of failing the load; any other exception still reaches the caller.
            try
            {
                return Repositories.GetObjectsByParentId<ManagementServer, CameraDeviceGroup>(ManagementServerId, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                // A new zero-length array is built on each unsupported call, so callers never
                // share an instance.
                return new CameraDeviceGroup[0];
            }
        }

        //LoadMethod
        private MicrophoneDeviceGroup[] LoadMicrophoneDeviceGroups(bool refreshCachedObjects)
        {
            try
            {
                // Same pattern as the camera loader, with microphone groups as the child type.
                return Repositories.GetObjectsByParentId<ManagementServer, MicrophoneDeviceGroup>(ManagementServerId, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                return new MicrophoneDeviceGroup[0];
            }
        }

        //LoadMethod
        private MetadataDeviceGroup[] LoadMetadataDeviceGroups(bool refreshCachedObjects)
        {
            try
            {
                // Same pattern, with metadata groups as the child type.
                return Repositories.GetObjectsByParentId<ManagementServer, MetadataDeviceGroup>(ManagementServerId, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                return new MetadataDeviceGroup[0];
            }
        }

        //LoadMethod
        private SpeakerDeviceGroup[] LoadSpeakerDeviceGroups(bool refreshCachedObjects)
        {
            try
            {
                // Same pattern, with speaker groups as the child type.
                return Repositories.GetObjectsByParentId<ManagementServer, SpeakerDeviceGroup>(ManagementServerId, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                return new SpeakerDeviceGroup[0];
            }
        }

        //LoadMethod
        private OutputDeviceGroup[] LoadOutputDeviceGroups(bool refreshCachedObjects)
        {
            try
            {
                // Same pattern, with output groups as the child type.
                return Repositories.GetObjectsByParentId<ManagementServer, OutputDeviceGroup>(ManagementServerId, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                return new OutputDeviceGroup[0];
            }
        }

        //LoadMethod
        private InputDeviceGroup[] LoadInputDeviceGroups(bool refreshCachedObjects)
        {
            try
            {
                // Last of the six loaders; a new device kind needs a loader of this shape plus a
                // collection built in the constructor.
                return Repositories.GetObjectsByParentId<ManagementServer, InputDeviceGroup>(ManagementServerId, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                return new InputDeviceGroup[0];
            }
        }
    }
}
