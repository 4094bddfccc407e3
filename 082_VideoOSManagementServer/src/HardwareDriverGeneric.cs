/*
 * Exposes the HardwareDriver queries as GenericObject2 property bags. Each query method calls the
 * matching HardwareDriver method, which does the id validation, permission check and licence
 * filtering, then converts the result here.
 */
namespace VideoOS.Management.Server
{
    using System;
    using System.Collections.Generic;

    internal class HardwareDriverGeneric
    {
        internal static GenericObject2[] QueryRecordingServerHardwareDrivers(IGeminiRequestContext requestContext, string recordingServerId, bool used)
        {
            return ConvertToGeneric(HardwareDriver.QueryRecordingServerHardwareDrivers(requestContext, recordingServerId, used));
        }

        /// <summary>
        /// The id is handed on as the failover server id, so drivers come from the failover
        /// server's own list.
        /// </summary>
        internal static GenericObject2[] QueryFailoverServerHardwareDrivers(IGeminiRequestContext requestContext, String recordingServerId)
        {
            return ConvertToGeneric(HardwareDriver.QueryFailoverServerHardwareDrivers(requestContext, recordingServerId));
        }

        internal static GenericObject2[] QueryActiveRecordingServerHardwareDrivers(IGeminiRequestContext requestContext, String recordingServerId)
        {
            return ConvertToGeneric(HardwareDriver.QueryActiveHardwareDrivers(requestContext, recordingServerId));
        }

        /// <summary>
        /// An ICP driver whose feature or driver number is not licensed makes HardwareDriver throw
        /// HardwareDriverNotFoundException instead of returning.
        /// </summary>
        internal static GenericObject2 QueryActiveHardwareDriver(IGeminiRequestContext requestContext, String recordingServerId, String driverId)
        {
            return ConvertToGeneric(HardwareDriver.QueryActiveHardwareDriver(requestContext, recordingServerId, driverId));
        }
        private static GenericObject2 ConvertToGeneric(HardwareDriver hardwareDriver)
        {
            // A null driver converts to null rather than to an empty object.
            if (hardwareDriver == null)
            {
                return null;
            }

            // The property names here are the keys callers read from the generic object.
            List<ObjectProperty2> list = new List<ObjectProperty2>();
            list.Add(new ObjectProperty2("Id", hardwareDriver.Id));
            list.Add(new ObjectProperty2("Name", hardwareDriver.Name));
            list.Add(new ObjectProperty2("DriverVersion", hardwareDriver.DriverVersion));
            list.Add(new ObjectProperty2("GroupName", hardwareDriver.GroupName));
            list.Add(new ObjectProperty2("Number", hardwareDriver.Number));
            list.Add(new ObjectProperty2("UseCount", hardwareDriver.UseCount));
            list.Add(new ObjectProperty2("DriverRevision", hardwareDriver.DriverRevision));
            // DriverType is sent as its enum member name, not as a number.
            list.Add(new ObjectProperty2("DriverType", hardwareDriver.DriverType.ToString()));

            GenericObject2 result = new GenericObject2(hardwareDriver.Id, VideoOS.Management.Common.EntityName.HardwareDriver, list.ToArray());

            return result;
        }

        private static GenericObject2[] ConvertToGeneric(HardwareDriver[] hardwareDrivers)
        {
            List<GenericObject2> retVal = new List<GenericObject2>();

            // Driver order is kept, and an empty input gives an empty array.
            foreach (HardwareDriver hdv in hardwareDrivers)
            {
                retVal.Add(ConvertToGeneric(hdv));
            }

            return retVal.ToArray();
        }
    }
}
