/*
 * Exposes archive storages in the old media storage service's data contract shape while
 * `ArchiveStorage` does the actual querying, creating and updating. Each public method calls the
 * matching `ArchiveStorage` method and converts in one or both directions:
 * `ArchiveStorageDataContract` is flat, while the old shape nests the settings in an
 * `ArchiveStorageOptions` object. The recording storage id never appears in the old shape, so it
 * is supplied as a parameter and checked or set here.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The archive storage as the old media storage service sends it; the work is done by <see cref="ArchiveStorage"/>.
    /// </summary>
    [DataContract(Name = "ArchiveStorageInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class ArchiveStorageOld
    {
        /// <summary>
        /// With no explicit names on these data members, the property names are the serialized
        /// element names, so renaming one changes the wire format.
        /// </summary>
        [DataMember] internal string Id { get; set; }
        [DataMember] internal string Name { get; set; }
        [DataMember] internal string Description { get; set; }
        [DataMember] internal string Path { get; set; }
        [DataMember] internal ArchiveStorageOptions ArchiveStorageOptions { get; set; }
        /// <summary>
        /// These two dates are only filled when converting out; `ConvertToArchiveStorage` never
        /// copies them, so values sent in are dropped.
        /// </summary>
        [DataMember] internal DateTime CreatedDate { get; set; }
        [DataMember] internal DateTime LastModified { get; set; }

        internal static ArchiveStorageOld[] QueryArchiveStorages(IGeminiRequestContext requestContext, string recordingStorageId)
        {
            // Each result is converted one to one, so the array has the same length and order as
            // the query result.
            return ArchiveStorage.QueryArchiveStorages(requestContext, recordingStorageId).Select(ConvertToArchiveStorageOld).ToArray();
        }

        /// <summary>
        /// Null when there is no such archive storage in that recording storage.
        /// </summary>
        internal static ArchiveStorageOld QueryArchiveStorage(IGeminiRequestContext requestContext, string recordingStorageId, string archiveStorageId)
        {
            ArchiveStorageDataContract archiveStorage = ArchiveStorage.QueryArchiveStorage(requestContext, archiveStorageId);
            // The archive must belong to the given recording storage, compared case-insensitively;
            // for example, a stored id "ABC" matches a requested "abc", and a mismatch returns
            // null as if the archive did not exist.
            if (archiveStorage == null || !string.Equals(archiveStorage.RecordingStorageId, recordingStorageId, StringComparison.OrdinalIgnoreCase))
                return null;
            return ConvertToArchiveStorageOld(archiveStorage);
        }

        /// <summary>
        /// The id of the recording storage's archive of that name; null when there is none.
        /// </summary>
        internal static string GetIdFromName(IGeminiRequestContext requestContext, string recordingStorageId, string archiveStorageName)
        {
            // Unlike the id check above, the name comparison is ordinal and case-sensitive; if two
            // archives share a name, the first one in query order wins.
            return ArchiveStorage.QueryArchiveStorages(requestContext, recordingStorageId).FirstOrDefault(storage => storage.Name == archiveStorageName)?.Id;
        }

        internal static ArchiveStorageOld CreateArchiveStorage(IGeminiRequestContext requestContext, string recordingStorageId, ArchiveStorageOld archiveStorageOld)
        {
            ArchiveStorageDataContract archiveStorage = ConvertToArchiveStorage(archiveStorageOld);
            // The old shape has no recording storage id, so it is taken from the parameter after
            // conversion.
            archiveStorage.RecordingStorageId = recordingStorageId;
            return ConvertToArchiveStorageOld(ArchiveStorage.CreateArchiveStorage(requestContext, archiveStorage));
        }

        internal static ArchiveStorageOld UpdateArchiveStorage(IGeminiRequestContext requestContext, ArchiveStorageOld archiveStorageOld)
        {
            // `RecordingStorageId` is left unset here, because `ConvertToArchiveStorage` never
            // fills it.
            return ConvertToArchiveStorageOld(ArchiveStorage.UpdateArchiveStorage(requestContext, ConvertToArchiveStorage(archiveStorageOld)));
        }

        internal static void EnableFramerateReduction(IGeminiRequestContext requestContext, string archiveStorageId, bool enable)
        {
            ArchiveStorage.EnableFramerateReduction(requestContext, archiveStorageId, enable);
        }

        private static ArchiveStorageOld ConvertToArchiveStorageOld(ArchiveStorageDataContract archiveStorage)
        {
            // Returning null for null lets callers pass through a missing result without a check
            // of their own.
            if (archiveStorage == null)
                return null;
            return new ArchiveStorageOld
            {
                Id = archiveStorage.Id,
                Name = archiveStorage.Name,
                Description = archiveStorage.Description,
                Path = archiveStorage.Path,
                CreatedDate = archiveStorage.CreatedDate,
                LastModified = archiveStorage.LastModified,
                ArchiveStorageOptions = new ArchiveStorageOptions
                {
                    ArchiveSchedule = archiveStorage.ArchiveSchedule,
                    CustomProperties = archiveStorage.CustomProperties,
                    FramerateReductionEnabled = archiveStorage.FramerateReductionEnabled,
                    MaxSize = archiveStorage.MaxSize,
                    RetainMinutes = archiveStorage.RetainMinutes,
                    TargetFramerate = archiveStorage.TargetFramerate
                }
            };
        }

        /// <summary>
        /// Requires `ArchiveStorageOptions` to be non-null, because its members are read without a
        /// check.
        /// </summary>
        private static ArchiveStorageDataContract ConvertToArchiveStorage(ArchiveStorageOld archiveStorageOld)
        {
            ArchiveStorageOptions options = archiveStorageOld.ArchiveStorageOptions;
            return new ArchiveStorageDataContract
            {
                Id = archiveStorageOld.Id,
                Name = archiveStorageOld.Name,
                Description = archiveStorageOld.Description,
                Path = archiveStorageOld.Path,
                ArchiveSchedule = options.ArchiveSchedule,
                CustomProperties = options.CustomProperties,
                FramerateReductionEnabled = options.FramerateReductionEnabled,
                MaxSize = options.MaxSize,
                RetainMinutes = options.RetainMinutes,
                TargetFramerate = options.TargetFramerate
            };
        }
    }

    /// <summary>
    /// The settings of an archive storage in the old media storage service.
    /// </summary>
    [DataContract(Name = "ArchiveStorageOptions", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class ArchiveStorageOptions
    {
        /// <summary>
        /// Both converters copy these six settings one by one, so a new setting must be added to
        /// both of them to survive the round trip.
        /// </summary>
        [DataMember] internal string ArchiveSchedule { get; set; }
        [DataMember] internal CustomProperty[] CustomProperties { get; set; }
        [DataMember] internal bool FramerateReductionEnabled { get; set; }
        [DataMember] internal long MaxSize { get; set; }
        [DataMember] internal int RetainMinutes { get; set; }
        [DataMember] internal double TargetFramerate { get; set; }
    }
}
