/*
 * Reads and edits a camera's PTZ presets, which are stored as one presets XML per device, together
 * with that device's settings XML and a last-modified time. Each operation first resolves the
 * device type, requires a camera, checks a camera permission and parses the settings to confirm
 * that presets are enabled. Only then does it touch the preset list. Adds and edits build a
 * complete new XML from the current list and hand it to UpdatePresetsXmlWithRetry, which saves it
 * together with the last-modified time it was read with. Adds, updates and removals then ask the
 * integration service for an update, log the session and fire a configuration-changed event.
 */
using System;
using System.Configuration;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.ServiceModel;
using System.Threading;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Drivers;
using VideoOS.IdentityServer.Common.Abstractions;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Server.Webservice.Shared;

namespace VideoOS.Management.Server
{
    internal class DevicePtzPresets
    {
        /// <summary>
        /// Pairs a newly built presets XML with the last-modified time of the record it was built
        /// from, so UpdatePresetsXmlWithRetry can pass both to the store in one save.
        /// </summary>
        private class UpdatePresetsXmlResult
        {
            public string PresetsXml { get; set; }
            public DateTime LastModified { get; set; }

            public UpdatePresetsXmlResult(string presetsXml, DateTime lastModified)
            {
                PresetsXml = presetsXml;
                LastModified = lastModified;
            }
        }

        /// <summary>
        /// Filled by IDeviceComponent.QueryPtzPresets: PresetsXml is parsed by
        /// PtzPresetCollection.FromXml, SettingsXml by DeviceSettingUtilities, and LastModified is
        /// carried into each save.
        /// </summary>
        public string Id { get; set; }
        public string PresetsXml { get; set; }
        public string SettingsXml { get; set; }
        public DateTime LastModified { get; set; }
        public string HardwareId { get; set; }
        public string RecordingServerId { get; set; }

        /// <summary>
        /// Returns the camera's presets to readers and needs only GENERIC_READ. It throws
        /// DevicePtzPresetsNotSupportedException when the device is not a camera, when presets are
        /// disabled in its settings, or when the preset configuration has neither absolute nor
        /// internal presets.
        /// </summary>
        public static PtzPresetCollection QueryPtzPresets(IGeminiRequestContext requestContext, string deviceId)
        {
            Validation.CheckObjectId(ref deviceId, "deviceId", false);
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            DeviceType deviceType;
            try
            {
                deviceType = requestContext.DeviceTypeLookup.QueryDeviceTypeFromDeviceId(requestContext, deviceId);
            }
            catch (DatabaseConnectionException)
            {
                throw;
            }

            // An Unknown type is reported as a missing device rather than an unsupported one.
            if (deviceType == DeviceType.Unknown)
            {
                throw new DeviceNotFoundException();
            }
            if (deviceType != DeviceType.Camera)
            {
                throw new DevicePtzPresetsNotSupportedException();
            }

            requestContext.GetSecurityManagerService().CheckObjectPermission(
                requestContext, SecurityNamespaceIdentifier.Camera,
                "GENERIC_READ", deviceId);

            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                DevicePtzPresets devicePtzPresets = deviceComponent.QueryPtzPresets(deviceId);
                // The type lookup and this read are separate queries, so a null record is also
                // reported as a missing device.
                if (devicePtzPresets == null)
                {
                    throw new DeviceNotFoundException();
                }

                DeviceSettingUtilities deviceSettingUtilities = new DeviceSettingUtilities(devicePtzPresets.SettingsXml);
                if (!deviceSettingUtilities.IsPresetEnabled ||
                    (!deviceSettingUtilities.PresetConfiguration.HasAbsolutePresets &&
                     !deviceSettingUtilities.PresetConfiguration.HasInternalPresets))
                {
                    throw new DevicePtzPresetsNotSupportedException();
                }

                return PtzPresetCollection.FromXml(devicePtzPresets.PresetsXml);
            }
        }

