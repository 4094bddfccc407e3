using GeminiApplicationCore;
using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A patrolling profile as seen from one camera; the query below returns what the device
    /// component supplies.
    /// </summary>
    internal class DevicePatrollingProfile
    {
        public String Id { get; set; }

        public String Name { get; set; }

        public String Description { get; set; }

        public String DefinitionXml { get; set; }

        public DateTime LastModified { get; set; }

        public String DeviceId { get; set; }

        public String HardwareId { get; set; }

        public String RecordingServerId { get; set; }

        /// <summary>
        /// Queries all Patrolling Profiles that are assigned to a preset for a device
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="deviceId">The id of the device.</param>>
        /// <param name="presetId">The id of the preset.</param>
        /// <returns>
        /// A list of Patrolling Profiles(names and descriptions only).
        /// </returns>
        public static DevicePatrollingProfile[] QueryPatrollingProfilesByPreset(IGeminiRequestContext requestContext, string deviceId, string presetId)
        {
            Validation.CheckRequestContext(requestContext);
            Validation.CheckObjectId(ref deviceId, "deviceId", false);
            Validation.CheckObjectId(ref presetId, "presetId", false);

            requestContext.GetSecurityManagerService().CheckObjectPermission(
            requestContext,
            SecurityNamespaceIdentifier.Camera,
            "GENERIC_READ",
            deviceId);

            using (var deviceComponent = requestContext.CreateDeviceComponent())
            {
                // The component is disposed after the result array is returned.
                return deviceComponent.QueryPatrollingProfilesByPreset(deviceId, presetId);
            }
        }
    }
}
