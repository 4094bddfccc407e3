/*
 * Reads and changes the stream configuration of one device, which is kept as streams XML plus a
 * list of device tracks on a DeviceStreamsContract. Each write path (AddStream, UpdateStreams,
 * RemoveStream) runs a build step inside UpdateStreamsXmlWithRetry. That helper stores the
 * resulting contract and repeats the whole step when the store throws
 * DeviceNotRecentVersionException. Every build step starts with ValidateStreamCore, which checks
 * write permission, loads the stored contract and looks up the device's hardware definition. The
 * step then edits a StreamsConfiguration parsed from the XML, validates it against that definition
 * and writes it back as XML. QueryStreams is the read-only counterpart, and ValidateStreamsUpdate
 * builds an update without storing it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Management.Server.Properties;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This class handles the Gemini Stream Configuration related operations.
    /// </summary>
    internal class DeviceStreams
    {
        /// <summary>
        /// Queries device stream configuration.
        /// </summary>
        /// <param name="requestContext">The Gemini request context.</param>
        /// <param name="deviceId">The device Id.</param>
        /// <returns></returns>
        public static DeviceStreamsContract QueryStreams(IGeminiRequestContext requestContext, string deviceId)
        {
            // The id is passed by reference, so every later call uses whatever value the check
            // leaves in deviceId.
            Validation.CheckObjectId(ref deviceId, "deviceId");
            Guid deviceSecurityNamespaceId;
            try
            {
                // The security namespace depends on the device type. An unknown device is reported
                // as DeviceNotFoundException, while a database connection failure passes through
                // unchanged.
                deviceSecurityNamespaceId = requestContext.DeviceTypeLookup.QueryDeviceSecurityNamespaceId(requestContext, deviceId);
            }
            catch (UnknownDeviceException)
            {
                throw new DeviceNotFoundException();
            }
            catch (VideoOS.Management.Common.DatabaseConnectionException)
            {
                throw;
            }
            // Reading needs only GENERIC_READ on the device; the write paths check GENERIC_WRITE
            // in ValidateStreamCore instead.
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext,
                deviceSecurityNamespaceId,
                "GENERIC_READ",
                deviceId);

            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            using (IHardwareDefinitionComponent hardwareDefinitionComponent = requestContext.CreateHardwareDefinitionComponent())
            {
                // A null contract means no stream data was found even though the type lookup
                // succeeded, and it is reported the same way as an unknown device.
                var deviceStreamsContract = deviceComponent.QueryDeviceStreams(deviceId);
                if (deviceStreamsContract == null)
                {
                    throw new DeviceNotFoundException();
                }

                // The hardware definition is fetched by the digest stored on the contract, and the
                // device's own definition is picked from it by device type and device index.
                var xml = hardwareDefinitionComponent.QueryDefinition(deviceStreamsContract.HardwareDefinitionDigest);
                var main = MainDefinition.LoadXml(xml);
                var deviceHwid = new DeviceHwid(deviceStreamsContract.DeviceType.ToDeviceTypeEnum(),deviceStreamsContract.DeviceIndex);
                var deviceDefinition = main.HardwareDefinition.DeviceDefinitions[deviceHwid];

                // A device whose definition does not support stream combinations is refused here,
                // even though its contract was found.
                if (!deviceDefinition.StreamCombinations.Supported)
                {
                    throw new DeviceStreamsNotSupportedException();
                }

                return deviceStreamsContract;
            }
        }

        /// <summary>
        /// Returns the contract as UpdateStreams would store it, but nothing is stored, no track
        /// rows are created and no change events are fired.
        /// </summary>
        public static DeviceStreamsContract ValidateStreamsUpdate(IGeminiRequestContext requestContext,
            string deviceId,
            IEnumerable<StreamInfo> streamUpdates,
            IEnumerable<DeviceTrackContract> trackUpdates)
        {
            return ValidateStreamsAndUpdate(requestContext, deviceId, streamUpdates, trackUpdates);
        }

        public static void AddStream(IGeminiRequestContext requestContext,
            string deviceId,
            out DeviceStreamsContract deviceStreamsContract,
            out Guid newStreamReferenceId)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }
            // Out parameters cannot be assigned inside a lambda, so the build step returns both
            // values through UpdateStreamsXmlResult, and they are copied out once the store
            // succeeds.
            Func<UpdateStreamsXmlResult> action = () =>
            {
                Guid streamReferenceId;
                DeviceStreamsContract deviceStreamsContract1;
                ValidateStreamAndAdd(requestContext, deviceId, out deviceStreamsContract1, out streamReferenceId);
                return new UpdateStreamsXmlResult(deviceStreamsContract1)
                {
                    NewStreamReferenceId = streamReferenceId
                };
            };
            var result = UpdateStreamsXmlWithRetry(requestContext, action);

            deviceStreamsContract = result.DeviceStreamsContract;
            newStreamReferenceId = result.NewStreamReferenceId;
        }

        /// <summary>
        /// Adds the first hardware stream that is not yet configured and returns the loaded
        /// contract with new XML; nothing is stored here.
        /// </summary>
        private static void ValidateStreamAndAdd(IGeminiRequestContext requestContext, string deviceId,
                        out DeviceStreamsContract deviceStreamsContract,
                        out Guid newStreamReferenceId)
        {
            Validation.CheckRequestContext(requestContext);
            Validation.CheckObjectId(ref deviceId, "deviceId");

            // Whether LiveMultiStreaming is licensed decides both the count limit and whether the
            // new stream is added beside the existing ones or the existing one is reshaped first.
            var concurrentStreamsAllowed = requestContext.FeatureCacheManager.IsFeatureLicensed(requestContext,
                "LiveMultiStreaming");

            DeviceDefinition deviceDefinition;
            deviceStreamsContract = ValidateStreamCore(requestContext, deviceId, out deviceDefinition);

            var currentStreamsConfiguration = StreamsConfiguration.FromXml(deviceStreamsContract.StreamsXml);

            // Without the license more than one stream is refused, and the unlicensed branch below
            // relies on there being exactly one.
            if (!concurrentStreamsAllowed && currentStreamsConfiguration.Count > 1)
            {
                throw new DeviceStreamMaxCountReachedException();
            }

            //pick a hw stream with ReferenceId
            var hwStreamToAdd = deviceDefinition.Streams.FirstOrDefault(sd => !currentStreamsConfiguration.Any(s => s.StreamReferenceId == sd.ReferenceId));
            // hwStreamToAdd is the first stream in the hardware definition whose ReferenceId no
            // configured stream uses. When every hardware stream is already configured, nothing is
            // left to add.
            if (hwStreamToAdd == null)
            {
                throw new DeviceStreamMaxCountReachedException();
            }

            //retrieve the name for the new stream from the hardware stream definition
            string name = hwStreamToAdd.DisplayNameResolved;

            //make sure the name is unique
            int i = 2;
            // The suffix counts up from 2 and is always appended to the hardware display name, not
            // to the previous try. With X and X (2) taken, the loop tries X (2), then X (3), which
            // is kept. The comparison is ordinal, so names that differ only by case count as
            // different.
            while (currentStreamsConfiguration.Any(s => string.Equals(s.Name, name, StringComparison.Ordinal)))
            {
                name = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", hwStreamToAdd.DisplayNameResolved, i++);
            }

            // With the license the new stream is appended, and the existing streams are left as
            // they are.
            if (concurrentStreamsAllowed)
            {
                // add a live stream (concurrent)
                var newStream = new StreamInfo(hwStreamToAdd.ReferenceId,
                    hwStreamToAdd.Hwid,
                    name,
                    true
                );
                currentStreamsConfiguration.Add(newStream);
            }
            else
            {
                // replace a playback stream
                var strInfo = currentStreamsConfiguration.Single();
                // Single throws unless the configuration holds exactly one stream. That stream has
                // all its live flags turned off and is bound to the primary track before the new
                // stream is added.
                strInfo.LiveFeed = false;
                strInfo.LiveDefault = false;
                strInfo.LiveRunAlways = false;
                strInfo.TrackDefinition = WellKnownDeviceTrackDefinition.Primary;

                // add a new playback stream
                var newStream = new StreamInfo(hwStreamToAdd.ReferenceId,
                    hwStreamToAdd.Hwid,
                    name,
                    true,
                    true
                );
                currentStreamsConfiguration.Add(newStream);
            }

            // Adding does not change tracks, so validation uses the stored track settings. The
            // Select is lazy and is enumerated inside ValidateConfiguration.
            var trackConfigurations = deviceStreamsContract.DeviceTracks.Select(t =>
                new TrackConfiguration(t.TrackDefinitionId, t.DefaultPlayback, t.MergeEdge));

            var validationResult = currentStreamsConfiguration.ValidateConfiguration(deviceDefinition, trackConfigurations);

            // The caller supplied no stream settings, so a failed validation here means the built
            // configuration itself is invalid. It is reported as an internal server error rather
            // than as a configuration error.
            if (validationResult.HasError)
                throw new InternalServerErrorException(VmoResources.VMO65002 + "\nThe streams configuration for the device is not valid after adding a new stream.");

            // Only the XML is written back to the contract. The returned id is the hardware
            // stream's ReferenceId, which is also the new stream's StreamReferenceId.
            deviceStreamsContract.StreamsXml = currentStreamsConfiguration.SaveXml();
            newStreamReferenceId = hwStreamToAdd.ReferenceId;

        }

        /// <summary>
        /// Updates stream configuration information.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="deviceId">The Device ID for which the streams are updated.</param>
        /// <param name="streamUpdates">Streams to be updated.</param>
        /// <param name="trackUpdates">Tracks to be updated.</param>
        /// <returns></returns>
        public static DeviceStreamsContract UpdateStreams(IGeminiRequestContext requestContext,
            string deviceId,
            IEnumerable<StreamInfo> streamUpdates,
            IEnumerable<DeviceTrackContract> trackUpdates)
        {
            // The lambda runs once per attempt of UpdateStreamsXmlWithRetry, so validation, the
            // Camera change event and track row creation all run again on each retry.
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }
            Func<UpdateStreamsXmlResult> action = () =>
            {
                var deviceStreamsContract = ValidateStreamsAndUpdate(requestContext, deviceId, streamUpdates, trackUpdates);

                Integration.FireConfigurationChanged(requestContext, "Camera", deviceId, EventAction.Updated, string.Empty);

                // The new tracks are already in DeviceTracks; they only get an id and a row here.
                var tracksToInsert = deviceStreamsContract.DeviceTracks.Where(t => t.TrackId == Guid.Empty).ToArray();
                // Each track with an empty TrackId gets a fresh id and its own row before the
                // retry helper stores the contract.
                if (tracksToInsert.Any())
                {
                    using (var deviceComponent = requestContext.CreateDeviceComponent())
                    {
                        foreach (DeviceTrackContract trackToInsert in tracksToInsert)
                        {
                            // The id is set on the contract's own track object, so the contract
                            // that is later stored carries the same TrackId as the new row.
                            trackToInsert.TrackId = Guid.NewGuid();
                            deviceComponent.CreateDeviceTrack(trackToInsert);
                        }
                    }
                }

                return new UpdateStreamsXmlResult(deviceStreamsContract);
            };

            var result = UpdateStreamsXmlWithRetry(requestContext, action);
            return result.DeviceStreamsContract;
        }

        private static DeviceStreamsContract ValidateStreamsAndUpdate(IGeminiRequestContext requestContext,
            string deviceId,
            IEnumerable<StreamInfo> streamUpdates,
            IEnumerable<DeviceTrackContract> trackUpdates)
        {
            // Replaces the whole stream list with streamUpdates and merges trackUpdates into the
            // stored tracks, changing only the contract in memory.
            Validation.CheckObjectId(ref deviceId, "deviceId");

            DeviceDefinition deviceDefinition;
            var deviceStreamsContract = ValidateStreamCore(requestContext, deviceId, out deviceDefinition);

            var originalStreamsConfiguration = StreamsConfiguration.FromXml(deviceStreamsContract.StreamsXml);

            // The update must list as many streams as are stored, because adding and removing go
            // through their own paths. streamUpdates is enumerated again below, so it must yield
            // the same items each time.
            if (originalStreamsConfiguration.Count != streamUpdates.Count())
            {
                throw new DeviceStreamConfigurationException(VmoResources.VMO60241);
            }

            // The stored streams are only counted. The new configuration is built purely from the
            // caller's StreamInfo objects, which are edited in place below.
            var streamsConfiguration = new StreamsConfiguration();
            foreach (var c in streamUpdates)
            {
                streamsConfiguration.Add(c);
            }

            var trackConfigurations = trackUpdates.Select(t => new TrackConfiguration(t.TrackDefinitionId, t.DefaultPlayback, t.MergeEdge));

            var validationResult = streamsConfiguration.ValidateConfiguration(deviceDefinition, trackConfigurations);
            // Validation runs before the license checks, so a configuration that is both invalid
            // and unlicensed reports the validation error.
            ThrowIfValidationFailed(validationResult);

            /////////// SECURITY CHECK
            // Security concurent streams is not licensed
            if (!requestContext.FeatureCacheManager.IsFeatureLicensed(requestContext, "LiveMultiStreaming"))
                if (streamsConfiguration.Count(s => s.LiveFeed) > 1)
                {
                    // Without LiveMultiStreaming, at most one stream may have LiveFeed set.
                    throw new LiveMultistreamingNotAllowedException();
                }

            // Without MultistreamRecording, at most one stream may have a TrackDefinition. For
            // example, streams bound to the primary track and to a second track give a count of 2
            // and are refused.
            if (!requestContext.FeatureCacheManager.IsFeatureLicensed(requestContext, "MultistreamRecording"))
                if (streamsConfiguration.Count(s => s.TrackDefinition != null) > 1)
                {
                    throw VmoExceptionFactory.VMO60395_DeviceStreamConfigurationException();
                }

            foreach (var configurationStreamInfo in streamsConfiguration)
            {
                // Each stream's ReferenceId must name a stream in the current hardware definition.
                var newHwStreamDefintion = deviceDefinition.Streams.FirstOrDefault(s => s.ReferenceId == configurationStreamInfo.StreamReferenceId);
                if (newHwStreamDefintion == null)
                {
                    throw VmoExceptionFactory.VMO60240_DeviceStreamConfigurationException();
                }

                //update HwId to align with hw definition, so if profile has been changed the stream target profiles are up to date
                configurationStreamInfo.Hwid = newHwStreamDefintion.Hwid;

            }

            // The XML is saved after the Hwid refresh, so the stored streams carry the
            // definition's current Hwid values.
            deviceStreamsContract.StreamsXml = streamsConfiguration.SaveXml();

            // Tracks whose TrackDefinitionId is not yet on the contract are appended as given, so
            // they keep whatever TrackId the caller sent.
            foreach (DeviceTrackContract updatedTrack in trackUpdates.Where(t1 =>
                        !deviceStreamsContract.DeviceTracks.Any(t2 => t1.TrackDefinitionId == t2.TrackDefinitionId)))
            {
                deviceStreamsContract.DeviceTracks.Add(updatedTrack);
            }


            // Every track on the contract is then set from trackUpdates. The Edge track only has
            // OnlyUseMediaAfter cleared, a track absent from the updates is switched off, and a
            // listed track takes DefaultPlayback and MergeEdge and is marked in use.
            foreach (DeviceTrackContract track in deviceStreamsContract.DeviceTracks.ToArray())
            {
                if (track.TrackDefinitionId == WellKnownDeviceTrackDefinition.Edge) //OnlyUseMediaAfter for the Edge track is the same OnlyUseMediaAfter as for the Primary track.
                {
                    track.OnlyUseMediaAfter = null;
                }
                else
                {
                    var updatedTrack = trackUpdates.FirstOrDefault(t => t.TrackDefinitionId == track.TrackDefinitionId);
                    if (updatedTrack == null)
                    {
                        track.DefaultPlayback = false;
                        track.MergeEdge = false;
                        track.InUse = false;
                        track.OnlyUseMediaAfter = null;
                    }
                    else
                    {
                        track.DefaultPlayback = updatedTrack.DefaultPlayback;
                        track.MergeEdge = updatedTrack.MergeEdge;
                        // InUse is read before it is set to true below. A non-primary track that
                        // was already in use has OnlyUseMediaAfter cleared, while one coming into
                        // use now keeps the value it had, including a track just appended from
                        // trackUpdates.
                        if (track.TrackDefinitionId == WellKnownDeviceTrackDefinition.Primary ||
                            track.InUse)
                        {
                            track.OnlyUseMediaAfter = null;
                        }
                        track.InUse = true;
                    }
                }
            }
            return deviceStreamsContract;
        }

        /// <summary>
        /// Checks single-stream parameters without touching any device. The id, name, LiveMode and
        /// LiveDefault are always checked. The legacy flag then chooses between requiring Record
        /// alone and requiring RecordTo, UseEdge and DefaultPlayback. Parameters of the other mode
        /// are not checked.
        /// </summary>
        public static void ValidateStreamParameters(string name, string streamReferenceId, StreamLiveMode? liveMode, bool? liveDefault, string recordTo, bool? useEdge, bool? defaultPlayback, bool? legacyRecord, bool useLegacyStreamProperties)
        {
            Validation.CheckObjectId(ref streamReferenceId, "StreamReferenceId");
            Validation.CheckName(name, "Name", true);
            if (!liveMode.HasValue)
                throw new ArgumentNullException("LiveMode");
            if (!liveDefault.HasValue)
                throw new ArgumentNullException("LiveDefault");
            if (useLegacyStreamProperties)
            {
                if (!legacyRecord.HasValue)
                    throw new ArgumentException(VmoResources.VMO62001, "Record");
            }
            else
            {
                // RecordTo must be present and must then also pass the object id check.
                Validation.CheckStringNotNull(recordTo, "RecordTo");
                Validation.CheckObjectId(recordTo, "RecordTo", true);
                if (!useEdge.HasValue)
                    throw new ArgumentNullException("UseEdge");
                if (!defaultPlayback.HasValue)
                    throw new ArgumentNullException("DefaultPlayback");
            }
        }

        /// <summary>
        /// Throws the exception for the first error flag found. The order of the checks decides
        /// which error is reported when several are set: a configuration with duplicate streams and
        /// an empty name reports only the duplicate streams error.
        /// </summary>
        private static void ThrowIfValidationFailed(StreamValidationResult validationResult)
        {
            if (validationResult.HasError)
            {
                if (validationResult.SameStreamsError)
                {
                    //"Each stream must be different."
                    throw VmoExceptionFactory.VMO60230_DeviceStreamConfigurationException();
                }
                if (validationResult.SameStreamNamesError)
                {
                    //"Each stream must have a unique name."
                    throw VmoExceptionFactory.VMO60231_DeviceStreamConfigurationException();
                }
                if (validationResult.EmptyStreamNameError)
                {
                    //"Each stream must contain a name."
                    throw VmoExceptionFactory.VMO60232_DeviceStreamConfigurationException();
                }
                if (validationResult.EmptySelectionError)
                {
                    //"Each stream must have a selection made for either Live (Multicast) or Recording (Unicast)."
                    throw VmoExceptionFactory.VMO60233_DeviceStreamConfigurationException();
                }
                if (validationResult.InvalidSelectionError)
                {
                    //"A stream must not have both LiveFeed set to false and LiveRunAlways set to true."
                    throw VmoExceptionFactory.VMO60394_DeviceStreamConfigurationException();
                }
                if (validationResult.StreamCombinationError)
                {
                    //"The stream configuration is not supported."
                    throw VmoExceptionFactory.VMO60235_DeviceStreamConfigurationException();
                }
                if (validationResult.OnlyOneStreamAllowedError)
                {
                    //"The device configuration allows only one stream config with "define bandwidth if", which you have not done. "
                    throw VmoExceptionFactory.VMO60236_DeviceStreamConfigurationException();
                }
                if (validationResult.OnlyOneDefaultLiveStreamError)
                {
                    //"The are more than one default live stream checked."
                    throw VmoExceptionFactory.VMO60386_DeviceStreamConfigurationException();
                }
                if (validationResult.MustHaveOneDefaultLiveStreamError)
                {
                    //"One stream must be checked as default live stream."
                    throw VmoExceptionFactory.VMO60387_DeviceStreamConfigurationException();
                }
                if (validationResult.OnlyOnePrimaryTrackStreamError)
                {
                    //"There are more than one track as primary for Live."
                    throw VmoExceptionFactory.VMO60390_DeviceStreamConfigurationException();
                }
                if (validationResult.MustHaveOnePrimaryTrackStreamError)
                {
                    //"One track must be checked as primary for Live."
                    throw VmoExceptionFactory.VMO60391_DeviceStreamConfigurationException();
                }
                if (validationResult.TwoOrMoreStreamsWithSameTrackStreamError)
                {
                    //"Two or more streams must not have the same track."
                    throw VmoExceptionFactory.VMO60392_DeviceStreamConfigurationException();
                }
                if (validationResult.UnknownTrackStreamError)
                {
                    //"A stream has unknown track."
                    throw VmoExceptionFactory.VMO60393_DeviceStreamConfigurationException();
                }
                if (validationResult.UnknownStreamError)
                {
                    //"Invalid StreamReferenceId, must exist on hardware definition."
                    throw VmoExceptionFactory.VMO60240_DeviceStreamConfigurationException();
                }
                if (validationResult.OnlyOneDefaultPlaybackStreamError)
                {
                    //"The are more than one default playback stream checked."
                    throw VmoExceptionFactory.VMO60388_DeviceStreamConfigurationException();
                }
                if (validationResult.MustHaveOneDefaultPlaybackStreamError)
                {
                    //"One stream must be checked as default playback stream."
                    throw VmoExceptionFactory.VMO60389_DeviceStreamConfigurationException();
                }
                // HasError with none of the flags above set falls through to the generic
                // configuration error.
                throw new DeviceStreamConfigurationException(VmoResources.VMO60229);
            }
        }

        /// <summary>
        /// Runs ValidateStreamAndRemove under the retry helper, so the stream is looked up again in
        /// freshly read XML on each attempt.
        /// </summary>
        public static DeviceStreamsContract RemoveStream(IGeminiRequestContext requestContext, string deviceId, string streamReferenceId)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }
            Func<UpdateStreamsXmlResult> action = () =>
            {
                var deviceStreamsContract1 = ValidateStreamAndRemove(requestContext, deviceId, streamReferenceId);
                return new UpdateStreamsXmlResult(deviceStreamsContract1);
            };
            var result = UpdateStreamsXmlWithRetry(requestContext, action);

            return result.DeviceStreamsContract;
        }

        private static void HandlePrimaryRecordingStreamRemoval(StreamsConfiguration streamsConfiguration, DeviceStreamsContract deviceStreamsContract)
        {
            // Whether any remaining stream is bound to the primary track is captured before
            // EnsureLiveAndRecordSelections runs, so it reflects the state right after the
            // removal.
            var primaryTrackStreamMissing = !streamsConfiguration.Any(s => s.TrackDefinition == WellKnownDeviceTrackDefinition.Primary);

            streamsConfiguration.EnsureLiveAndRecordSelections();
            // Every non-Edge track that no remaining stream is bound to is switched off, which can
            // also clear the only DefaultPlayback flag.
            foreach (var secondaryTrack in deviceStreamsContract.DeviceTracks.Where(t => t.TrackDefinitionId != WellKnownDeviceTrackDefinition.Edge &&
                                                                                        !streamsConfiguration.Any(s => s.TrackDefinition == t.TrackDefinitionId)))
            {
                secondaryTrack.DefaultPlayback = false;
                secondaryTrack.MergeEdge = false;
                secondaryTrack.InUse = false;
            }

            // This is checked after the loop above, so a default playback flag cleared there
            // counts as missing. If the removed stream was the only one on a secondary track that
            // had DefaultPlayback, the flag is cleared in the loop, and the primary track gets
            // DefaultPlayback here.
            var defaultPlaybackStreamMissing = !deviceStreamsContract.DeviceTracks.Any(t => t.DefaultPlayback);
            if (primaryTrackStreamMissing || defaultPlaybackStreamMissing)
            {
                // First expects the contract to hold a primary track and throws otherwise.
                // MergeEdge is set only when no stream is bound to the primary track.
                var primaryTrack = deviceStreamsContract.DeviceTracks.First(t => t.TrackDefinitionId == WellKnownDeviceTrackDefinition.Primary);
                if (defaultPlaybackStreamMissing)
                {
                    primaryTrack.DefaultPlayback = true;
                }
                if (primaryTrackStreamMissing)
                {
                    primaryTrack.MergeEdge = true;
                }
            }
        }

        /// <summary>
        /// Removes one stream by reference id from the stored XML, adjusts track flags and
        /// validates the result; nothing is stored here.
        /// </summary>
        private static DeviceStreamsContract ValidateStreamAndRemove(IGeminiRequestContext requestContext, string deviceId, string streamReferenceId)
        {
            Validation.CheckObjectId(ref deviceId, "deviceId");
            Validation.CheckObjectId(ref streamReferenceId, "streamReferenceId");

            DeviceDefinition deviceDefinition;
            var deviceStreamsContract = ValidateStreamCore(requestContext, deviceId, out deviceDefinition);
            var streamsConfiguration = StreamsConfiguration.FromXml(deviceStreamsContract.StreamsXml);

            // Find stream
            var stream = streamsConfiguration.FirstOrDefault(s => s.StreamReferenceId == new Guid(streamReferenceId));
            // new Guid parses streamReferenceId inside the predicate, once for each stream
            // checked. No match means the stream is not configured on this device.
            if (stream == null)
            {
                throw new DeviceStreamRemoveNotFoundException();
            }

            // The stream is removed first and the count is checked afterwards, so removing the
            // only stream of a device fails with DeviceStreamRemoveLastStreamException.
            streamsConfiguration.Remove(stream);

            // Make sure the device has at least one stream
            if (streamsConfiguration.Count == 0)
            {
                throw new DeviceStreamRemoveLastStreamException();
            }

            // Track changes come before validation, so ValidateConfiguration sees the tracks as
            // HandlePrimaryRecordingStreamRemoval left them.
            HandlePrimaryRecordingStreamRemoval(streamsConfiguration, deviceStreamsContract);
            var trackConfigurations = deviceStreamsContract.DeviceTracks.Select(t =>
                new TrackConfiguration(t.TrackDefinitionId, t.DefaultPlayback, t.MergeEdge));

            var validationResult = streamsConfiguration.ValidateConfiguration(deviceDefinition, trackConfigurations);

            // As with adding, the configuration was built by the server, so a failure is reported
            // as an internal server error.
            if (validationResult.HasError)
                throw new InternalServerErrorException(VmoResources.VMO65002 + "\nThe streams configuration for the device is not valid after removing a stream.");

            deviceStreamsContract.StreamsXml = streamsConfiguration.SaveXml();

            return deviceStreamsContract;
        }

        /// <summary>
        /// Shared first step of every write path. It makes the same lookups as QueryStreams but
        /// requires GENERIC_WRITE, and it also hands back the device definition used to validate
        /// and refresh streams.
        /// </summary>
        private static DeviceStreamsContract ValidateStreamCore(IGeminiRequestContext requestContext, string deviceId, out DeviceDefinition deviceDefinition)
        {
            Guid deviceSecurityNamespaceId;
            try
            {
                deviceSecurityNamespaceId = requestContext.DeviceTypeLookup.QueryDeviceSecurityNamespaceId(requestContext, deviceId);
            }
            catch (UnknownDeviceException)
            {
                throw new DeviceNotFoundException();
            }
            catch (VideoOS.Management.Common.DatabaseConnectionException)
            {
                throw;
            }
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext,
                deviceSecurityNamespaceId,
                "GENERIC_WRITE",
                deviceId);

            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            using (IHardwareDefinitionComponent hardwareDefinitionComponent = requestContext.CreateHardwareDefinitionComponent())
            {
                var deviceStreamsContract = deviceComponent.QueryDeviceStreams(deviceId);
                if (deviceStreamsContract == null)
                {
                    throw new DeviceNotFoundException();
                }

                var xml = hardwareDefinitionComponent.QueryDefinition(deviceStreamsContract.HardwareDefinitionDigest);
                var main = MainDefinition.LoadXml(xml);
                var deviceHwid = new DeviceHwid(deviceStreamsContract.DeviceType.ToDeviceTypeEnum(), deviceStreamsContract.DeviceIndex);
                deviceDefinition = main.HardwareDefinition.DeviceDefinitions[deviceHwid];

                if (!deviceDefinition.StreamCombinations.Supported)
                {
                    throw new DeviceStreamsNotSupportedException();
                }

                return deviceStreamsContract;
            }
        }

        /// <summary>
        /// Carries the built contract out of a build step. NewStreamReferenceId is set only by
        /// AddStream and stays Guid.Empty otherwise.
        /// </summary>
        private class UpdateStreamsXmlResult
        {
            public DeviceStreamsContract DeviceStreamsContract { get; set; }
            // set for AddStream
            public Guid NewStreamReferenceId { get; set; }

            public UpdateStreamsXmlResult(DeviceStreamsContract deviceStreamsContract)
            {
                DeviceStreamsContract = deviceStreamsContract;
            }
        }

        /// <summary>
        /// Runs the build step and stores its contract, repeating both whenever the store throws
        /// DeviceNotRecentVersionException.
        /// </summary>
        private static UpdateStreamsXmlResult UpdateStreamsXmlWithRetry(IGeminiRequestContext requestContext, Func<UpdateStreamsXmlResult> updateStreamsFunc)
        {
            UpdateStreamsXmlResult updateResult;
            // One session id is shared by all attempts and is logged once after the store
            // succeeds.
            var sessionId = Guid.NewGuid();
            // Each conflict lowers retry by one, and the fifth conflict rethrows. That allows at
            // most five attempts, with four 50 ms pauses between them.
            var retry = 5;
            bool retryUpdate;
            do
            {
                retryUpdate = false;
                // A new device component is created for each attempt, and the build step runs
                // again inside it, so each attempt works from a fresh read rather than from the
                // contract of the failed one.
                using (var deviceComponent = requestContext.CreateDeviceComponent())
                {

                    updateResult = updateStreamsFunc.Invoke();

                    try
                    {
                        deviceComponent.UpdateStreams(updateResult.DeviceStreamsContract, sessionId);
                    }
                    catch (DeviceNotRecentVersionException)
                    {
                        retryUpdate = true;
                        retry--;
                        if (retry == 0)
                        {
                            throw;
                        }
                        System.Threading.Thread.Sleep(50);
                    }
                }
            } while (retryUpdate);

            // The server notification, session log and change event happen only after a successful
            // store; a rethrown conflict or any other exception skips them.
            requestContext.GetIntegrationService().TryNotifyServerAsync();

            using (var logManager = requestContext.CreateLogManager())
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            // The event's item type comes from the relation that matches the contract's device
            // type.
            var deviceRelation = DeviceTypeRelation.Relations.FirstOrDefault(r => r.DeviceType == updateResult.DeviceStreamsContract.DeviceType);
            Integration.FireConfigurationChanged(requestContext, deviceRelation.ItemType, updateResult.DeviceStreamsContract.Id, EventAction.Updated, string.Empty);

            return updateResult;
        }
    }
}