        /// <summary>
        /// Answers whether the camera holds presets of its own. The result is true only when
        /// presets are enabled and the configuration reports internal presets. A non-camera device
        /// gives false instead of an exception, while an unknown device, a missing record or a
        /// failed GENERIC_READ check still throw.
        /// </summary>
        public static bool CanLoadPresetsFromDevice(IGeminiRequestContext requestContext, string deviceId)
        {
            Validation.CheckObjectId(ref deviceId, "deviceId", false);
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            DeviceType deviceType;
            try
            {
                deviceType = requestContext.DeviceTypeLookup.QueryDeviceTypeFromDeviceId(requestContext, deviceId);
            }
            catch (DatabaseConnectionException)
            {
                throw;
            }

            if (deviceType == DeviceType.Unknown)
            {
                throw new DeviceNotFoundException();
            }

            if (deviceType != DeviceType.Camera)
            {
                return false;
            }

            requestContext.GetSecurityManagerService().CheckObjectPermission(
                requestContext, SecurityNamespaceIdentifier.Camera,
                "GENERIC_READ", deviceId);

            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                DevicePtzPresets devicePtzPresets = deviceComponent.QueryPtzPresets(deviceId);
                if (devicePtzPresets == null)
                {
                    throw new DeviceNotFoundException();
                }

                DeviceSettingUtilities deviceSettingUtilities = new DeviceSettingUtilities(devicePtzPresets.SettingsXml);
                if (deviceSettingUtilities.IsPresetEnabled && deviceSettingUtilities.PresetConfiguration.HasInternalPresets)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Adds an absolute preset at a given position. The delegate runs again on every retry, so
        /// each attempt re-reads the current list and repeats every check against it; for example,
        /// a name taken by someone else between attempts ends the retry with
        /// DevicePtzPresetNotUniqueException.
        /// </summary>
        public static PtzPresetCollection AddPtzPreset(IGeminiRequestContext requestContext, string deviceId, string presetId,
            string name, string description, double pan, double tilt, double zoom, bool? isDefault, bool locked)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            Func<UpdatePresetsXmlResult> getUpdatePresetsXmlResult = delegate()
            {
                DateTime lastModified;
                // C# evaluates arguments left to right, so the call fills lastModified before the
                // second argument reads it.
                return new UpdatePresetsXmlResult(ValidatePtzPresetAndAdd(requestContext, deviceId, presetId, name, description, pan, tilt, zoom, isDefault, locked, out lastModified), lastModified);
            };
            
            PtzPresetCollection result = UpdatePresetsXmlWithRetry(requestContext, deviceId, getUpdatePresetsXmlResult, presetId, true);

            // Fired only after the save and the session log have succeeded; any exception above
            // skips it.
            Integration.FireConfigurationChanged(requestContext, "PtzPreset", presetId, "Camera", deviceId, EventAction.Added, name);

            return result;
        }

        /// <summary>
        /// Adds a preset at the camera's current position, which is read from the recording server
        /// through the server web service on the ServerPort setting (8080 when the setting is
        /// absent).
        /// </summary>
        public static PtzPresetCollection AddPtzPreset(IGeminiRequestContext requestContext, string deviceId, string presetId,
            string name, string description, bool? isDefault, bool locked)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            double pan = 0, tilt = 0, zoom = 0;
            DateTime lastModified;
            // Runs every check with pan, tilt and zoom all 0 before the recording server is
            // contacted. A bad id, a duplicate or a name clash therefore fails without the remote
            // call. The XML returned here is discarded.
            ValidatePtzPresetAndAdd(requestContext, deviceId, presetId, name, description, pan, tilt, zoom, isDefault, locked, out lastModified);

            GetAbsolutePtzPositionResponse response = null;
            // int.Parse with the invariant culture throws FormatException if ServerPort is not a
            // number.
            using (var service = new ServerWebServiceManager(int.Parse(Config.Instance.GetAppSetting("ServerPort", "8080"), CultureInfo.InvariantCulture)))
            {
                response = service.CallWithRetry<GetAbsolutePtzPositionResponse>(delegate (ServerWebServiceClient client)
                {
                    return client.GetAbsolutePtzPosition(deviceId.ToString());
                }, null, (ex, ac) =>
                {
                    GeminiTrace.Error(TraceType.Configuration,
                        "Getting absolute ptz position via server service failed: UpdatePresetPosition('{0}')",
                        deviceId.ToString());
                    return UpdatePresetPositionErrorHandler(ex);
                });
            }

            // A null response means the position is unknown, so this fails as
            // UpdatePresetPosition does.
            if (response == null)
            {
                throw new RecordingServerCommunicationException();
            }
            if (response != null)
            {
                // The reported position replaces the zeros used for the first validation.
                pan = response.Pan;
                tilt = response.Tilt;
                zoom = response.Zoom;
            }

