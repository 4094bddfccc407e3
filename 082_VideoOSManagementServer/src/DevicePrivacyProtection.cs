/*
 * Reads and updates a camera's privacy mask settings, held as XML with an enabled flag. A read
 * first checks the ExtendedPrivacyMasking license, then returns null when the caller lacks
 * GENERIC_READ on the camera or no mask is stored. An update validates the id, GENERIC_WRITE
 * permission and the mask XML, saves through the device component under a new transaction id,
 * notifies the server, logs the session and returns a fresh read.
 */
using GeminiApplicationCore;
using System;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    internal class DevicePrivacyProtection
    {
        public string Id { get; set; }

        public System.Boolean Enabled { get; set; }

        /// <summary>
        /// Mask definition as XML; UpdatePrivacyProtectionValidation parses it with
        /// PrivacyMask.FromXml before it is saved.
        /// </summary>
        public String PrivacyMaskXml { get; set; }

        public DateTime LastModified { get; set; }

        public string HardwareId { get; set; }

        public string RecordingServerId { get; set; }

        /// <summary>
        /// Returns the privacy protection settings for a device.
        /// </summary>
        public static DevicePrivacyProtection QueryPrivacyProtectionById(IGeminiRequestContext requestContext, string deviceId)
        {
            // The license check runs first, ahead of the id and permission checks.
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "ExtendedPrivacyMasking");

            Validation.CheckObjectId(deviceId, "deviceId", false);

            //when there is no permission for one device, the NotFoundException is not thrown
            if (!requestContext.GetSecurityManagerService().HasObjectPermission(
                requestContext,
                SecurityNamespaceIdentifier.Camera,
                "GENERIC_READ",
                deviceId))
            {
                return null;
            }

            DevicePrivacyMaskDataContract devicePrivacyMaskDataContract = null;

            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                devicePrivacyMaskDataContract = deviceComponent.QueryDevicePrivacyMask(deviceId);
            }

            if (devicePrivacyMaskDataContract != null)
            {
                return new DevicePrivacyProtection()
                {
                    Id = devicePrivacyMaskDataContract.Id,
                    LastModified = devicePrivacyMaskDataContract.LastModified,
                    PrivacyMaskXml = devicePrivacyMaskDataContract.PrivacyMaskXml,
                    Enabled = devicePrivacyMaskDataContract.Enabled,
                    HardwareId = devicePrivacyMaskDataContract.HardwareId,
                    RecordingServerId = devicePrivacyMaskDataContract.RecordingServerId
                };
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Updates the privacy protection settings.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="enabled">If set to true, Privacy Masking is enabled.</param>
        /// <param name="privacyMaskXml">The privacy mask XML.</param>
        /// <returns>
        /// The updated Privacy protection properties.
        /// </returns>
        public static DevicePrivacyProtection UpdatePrivacyProtection(IGeminiRequestContext requestContext, string deviceId, System.Nullable<bool> enabled, string privacyMaskXml)
        {
            // Validation runs before anything is written, so a bad id, missing write permission or
            // rejected mask leaves the stored settings untouched.
            UpdatePrivacyProtectionValidation(requestContext, deviceId, privacyMaskXml);

            Guid transactionId = Guid.NewGuid();

            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                // Unlike the motion detection update, no LastModified is sent and nothing is
                // retried.
                deviceComponent.UpdateDevicePrivacyMask(deviceId, privacyMaskXml, enabled, transactionId);
            }

            // Notification and logging run only after the save returned without an exception.
            Integration.TryNotifyServerAsync();
            using (var securityLogManager = new VideoOS.Management.Server.Log.VmoLogManager(requestContext))
            {
                securityLogManager.LogSession(transactionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            // The result is re-read, which again goes through the license and read permission
            // checks and may be null.
            return QueryPrivacyProtectionById(requestContext, deviceId);
        }

        /// <summary>
        /// Validates the information passed to UpdatePrivacyProtection
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="privacyMaskXml">The privacy protection XML.</param>
        /// <exception cref="System.ArgumentException"></exception>
        public static void UpdatePrivacyProtectionValidation(IGeminiRequestContext requestContext, string deviceId, string privacyMaskXml)
        {
            Validation.CheckObjectId(deviceId, "deviceId", false);

            requestContext.GetSecurityManagerService().CheckObjectPermission(
                requestContext,
                SecurityNamespaceIdentifier.Camera,
                "GENERIC_WRITE",
                deviceId);

            // A null or empty mask skips parsing, the empty-cell rule and the license check.
            if (string.IsNullOrEmpty(privacyMaskXml) == false)
            {
                // First check all rules in the schema
                VideoOS.Management.Common.PrivacyMask privacyMask;
                // All three parse failures are reported as the same ArgumentException on
                // privacyMaskXml, so malformed XML, schema violations and rejected content look
                // alike to the caller.
                try
                {
                    privacyMask = PrivacyMask.FromXml(privacyMaskXml);
                }
                catch (ArgumentException)//Not a valid XML.
                {
                    throw new ArgumentException(Properties.VmoResources.VMO60324, "privacyMaskXml");
                }
                catch (System.Xml.Schema.XmlSchemaValidationException)
                {
                    throw new ArgumentException(Properties.VmoResources.VMO60324, "privacyMaskXml");
                }
                catch (System.Xml.XmlException)
                {
                    throw new ArgumentException(Properties.VmoResources.VMO60324, "privacyMaskXml");
                }

                // A mask method with no cells is rejected even though the XML parsed.
                if (privacyMask.Methods.Any(m => m.Cells.Any() == false))
                {
                    throw new ArgumentException(Properties.VmoResources.VMO60324, "privacyMaskXml");
                }

                // Check license
                GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "ExtendedPrivacyMasking");
            }
        }
    }
}
