using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// VmoObject representing an Microphone DeviceGroup in the configuration
    /// </summary>
    [EntityName("MicrophoneDeviceGroup")]
    public class MicrophoneDeviceGroup : DeviceGroup
    {
        internal MicrophoneDeviceGroup(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized) :
            base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // The collections get the load methods, not loaded data, so nothing is fetched while
            // the object is built. isInitialized is handed on unchanged to each collection.
            MicrophoneDeviceMembers = new MicrophoneDeviceCollection(LoadDevices, this, isInitialized);
            MicrophoneDeviceGroupMembers = new MicrophoneDeviceGroupCollection(LoadDeviceGroups, this, isInitialized);
        }

        #region Public properties

        /// <summary>
        /// Get collection of all microphone device groups in this device group.
        /// </summary>
        public MicrophoneDeviceGroupCollection MicrophoneDeviceGroupMembers { get; private set; }

        /// <summary>
        /// Get collection of all microphone devices in this device group.
        /// </summary>
        public MicrophoneDeviceCollection MicrophoneDeviceMembers { get; private set; }

        /// <summary>
        /// Get parent device group, null if at top of tree.
        /// </summary>
        public MicrophoneDeviceGroup ParentMicrophoneDeviceGroup
        {
            get
            {
                // A null or empty ParentGroupId marks a top-level group, so the getter returns
                // null without asking the repository. The property is read twice, once for the
                // test and once for the lookup.
                if (!string.IsNullOrEmpty(GetPropertyValue<string>("ParentGroupId")))
                {
                    return GetObjectById<MicrophoneDeviceGroup>(GetPropertyValue<string>("ParentGroupId"));
                }
                return null;
            }
        }
        #endregion

        #region internal

        internal MicrophoneDeviceGroup[] LoadDeviceGroups(bool refreshCachedObjects)
        {
            try
            {
                // The repository may throw NotSupportedException here. That case becomes an empty
                // array, so an unsupported query shows as a group with no subgroups instead of
                // failing the collection load. Any other exception still reaches the caller.
                return Repositories.GetObjectsByParentId<MicrophoneDeviceGroup, MicrophoneDeviceGroup>(Id, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                return new MicrophoneDeviceGroup[0];
            }
        }

        internal MicrophoneDevice[] LoadDevices(bool refreshCachedObjects)
        {
            try
            {
                // Same fallback as the group loader: NotSupportedException yields an empty device
                // list, and every other exception propagates.
                return Repositories.GetObjectsByParentId<MicrophoneDeviceGroup, MicrophoneDevice>(Id, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                return new MicrophoneDevice[0];
            }
        }

        #endregion
    }

    /// <summary>
    /// VmoObject representing an Output DeviceGroup in the configuration
    /// </summary>
    [EntityName("OutputDeviceGroup")]
    public class OutputDeviceGroup : DeviceGroup
    {
        internal OutputDeviceGroup(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized) :
            base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // The load methods are passed in place of data, so members are read only when the
            // collection loads them.
            OutputDeviceMembers = new OutputDeviceCollection(LoadDevices, this, isInitialized);
            OutputDeviceGroupMembers = new OutputDeviceGroupCollection(LoadDeviceGroups, this, isInitialized);
        }

        #region Public properties

        /// <summary>
        /// Get collection of all output device groups in this device group.
        /// </summary>
        public OutputDeviceGroupCollection OutputDeviceGroupMembers { get; private set; }

        /// <summary>
        /// Get collection of all output devices in this device group.
        /// </summary>
        public OutputDeviceCollection OutputDeviceMembers { get; private set; }

        /// <summary>
        /// Get parent device group, null if at top of tree.
        /// </summary>
        public OutputDeviceGroup ParentOutputDeviceGroup
        {
            get
            {
                // Same rule as the microphone group: an empty or missing ParentGroupId means no
                // parent, and null is returned without a lookup.
                if (!string.IsNullOrEmpty(GetPropertyValue<string>("ParentGroupId")))
                {
                    return GetObjectById<OutputDeviceGroup>(GetPropertyValue<string>("ParentGroupId"));
                }
                return null;
            }
        }
        #endregion

        #region internal

        internal OutputDeviceGroup[] LoadDeviceGroups(bool refreshCachedObjects)
        {
            try
            {
                // NotSupportedException from the repository becomes an empty array, so callers
                // always get an array here and never null.
                return Repositories.GetObjectsByParentId<OutputDeviceGroup, OutputDeviceGroup>(Id, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                return new OutputDeviceGroup[0];
            }
        }

        internal OutputDevice[] LoadDevices(bool refreshCachedObjects)
        {
            try
            {
                // Same fallback as LoadDeviceGroups: NotSupportedException yields an empty output
                // device list.
                return Repositories.GetObjectsByParentId<OutputDeviceGroup, OutputDevice>(Id, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                return new OutputDevice[0];
            }
        }

        #endregion
    }

    /// <summary>
    /// VmoObject representing an Speaker DeviceGroup in the configuration
    /// </summary>
    [EntityName("SpeakerDeviceGroup")]
    public class SpeakerDeviceGroup : DeviceGroup
    {
        internal SpeakerDeviceGroup(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized) :
            base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // The collections receive load methods, so building the group does not fetch its
            // members.
            SpeakerDeviceMembers = new SpeakerDeviceCollection(LoadDevices, this, isInitialized);
            SpeakerDeviceGroupMembers = new SpeakerDeviceGroupCollection(LoadDeviceGroups, this, isInitialized);
        }

        #region Public properties

        /// <summary>
        /// Get collection of all speaker device groups in this device group.
        /// </summary>
        public SpeakerDeviceGroupCollection SpeakerDeviceGroupMembers { get; private set; }

        /// <summary>
        /// Get collection of all speaker devices in this device group.
        /// </summary>
        public SpeakerDeviceCollection SpeakerDeviceMembers { get; private set; }

        /// <summary>
        /// Get parent device group, null if at top of tree.
        /// </summary>
        public SpeakerDeviceGroup ParentSpeakerDeviceGroup
        {
            get
            {
                // An empty or missing ParentGroupId means top of tree, so null is returned without
                // any repository call.
                if (!string.IsNullOrEmpty(GetPropertyValue<string>("ParentGroupId")))
                {
                    return GetObjectById<SpeakerDeviceGroup>(GetPropertyValue<string>("ParentGroupId"));
                }
                return null;
            }
        }
        #endregion

        #region internal

        internal SpeakerDeviceGroup[] LoadDeviceGroups(bool refreshCachedObjects)
        {
            try
            {
                // NotSupportedException turns into an empty array. Other exceptions are not
                // caught.
                return Repositories.GetObjectsByParentId<SpeakerDeviceGroup, SpeakerDeviceGroup>(Id, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                return new SpeakerDeviceGroup[0];
            }
        }

        internal SpeakerDevice[] LoadDevices(bool refreshCachedObjects)
        {
            try
            {
                // Same fallback: NotSupportedException yields an empty speaker device list.
                return Repositories.GetObjectsByParentId<SpeakerDeviceGroup, SpeakerDevice>(Id, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                return new SpeakerDevice[0];
            }
        }

        #endregion
    }
}
