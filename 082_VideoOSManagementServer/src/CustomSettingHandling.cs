// ###################################################################
// #                                                                 #
// #  Warning: Automatically generated file.                         #
// #           Changes will be destroyed with next CodeGeneration    #
// #                                                                 #
// ###################################################################
//
using System;
using System.ServiceModel;
using VideoOS.WebService.Common.ServerCommandService;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Exposes custom setting reads and writes in two forms: legacy methods, which keep selected
    /// smart client options encrypted on the wire, and plain methods, which pass the XML through
    /// untouched. Reads fetch a CustomSetting and run it through Convert. Convert builds the
    /// service-side CustomSettingInternal and encrypts only when legacy is set and the setting is
    /// the smart client options one. Legacy writes decrypt that same setting's XML in place on the
    /// incoming object and then delegate to the plain write, so both paths hand the store the
    /// unencrypted form. Plain writes turn failures into result codes, except for a few exceptions
    /// that are rethrown.
    /// </summary>
    internal static class CustomSettingHandling
    {
        /// <summary>
        /// Identifies the only custom setting whose XML the legacy paths encrypt or decrypt; all
        /// other ids pass through both paths unchanged.
        /// </summary>
        private static Guid SmartClientOptionSettingId = new Guid("cde44c33-8a6f-4367-8930-e23951e7c18e");

        /// <summary>
        /// Gets global custom setting data for the given CustomSettingId.
        /// The legacy methods encrypt smart client options when requested from server.
        /// This function should only be invoked via the legacy web services.
        /// The NEW methods from 26R2 onwards should not encrypt the smart client options.
        ///
        /// All the following should be executed using the legacy functions:
        /// 1. MeltaLio smart client 26R1 or earlier requests data from server.
        /// 2. Config API 2.0 requests data from server.
        /// </summary>
        public static VideoOS.WebService.Common.ServerCommandService.CustomSettingInternal GetCustomSettingDataGlobalLegacy(IGeminiRequestContext requestContext, Guid customSettingId)
        {
            // Reads the global setting, then Convert with legacy set encrypts the options XML only
            // if this is the smart client options setting.
            var cs = CustomSetting.GetCustomSettingDataGlobal(requestContext, customSettingId);
            return Convert(cs, legacy: true);
        }

        /// <summary>
        /// Get user custom setting data for the given CustomSettingId.
        /// The legacy methods encrypt smart client options when requested from server.
        /// This function should only be invoked via the legacy web services.
        /// The NEW methods from 26R2 onwards should not encrypt the smart client options.
        ///
        /// All the following should be executed using the legacy functions:
        /// 1. MeltaLio smart client 26R1 or earlier requests data from server.
        /// 2. Config API 2.0 requests data from server.
        /// </summary>
        public static VideoOS.WebService.Common.ServerCommandService.CustomSettingInternal GetCustomSettingDataUserLegacy(IGeminiRequestContext requestContext, Guid customSettingId)
        {
            // Same as the global legacy read but for the current user's setting; a missing setting
            // yields null from Convert.
            var cs = CustomSetting.GetCustomSettingDataUser(requestContext, customSettingId);
            return Convert(cs, legacy: true);
        }

        /// <summary>
        /// Get global custom setting data for the given CustomSettingId - no encryption of options is done.
        /// The NEW methods from 26R2 onwards should not encrypt the smart client options.
        /// To be used by: VMS servers and MeltaLio smart clients from MeltaLio 26R2 onwards.
        /// </summary>
        public static VideoOS.WebService.Common.ServerCommandService.CustomSettingInternal GetCustomSettingDataGlobal(IGeminiRequestContext requestContext, Guid customSettingId)
        {
            // No encryption: the stored XML is returned as is, whatever the setting id.
            var cs = CustomSetting.GetCustomSettingDataGlobal(requestContext, customSettingId);
            return Convert(cs, legacy: false);
        }

        /// <summary>
        /// Get user custom setting data for the given CustomSettingId - no encryption of options is done.
        /// The NEW methods from 26R2 onwards should not encrypt the smart client options.
        /// To be used by: VMS servers and MeltaLio smart clients from MeltaLio 26R2 onwards.
        /// </summary>
        public static VideoOS.WebService.Common.ServerCommandService.CustomSettingInternal GetCustomSettingDataUser(IGeminiRequestContext requestContext, Guid customSettingId)
        {
            // User-scoped read with the XML passed through unchanged.
            var cs = CustomSetting.GetCustomSettingDataUser(requestContext, customSettingId);
            return Convert(cs, legacy: false);
        }

        /// <summary>
        /// Sets global custom setting data for the given CustomSettingId - no encryption of options is done.
        /// The NEW methods from 26R2 onwards should not encrypt the smart client options.
        /// To be used by: VMS servers and MeltaLio smart clients from MeltaLio 26R2 onwards.
        /// </summary>
        public static SetCustomSettingResultType SetCustomSettingDataGlobal(IGeminiRequestContext requestContext, Guid customSettingId, CustomSettingInternalData customSettingInternalData, bool forceOverride)
        {
            // Maps the outcome of the store call to a result code instead of letting most
            // exceptions reach the caller.
            try
            {
                CustomSetting.SetCustomSettingDataGlobal(requestContext, customSettingId, customSettingInternalData, forceOverride);
                return SetCustomSettingResultType.Success;
            }
            catch (OutOfMemoryException)
            {
                // Rethrown here because the general catch below would otherwise swallow it; C#
                // takes the first matching catch clause, so this one must stay above it.
                throw;
            }
            catch (CustomSettingOutOfSyncException)
            {
                // A CustomSettingOutOfSyncException from the store call is reported as
                // ModifiedError rather than as a generic failure.
                return SetCustomSettingResultType.ModifiedError;
            }
            catch (UnauthorizedAccessException)
            {
                // Permission failures propagate to the caller instead of becoming
                // UnspecifiedError.
                throw;
            }
            catch (Exception)
            {
                // Any remaining exception becomes UnspecifiedError, and its details are not
                // returned.
                return SetCustomSettingResultType.UnspecifiedError;
            }
        }

        /// <summary>
        /// Sets global custom setting data for the given CustomSettingId.
        /// The legacy methods will decrypt smart client options.
        /// This function should only be invoked via the legacy web services.
        /// The NEW methods from 26R2 onwards should not encrypt the smart client options.
        ///
        /// All the following should be executed using the legacy functions:
        /// 1. MeltaLio smart client 26R1 or earlier sends data to server.
        /// 2. Config API 2.0 sends data to server.
        /// </summary>
        public static VideoOS.WebService.Common.ServerCommandService.SetCustomSettingResultType SetCustomSettingDataGlobalLegacy(IGeminiRequestContext requestContext, Guid customSettingId, VideoOS.WebService.Common.ServerCommandService.CustomSettingInternalData customSettingInternalData, bool forceOverride)
        {
            // Null data skips decryption and goes to the plain setter as is; other setting ids
            // also skip it.
            if (customSettingInternalData != null && customSettingId == SmartClientOptionSettingId)
            {
                // Overwrites the XML on the caller's object, so after this call the passed-in data
                // holds the decrypted form.
                customSettingInternalData.CustomSettingDataXml = CustomSettingLegacyEncryptionHelper.LegacyCustomSettingDecrypt(customSettingInternalData.CustomSettingDataXml);
            }
            // Delegating to the plain setter gives the legacy path the same error mapping as the
            // plain path.
            return SetCustomSettingDataGlobal(requestContext, customSettingId, customSettingInternalData, forceOverride);
        }

        /// <summary>
        /// Set user custom setting data for the given CustomSettingId - no encryption of options is done.
        /// To be used by: VMS servers and MeltaLio smart clients from MeltaLio 26R2 onwards.
        /// </summary>
        public static SetCustomSettingResultType SetCustomSettingDataUser(IGeminiRequestContext requestContext, Guid customSettingId, CustomSettingInternalData customSettingInternalData, bool forceOverride)
        {
            // Only out-of-memory is rethrown here; every other exception becomes a result code.
            try
            {
                CustomSetting.SetCustomSettingDataUser(requestContext, customSettingId, customSettingInternalData, forceOverride);
                return SetCustomSettingResultType.Success;
            }
            catch (OutOfMemoryException)
            {
                // The general catch below would otherwise turn an out-of-memory failure into a
                // result code.
                throw;
            }
            catch (CustomSettingOutOfSyncException)
            {
                // A CustomSettingOutOfSyncException becomes ModifiedError.
                return SetCustomSettingResultType.ModifiedError;
            }
            catch (Exception)
            {
                // Every other exception is returned as UnspecifiedError.
                return SetCustomSettingResultType.UnspecifiedError;
            }
        }


        /// <summary>
        /// Set user custom setting data for the given CustomSettingId.
        /// The legacy methods will decrypt smart client options.
        /// This function should only be invoked via the legacy web services.
        /// The NEW methods from 26R2 onwards should not encrypt the smart client options.
        ///
        /// All the following should be executed using the legacy functions:
        /// 1. MeltaLio smart client 26R1 or earlier sends data to server.
        /// 2. Config API 2.0 sends data to server.
        /// </summary>
        public static VideoOS.WebService.Common.ServerCommandService.SetCustomSettingResultType SetCustomSettingDataUserLegacy(IGeminiRequestContext requestContext, Guid customSettingId, VideoOS.WebService.Common.ServerCommandService.CustomSettingInternalData customSettingInternalData, bool forceOverride)
        {
            // Only the smart client options setting with non-null data is decrypted before
            // storing.
            if (customSettingInternalData != null && customSettingId == SmartClientOptionSettingId)
            {
                customSettingInternalData.CustomSettingDataXml = CustomSettingLegacyEncryptionHelper.LegacyCustomSettingDecrypt(customSettingInternalData.CustomSettingDataXml);
            }
            // The plain user setter does the store and the exception-to-result mapping.
            return SetCustomSettingDataUser(requestContext, customSettingId, customSettingInternalData, forceOverride);
        }

        /// <summary>
        /// Converts custom setting to internal service representation (CustomSettingInternal).
        /// Encrypts smart client options prior to returning the object if Legacy=true.
        /// When service is updated in 26R2 we expect all clients to use the legacy methods till they are updated.
        /// After 26R2 all plugins & the smart client will use the new methods directly.
        /// </summary>
        private static VideoOS.WebService.Common.ServerCommandService.CustomSettingInternal Convert(CustomSetting customSetting, bool legacy)
        {
            // A missing setting is returned as null, not as an empty CustomSettingInternal.
            if (customSetting == null)
                return null;

            var result = new VideoOS.WebService.Common.ServerCommandService.CustomSettingInternal();

            var customSettingInfo = new VideoOS.WebService.Common.ServerCommandService.CustomSettingInfo();
            // Id, last-modified user and time, and the data version are copied field by field into
            // the service types.
            customSettingInfo.Id = customSetting.Id;
            customSettingInfo.LastModifiedUser = customSetting.LastModifiedUser;
            customSettingInfo.LastModifiedTime = customSetting.LastModifiedTime;
            var customSettingData = new VideoOS.WebService.Common.ServerCommandService.CustomSettingInternalData();
            customSettingData.DataVersion = customSetting.DataVersion;

            // The check uses the setting's own Id, so a legacy read of any other setting returns
            // its XML unchanged.
            if (legacy && customSetting.Id == SmartClientOptionSettingId)
            {
                // Empty XML comes back unchanged from the helper; otherwise the listed option
                // values are replaced by encrypted text.
                customSettingData.CustomSettingDataXml = CustomSettingLegacyEncryptionHelper.LegacyCustomSettingEncrypt(customSetting.CustomSettingDataXml);
            }
            else
            {
                customSettingData.CustomSettingDataXml = customSetting.CustomSettingDataXml;
            }

            // Info and data are attached last, after the XML choice above.
            result.CustomSettingInfo = customSettingInfo;
            result.CustomSettingData = customSettingData;

            return result;
        }
    }
}