            // lastModified is the outer variable captured here, so each retry overwrites it with
            // the time read by that attempt before the result is built.
            Func<UpdatePresetsXmlResult> getUpdatePresetsXmlResult = delegate ()
            {
                return new UpdatePresetsXmlResult(ValidatePtzPresetAndAdd(requestContext, deviceId, presetId, name, description, pan, tilt, zoom, isDefault, locked, out lastModified), lastModified);
            };
            PtzPresetCollection result = UpdatePresetsXmlWithRetry(requestContext, deviceId, getUpdatePresetsXmlResult, presetId, true);

            Integration.FireConfigurationChanged(requestContext, "PtzPreset", presetId, "Camera", deviceId, EventAction.Added, name);

            return result;
        }

        /// <summary>
        /// Builds the presets XML with one new absolute preset appended, without saving it. Pan and
        /// tilt must lie between -1 and 1 and zoom between 0 and 1. The current list comes from
        /// ValidatePtzPresetCore, which also returns the last-modified time the caller must save
        /// against.
        /// </summary>
        private static string ValidatePtzPresetAndAdd(IGeminiRequestContext requestContext, 
            string deviceId, string presetId, string name, string description, double pan, double tilt, double zoom, 
            bool? isDefault, bool locked, out DateTime lastModified)
        {
            Validation.CheckObjectId(ref deviceId, "deviceId", false);
            Validation.CheckObjectId(ref presetId, "presetId", false);
            Validation.CheckName(name, "name", false);
            Validation.CheckDescription(ref description, "description", true);
            Validation.ValidateDouble(pan, "pan", -1, 1, false);
            Validation.ValidateDouble(tilt, "tilt", -1, 1, false);
            Validation.ValidateDouble(zoom, "zoom", 0, 1, false);

            // CheckDescription above accepts null, and a null description is stored as empty text.
            if (description == null)
            {
                description = string.Empty;
            }

            PtzPresetCollection presets;

            ValidatePtzPresetCore(requestContext, deviceId, out lastModified, out presets);

            // If any existing preset is a device preset, no absolute preset can be added to the
            // list, even under a free id.
            if (presets.Any(p => p.IsDevicePreset))
            {
                throw new DevicePtzPresetNotUpdatableException();
            }

            // Creating a locked preset needs MANAGE_LOCK_PTZ_PRESET in addition to the
            // MANAGE_PTZ_PRESET checked in ValidatePtzPresetCore.
            if (locked)
            {
                requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext,
                    SecurityNamespaceIdentifier.Camera, "MANAGE_LOCK_PTZ_PRESET", deviceId);
            }

            PtzPreset ptzpreset = presets.FirstOrDefault(p => p.Id == new Guid(presetId));
            if (ptzpreset != null)
            {
                throw new DevicePtzPresetAlreadyExistsException();
            }

            // Names are unique per camera regardless of case: adding "Gate" when "gate" exists
            // throws DevicePtzPresetNotUniqueException.
            if (presets.Any(p => p.Id != new Guid(presetId) && String.Equals(name, p.Name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new DevicePtzPresetNotUniqueException();
            }

            PtzArgs position = new PtzArgs();
            position.Pan = pan;
            position.Tilt = tilt;
            position.Zoom = zoom;
            ptzpreset = PtzPreset.CreateAbsolutePreset(new Guid(presetId), name, description, position, false, locked);
            // When isDefault is true, the flag is cleared on every existing preset first, so the
            // new preset becomes the only default. False sets only the new preset's flag. Null
            // leaves the flag as CreateAbsolutePreset set it.
            if (isDefault != null)
            {
                if (isDefault.Value)
                {
                    foreach (var p in presets)
                    {
                        p.IsDefault = false;
                    }
                }
                ptzpreset.IsDefault = isDefault.Value;
            }
            presets.Add(ptzpreset);

            return presets.SaveAsXml();
        }

        /// <summary>
        /// Deletes a preset with a single store call, without the last-modified retry loop used for
        /// adds and updates. It returns the list that the store reports after the delete.
        /// </summary>
        public static PtzPresetCollection RemovePtzPreset(IGeminiRequestContext requestContext, string deviceId, string presetId)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }
            
            // The checks read the list separately, before the delete runs, so they reflect the
            // list at that moment.
            ValidatePtzPresetForDelete(requestContext, deviceId, presetId);

            Guid sessionId = Guid.NewGuid();
            string resultXml = string.Empty;
            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                resultXml = deviceComponent.DeletePtzPreset(deviceId, presetId, sessionId);
            }

            //request EM update (does not return result)
            requestContext.GetIntegrationService().TryNotifyServerAsync();

            // The session id that was passed to the delete is logged with the caller's account and
            // address, linking the change to the user.
            using (ISqlLogProcessor logManager = requestContext.CreateLogManager())
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            Integration.FireConfigurationChanged(requestContext, "PtzPreset", presetId, "Camera", deviceId, EventAction.Deleted, string.Empty);

            return PtzPresetCollection.FromXml(resultXml);
        }

        /// <summary>
        /// Requires the preset to exist in the current list; removing a locked preset also needs
        /// MANAGE_LOCK_PTZ_PRESET.
        /// </summary>
        private static void ValidatePtzPresetForDelete(IGeminiRequestContext requestContext, string deviceId, string presetId)
        {
            Validation.CheckObjectId(ref deviceId, "deviceId", false);
            Validation.CheckObjectId(ref presetId, "presetId", false);

            PtzPresetCollection presets;
            DateTime lastModified;

            ValidatePtzPresetCore(requestContext, deviceId, out lastModified, out presets);

            PtzPreset ptzPreset = presets.FirstOrDefault(p => p.Id == new Guid(presetId));
            if (ptzPreset == null)
            {
                throw new DevicePtzPresetNotFoundException();
            }

            if (ptzPreset.Locked)
            {
                requestContext.GetSecurityManagerService().CheckObjectPermission(
                    requestContext, SecurityNamespaceIdentifier.Camera,
                    "MANAGE_LOCK_PTZ_PRESET", deviceId);
            }
        }

        /// <summary>
        /// Edits one preset; a null argument leaves the matching field unchanged. As on the add
        /// path, the delegate runs again on each retry, so the changes are reapplied to a freshly
        /// read list. The event carries name, which is null when the name is not being changed.
        /// </summary>
        public static PtzPresetCollection UpdatePtzPreset(IGeminiRequestContext requestContext, string deviceId, string presetId, 
            string name, string description, double? pan, double? tilt, double? zoom, bool? isDefault, bool? locked)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            Func<UpdatePresetsXmlResult> updatePresetsXmlResultFunc = delegate()
            {
                DateTime lastModified;
                return new UpdatePresetsXmlResult(ValidatePtzPresetAndUpdate(requestContext, deviceId, presetId,
                    name, description, pan, tilt, zoom, isDefault, out lastModified, locked), lastModified);
            };

            PtzPresetCollection result = UpdatePresetsXmlWithRetry(requestContext, deviceId,
                updatePresetsXmlResultFunc, presetId, false);

            Integration.FireConfigurationChanged(requestContext, "PtzPreset", presetId, "Camera", deviceId, EventAction.Updated, name);

            return result;
        }

        /// <summary>
        /// Stores a new order for the camera's presets. ValidatePtzPresetCore is called here only
        /// for its checks. The reorder is a single store call with no last-modified retry. The
        /// device is then re-read so the event can be raised under the item type that
        /// DeviceTypeRelation.Relations matches to its device type.
        /// </summary>
        public static void UpdatePtzPresetOrder(
            IGeminiRequestContext requestContext, string deviceId, string[] presetIds)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            Validation.CheckObjectId(ref deviceId, "deviceId", false);
            Validation.CheckObjectIdArray(presetIds, "presetId", false, false);

            PtzPresetCollection presets;
            DateTime lastModified;
            ValidatePtzPresetCore(requestContext, deviceId, out lastModified, out presets);

            Guid sessionId = Guid.NewGuid();
            Device devicedata;
            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                deviceComponent.UpdatePtzPresetsOrder(deviceId, presetIds, sessionId);
                devicedata = deviceComponent.QueryDeviceById(deviceId);
            }

            using (var logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            var devicerelation = DeviceTypeRelation.Relations.FirstOrDefault(r => r.DeviceType == devicedata.DeviceType);
            Integration.FireConfigurationChanged(requestContext, devicerelation.ItemType, deviceId, EventAction.Updated, string.Empty);
        }

        /// <summary>
        /// Moves a stored preset to where the camera points now. It reads the absolute position
        /// from the recording server and saves it through UpdatePtzPreset with every other field
        /// null, so name, description, default and lock stay as they are. Here presetId comes
        /// before deviceId, the reverse of UpdatePtzPreset.
        /// </summary>
        public static void UpdatePresetPosition(IGeminiRequestContext requestContext, string presetId, string deviceId)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            PtzPresetCollection presets;
            DateTime lastModified;
            // These checks run before the remote call, so a missing, locked or device preset fails
            // without contacting the recording server. UpdatePtzPreset repeats them on the list it
            // reads.
            ValidatePtzPresetCore(requestContext, deviceId, out lastModified, out presets);

            PtzPreset ptzPreset = presets.FirstOrDefault(p => p.Id == new Guid(presetId));
            if (ptzPreset == null)
            {
                throw new DevicePtzPresetNotFoundException();
            }

            if (ptzPreset.Locked)
            {
                requestContext.GetSecurityManagerService().CheckObjectPermission(
                    requestContext, SecurityNamespaceIdentifier.Camera,
                    "MANAGE_LOCK_PTZ_PRESET", deviceId);
            }
            // Device presets keep their position, so they are rejected even for users who hold the
            // lock permission.
            if (ptzPreset.IsDevicePreset)
            {
                throw new DevicePtzPresetNotUpdatableException();
            }

            GetAbsolutePtzPositionResponse response = null;
            using (var service = new ServerWebServiceManager(int.Parse(Config.Instance.GetAppSetting("ServerPort", "8080"), CultureInfo.InvariantCulture)))
            {
                response = service.CallWithRetry<GetAbsolutePtzPositionResponse>(delegate(ServerWebServiceClient client)
                {
                    return client.GetAbsolutePtzPosition(deviceId.ToString());
                }, null, (ex, ac) =>
                {
                    GeminiTrace.Error(TraceType.Configuration,
                        "Getting absolute ptz position via server service failed: UpdatePresetPosition('{0}')",
                        deviceId.ToString());
                    return UpdatePresetPositionErrorHandler(ex);
                });
            }

            if (response == null)
            {
                throw new RecordingServerCommunicationException();
            }

            // UpdatePtzPreset re-reads and revalidates the list, then saves with the
            // version-conflict retry.
            UpdatePtzPreset(requestContext, deviceId.ToString(), presetId.ToString(),
                null, null, response.Pan, response.Tilt, response.Zoom, null, null);
        }

        /// <summary>
        /// Turns a failed GetAbsolutePtzPosition call into a management exception; every branch
        /// throws, so it never returns a value. For an ErrorResponseFault the ErrorNumber decides:
        /// 0 gives RecordingServerNotFoundException, 1 DeviceNotFoundException, 2, 3 and 5
        /// DevicePtzPresetsNotSupportedException, and 4 DatabaseConfigUnknownErrorException with
        /// the fault message.
        /// </summary>
        private static bool UpdatePresetPositionErrorHandler(Exception ex)
        {
            FaultException fe = ex as FaultException;
            if (fe != null)
            {
                // These tests compare exact types, so subclasses of the listed exception types do
                // not match and fall to the generic branches.
                if (ex.GetType() == typeof(FaultException<ErrorResponseFault>))
                {
                    FaultException<ErrorResponseFault> fault1 = ex as FaultException<ErrorResponseFault>;
                    if (fault1.Detail.ErrorNumber == 0)
                    {
                        throw new RecordingServerNotFoundException();
                    }
                    else if (fault1.Detail.ErrorNumber == 1)
                    {
                        throw new DeviceNotFoundException();
                    }
                    else if (fault1.Detail.ErrorNumber == 2 ||
                        fault1.Detail.ErrorNumber == 3 ||
                        fault1.Detail.ErrorNumber == 5)
                    {
                        throw new DevicePtzPresetsNotSupportedException();
                    }
                    else if (fault1.Detail.ErrorNumber == 4)
                    {
                        throw new DatabaseConfigUnknownErrorException(fault1.Detail.Message);
                    }
                }
                // An ErrorResponseFault with any other ErrorNumber, for example 6, fails both type
                // tests below and ends in the else branch as
                // RecordingServerCommunicationException.
                if (ex.GetType() == typeof(FaultException<RecordingServerUnavailableFault>))
                {
                    throw new RecordingServerUnavailableException();
                }
                else if (ex.GetType() == typeof(FaultException<RecordingServerCommunicationTimeoutFault>))
                {
                    throw new RecordingServerTimeoutException();
                }
                else
                {
                    GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed");
                    GeminiTrace.TraceException(fe);
                    throw new RecordingServerCommunicationException();
                }
            }
            else if (ex.GetType() == typeof(CommunicationException) ||
                ex.GetType() == typeof(EndpointNotFoundException))
            {
                throw new ManagementServerServiceUnavailableException(ex.Message, ex);
            }
            else
            {
                GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed");
                GeminiTrace.TraceException(ex);
                throw new RecordingServerCommunicationException();
            }
        }

        /// <summary>
        /// Runs every update check and builds the changed XML, then drops it, so nothing is saved
        /// and only the exceptions show whether the update would be accepted.
        /// </summary>
        public static void ValidatePtzPresetUpdate(IGeminiRequestContext requestContext,
            string deviceId,
            string presetId, string name, string description, double? pan,double? tilt, double? zoom,
            bool? isDefault, bool? locked)
        {
            DateTime lastModified;
            ValidatePtzPresetAndUpdate(requestContext, deviceId, presetId, name, description, pan, tilt, zoom, isDefault, out lastModified, locked);
        }
        
        /// <summary>
        /// Applies the non-null arguments to one preset in a freshly loaded list and returns the
        /// whole list as XML without saving. Unlike the add path, name may be null here, and pan,
        /// tilt and zoom are range-checked only when given.
        /// </summary>
        private static string ValidatePtzPresetAndUpdate(IGeminiRequestContext requestContext,
            string deviceId, string presetId,
            string name, string description, double? pan, double? tilt, double? zoom,
            bool? isDefault, out DateTime lastModified, bool? locked)
        {
            Validation.CheckObjectId(ref deviceId, "deviceId", false);
            Validation.CheckObjectId(ref presetId, "presetId", false);
            Validation.CheckName(name, "name", true);
            Validation.CheckDescription(ref description, "description", true);
            Validation.ValidateDouble(pan, "pan", -1, 1, true);
            Validation.ValidateDouble(tilt, "tilt", -1, 1, true);
            Validation.ValidateDouble(zoom, "zoom", 0, 1, true);

            PtzPresetCollection presets;

            ValidatePtzPresetCore(requestContext, deviceId, out lastModified, out presets);

            PtzPreset ptzpreset = presets.FirstOrDefault(p => p.Id == new Guid(presetId));
            if (ptzpreset == null)
            {
                throw new DevicePtzPresetNotFoundException();
            }

            // Lock permission is needed to edit a locked preset at all, or to change the lock
            // state: locked = true on an unlocked preset needs it, while locked = false on an
            // unlocked preset does not.
            if (ptzpreset.Locked || (locked.HasValue && ptzpreset.Locked != locked.Value))
            {
                requestContext.GetSecurityManagerService().CheckObjectPermission(
                    requestContext, SecurityNamespaceIdentifier.Camera,
                    "MANAGE_LOCK_PTZ_PRESET", deviceId);
            }

            // Cannot update pan, tilt or zoom of a device preset
            if (ptzpreset.IsDevicePreset)
            {
                // Name, description, default and lock of a device preset can still be changed.
                if (pan != null || tilt != null || zoom != null)
                {
                    throw new DevicePtzPresetNotUpdatableException();
                }
            }

            if (name != null)
            {
                // Other presets' names are checked before their keys, so a name matching both
                // reports DevicePtzPresetNotUniqueException.
                if (presets.Any(p => p.Id != new Guid(presetId) && String.Equals(name, p.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new DevicePtzPresetNotUniqueException();
                }

                if (presets.Any(p => p.Id != new Guid(presetId) && String.Equals(name, p.Key, StringComparison.OrdinalIgnoreCase)))
                {
                    throw VmoExceptionFactory.VMO60320_DevicePtzPresetNameKeyConflictException(name);
                }

                ptzpreset.Name = name;
            }
            if (description != null)
            {
                ptzpreset.Description = description;
            }
            if (pan != null)
            {
                ptzpreset.PtzArgs.Pan = pan.Value;
            }
            if (tilt != null)
            {
                ptzpreset.PtzArgs.Tilt = tilt.Value;
            }
            if (zoom != null)
            {
                ptzpreset.PtzArgs.Zoom = zoom.Value;
            }
            // When isDefault is true, every preset's flag is cleared, including this one's, and
            // then this one is set. False clears only this preset, which can leave the camera with
            // no default.
            if (isDefault != null)
            {
                if (isDefault.Value)
                {
                    foreach (var p in presets)
                    {
                        p.IsDefault = false;
                    }
                }
                ptzpreset.IsDefault = isDefault.Value;
            }

            if (locked != null)
            {
                ptzpreset.Locked = locked.Value;
            }

            return presets.SaveAsXml();
        }

        /// <summary>
        /// Shared gate for every change. It requires a camera, MANAGE_PTZ_PRESET on it, a stored
        /// preset record, and enabled presets with absolute or internal support. It then returns
        /// the parsed list and the record's LastModified.
        /// </summary>
        private static void ValidatePtzPresetCore(IGeminiRequestContext requestContext, string deviceId,
            out DateTime lastModified,
            out PtzPresetCollection presets)
        {
            DeviceType deviceType;
            try
            {
                deviceType = requestContext.DeviceTypeLookup.QueryDeviceTypeFromDeviceId(requestContext, deviceId);
            }
            catch (DatabaseConnectionException)
            {
                throw;
            }

            if (deviceType == DeviceType.Unknown)
            {
                throw new DeviceNotFoundException();
            }

            if (deviceType != DeviceType.Camera)
            {
                throw new DevicePtzPresetsNotSupportedException();
            }

            // Edits need MANAGE_PTZ_PRESET, whereas QueryPtzPresets asks only for GENERIC_READ.
            requestContext.GetSecurityManagerService().CheckObjectPermission(
                    requestContext, SecurityNamespaceIdentifier.Camera,
                    "MANAGE_PTZ_PRESET", deviceId);

            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                DevicePtzPresets devicePtzPresets = deviceComponent.QueryPtzPresets(deviceId);
                if (devicePtzPresets == null)
                {
                    throw new DeviceNotFoundException();
                }

                // Taken from the same record as the XML parsed below, so a save made with it is
                // tied to the version this list came from.
                lastModified = devicePtzPresets.LastModified;

                DeviceSettingUtilities deviceSettingUtilities = new DeviceSettingUtilities(devicePtzPresets.SettingsXml);
                // PresetConfiguration is tested for null here before its flags are read.
                if (!deviceSettingUtilities.IsPresetEnabled ||
                    deviceSettingUtilities.PresetConfiguration == null ||
                    (!deviceSettingUtilities.PresetConfiguration.HasAbsolutePresets &&
                     !deviceSettingUtilities.PresetConfiguration.HasInternalPresets))
                {
                    throw new DevicePtzPresetsNotSupportedException();
                }

                presets = PtzPresetCollection.FromXml(devicePtzPresets.PresetsXml);
            }
        }

        /// <summary>
        /// Saves the XML built by updatePresetsFunc against its LastModified, rebuilding and
        /// retrying when the store raises DeviceNotRecentVersionException. retryCount starts at 5,
        /// giving at most 5 attempts with a 50 ms pause after each of the first 4 failures; the
        /// fifth failure is rethrown. All attempts share one session id, which is logged once after
        /// success.
        /// </summary>
        private static PtzPresetCollection UpdatePresetsXmlWithRetry(IGeminiRequestContext requestContext, string deviceId,
            Func<UpdatePresetsXmlResult> updatePresetsFunc, string presetId, bool createPreset)
        {
            var sessionId = Guid.NewGuid();
            var retryCount = 5;
            UpdatePresetsXmlResult result;
            bool @continue;
            do
            {
                @continue = false;
                using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
                {
                    // The XML is rebuilt inside the loop so each attempt reads the latest list and
                    // LastModified. Exceptions from the checks are not caught and end the loop at
                    // once.
                    result = updatePresetsFunc();
                    try
                    {
                        deviceComponent.UpdatePtzPresets(deviceId, result.LastModified, result.PresetsXml, 
                            sessionId, presetId, createPreset);
                    }
                    catch (DeviceNotRecentVersionException)
                    {
                        @continue = true;
                        retryCount--;
                        if (retryCount == 0)
                        {
                            throw;
                        }
                        // Thread.Sleep blocks the request thread for the pause.
                        Thread.Sleep(50);
                    }
                }
            }
            while (@continue);

            //request EM update (does not return result)
            requestContext.GetIntegrationService().TryNotifyServerAsync();

            using (ISqlLogProcessor logManager = requestContext.CreateLogManager())
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            // The collection returned is parsed from the XML of the attempt that was saved.
            return PtzPresetCollection.FromXml(result.PresetsXml);
        }
    }
}
