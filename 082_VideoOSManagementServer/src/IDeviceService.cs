using System.ServiceModel;
using System.ServiceProcess;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The namespace string is part of the WCF wire contract; changing it breaks every existing
    /// client proxy even if no operation changes.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.videoos/DeviceService/2008/05/Vmo/01")]
    internal interface IDeviceService
    {
        /// <summary>
        /// Queries hardware associated with the recordingserver
        /// </summary>
        /// <param name="recordingServerId">recordingserver id</param>
        /// <returns>collection of HardwareOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        HardwareOld[] QueryHardware(string recordingServerId);

        /// <summary>
        /// Queries hardware instance by recordingserver and hardware id
        /// </summary>
        /// <param name="recordingServerId">recordingserver id</param>
        /// <param name="hardwareId">hardware id</param>
        /// <returns>instance of HardwareOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        HardwareOld QueryHardwareById(string recordingServerId, string hardwareId);

        /// <summary>
        /// Queries devices associated with the hardware
        /// </summary>
        /// <param name="hardwareId">hardware id</param>
        /// <returns>collection of DeviceOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        DeviceOld[] QueryDevices(string hardwareId);

        /// <summary>
        /// Queries devices by (DeviceType) enumerated type of devices associated with the hardware
        /// (Do not use string types as internal enumerations might change)
        /// </summary>
        /// <param name="hardwareId">hardware id</param>
        /// <param name="deviceTypes">device types (configuration)</param>
        /// <returns>collection of DeviceOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        DeviceOld[] QueryDevicesByType(string hardwareId, DeviceTypesOld deviceTypes);

        /// <summary>
        /// Queries device associated with the hardware by device id
        /// </summary>
        /// <param name="hardwareId">hardware id</param>
        /// <param name="deviceId">device id</param>
        /// <returns>instance of DeviceOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        DeviceOld QueryDeviceById(string hardwareId, string deviceId);

        /// <summary>
        /// Queries devices associated with the devicegroup
        /// </summary>
        /// <param name="deviceGroupId">device group id</param>
        /// <param name="deviceTypes">device types (configuration)</param>
        /// <returns>collection of DeviceOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        DeviceOld[] QueryDevicesByGroup(string deviceGroupId, DeviceTypesOld deviceTypes);

        /// <summary>
        /// Update Device configuration
        /// </summary>
        /// <param name="deviceId">device Id</param>
        /// <param name="name">device name</param>
        /// <param name="description">device description</param>
        /// <param name="deviceOptions">assignable device properties</param>
        /// <returns>updated device with all properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        DeviceOld UpdateDevice(string deviceId, string name, string description, DeviceOptions deviceOptions);

        /// <summary>
        /// Queries devicegroups (recursively) associated with the parent group (can be result of previous query of root - parentGroupID = null)
        /// </summary>
        /// <param name="parentGroupId">parent device group id</param>
        /// <param name="deviceTypes">device types (configuration)</param>
        /// <returns>collection of DeviceGroupOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        DeviceGroupOld[] QueryDeviceGroups(string parentGroupId, DeviceTypesOld deviceTypes);

        /// <summary>
        /// Enable/Disable Recording on the device 
        /// </summary>
        /// <param name="deviceId">device Id</param>
        /// <param name="enable">flag to enable recording</param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void EnableRecording(string deviceId, bool enable);

        /// <summary>
        /// Enable/Disable Prebuffer on the device 
        /// </summary>
        /// <param name="deviceId">device Id</param>
        /// <param name="enable">flag to enable Prebuffer</param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void EnablePrebuffer(string deviceId, bool enable);

        /// <summary>
        /// Enable/Disable EdgeStorage on the device 
        /// </summary>
        /// <param name="deviceId">device Id</param>
        /// <param name="enable">flag to enable EdgeStorage</param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void EnableEdgeStorage(string deviceId, bool enable);

        /// <summary>
        /// Enable/Disable EdgeStorage Playback on the device 
        /// </summary>
        /// <param name="deviceId">device Id</param>
        /// <param name="playback">flag to enable EdgeStorage playback</param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void EdgeStoragePlayback(string deviceId, bool playback);
    }
}
