namespace VideoOS.Platform.Proxy.RestApi.ConfigApiRelated
{
    /// <summary>
    /// Method ids understood by the configuration service. A client should invoke one only after
    /// finding it in the add or remove method id array returned for the item, as the notes below
    /// describe.
    /// </summary>
    internal static class MethodRepository
    {
        #region GroupMember related sections
        /// <summary>
        /// Method id used to set invoke id for add device group.
        /// Information on how to use:
        /// 1. To add a device group, need to invoke
        ///    GetAllowedProperties method for all kinds of group,
        ///    and see the addMethodId array includes this method id
        ///    or not. if so, client can invoke this function
        /// </summary>
        public const string MethodIdAddDeviceGroup = "AddDeviceGroup";

        /// <summary>
        /// AddBasicOwnerInfo is paired with RemoveBasicOwnerInfo below. Both apply to
        /// BasicOwnerInformation items.
        /// </summary>
        public const string MethodIdAddBasicOwnerInfo = "AddBasicOwnerInfo";

        /// <summary>
        /// This is the add counterpart of MethodIdRemoveDeviceGroupMember. It is found the same
        /// way, through the add method id array.
        /// </summary>
        public const string MethodIdAddDeviceGroupMember = "AddDeviceGroupMember";

        public const string MethodIdRemoveBasicOwnerInfo = "RemoveBasicOwnerInfo";

        /// <summary>
        /// Method id used to set invoke id for remove device group member.
        /// Information on how to use:
        /// 1. Invoke the device group hierarchy listing method to find out
        ///    the RelatedDevicesFolder list (by using relation property)
        /// 2. Under each RelatedDevicesFolder, try to look for the device group which is
        ///    being operated
        /// 3. Under this device group folder, need to invoke
        ///    GetAllowedProperties method to see the removeMethodId array includes this method id
        ///    or not. if so, client can invoke this function
        /// 4. when client execute this function, need to pass id of device group folder for the
        ///    device as parameter.
        /// 5. this function will return ItemPair array, which has two elements, first element
        ///    is deleted device id, second element is device group id.
        /// </summary>
        public const string MethodIdRemoveDeviceGroupMember = "RemoveDeviceGroupMember";

        /// <summary>
        /// Method id used to set invoke id for remove device group.
        /// Information on how to use:
        /// 1. To remove a device group, need to invoke
        ///    GetAllowedProperties method for all kinds of group,
        ///    and see the removeMethodId array includes this method id
        ///    or not. if so, client can invoke this function
        /// </summary>
        public const string MethodIdRemoveDeviceGroup = "RemoveDeviceGroup";
        #endregion

        /// <summary>
        /// Storage-related method ids. They are offered through the same method id arrays as the
        /// group methods above.
        /// </summary>
        public const string MethodIdGetDevicesUsingStorage = "GetDevicesUsingStorage";
        public const string MethodIdGetOtherDevicesWithMediaOnRecorder = "GetOtherDevicesWithMediaOnRecorder";
        public const string MethodIdChangeDeviceRecordingStorage = "ChangeDeviceRecordingStorage";
    }
}
