/*
 * Gives the old media storage service its recording storages in the old wire shape and forwards
 * its calls to RecordingStorage. Reads go from the component through ConvertToRecordingStorageOld,
 * which nests the size, retention, encryption, signing and space values under
 * RecordingStorageOptions. Writes go the other way through ConvertToRecordingStorage, which copies
 * only the fields a client may set. So IsDefault, the two dates, SpaceAvailable and SpaceUsed sent
 * by a client are dropped, and the default storage changes only through
 * SetRecordingStorageAsDefault.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The recording storage as the old media storage service sends it; the work is done by <see cref="RecordingStorage"/>.
    /// </summary>
    [DataContract(Name = "RecordingStorageInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class RecordingStorageOld
    {
        /// <summary>
        /// The contract name and these property names are the wire shape that old clients read;
        /// renaming one of them changes the message.
        /// </summary>
        [DataMember] internal string Id { get; set; }
        [DataMember] internal string Name { get; set; }
        [DataMember] internal string Description { get; set; }
        [DataMember] internal string Path { get; set; }
        [DataMember] internal bool IsDefault { get; set; }
        [DataMember] internal RecordingStorageOptions RecordingStorageOptions { get; set; }
        [DataMember] internal DateTime CreatedDate { get; set; }
        [DataMember] internal DateTime LastModified { get; set; }

        internal static RecordingStorageOld[] QueryRecordingStorages(IGeminiRequestContext requestContext, string recordingServerId)
        {
            // Returns only the storages of the given recording server, converted in the order the
            // component returns them.
            return RecordingStorage.QueryRecordingStorages(requestContext, recordingServerId).Select(ConvertToRecordingStorageOld).ToArray();
        }

        internal static RecordingStorageOld QueryRecordingStorage(IGeminiRequestContext requestContext, string recordingStorageId)
        {
            return ConvertToRecordingStorageOld(RecordingStorage.QueryRecordingStorage(requestContext, recordingStorageId));
        }

        /// <summary>
        /// The id of the recording server's storage of that name; null when there is none.
        /// </summary>
        internal static string GetIdFromName(IGeminiRequestContext requestContext, string recordingServerId, string recordingStorageName)
        {
            // The name match is exact and case-sensitive. The first storage wins when two share a
            // name, and the null-conditional gives null when none matches.
            return RecordingStorage.QueryRecordingStorages(requestContext, recordingServerId).FirstOrDefault(storage => storage.Name == recordingStorageName)?.Id;
        }

        internal static RecordingStorageOld CreateRecordingStorage(IGeminiRequestContext requestContext, string recordingServerId, RecordingStorageOld recordingStorageOld)
        {
            RecordingStorage recordingStorage = ConvertToRecordingStorage(recordingStorageOld);
            // The server comes from the parameter, not from the sent object, because the old
            // contract carries no recording server id.
            recordingStorage.RecordingServerId = recordingServerId;
            return ConvertToRecordingStorageOld(RecordingStorage.CreateRecordingStorage(requestContext, recordingStorage));
        }

        internal static RecordingStorageOld UpdateRecordingStorage(IGeminiRequestContext requestContext, RecordingStorageOld recordingStorageOld)
        {
            // The id inside the sent object picks the storage to change; RecordingServerId stays
            // unset because the conversion never fills it.
            return ConvertToRecordingStorageOld(RecordingStorage.UpdateRecordingStorage(requestContext, ConvertToRecordingStorage(recordingStorageOld)));
        }

        internal static void SetRecordingStorageAsDefault(IGeminiRequestContext requestContext, string recordingStorageId)
        {
            RecordingStorage.SetRecordingStorageAsDefault(requestContext, recordingStorageId);
        }

        internal static bool ValidateEncryptionPassword(IGeminiRequestContext requestContext, string recordingStorageId, string password)
        {
            // Forwards the check and returns the component's answer unchanged.
            return RecordingStorage.ValidateEncryptionPassword(requestContext, recordingStorageId, password);
        }

        /// <summary>
        /// Null passes through as null, so a query for an unknown id returns null; a found storage
        /// always gets a RecordingStorageOptions object.
        /// </summary>
        private static RecordingStorageOld ConvertToRecordingStorageOld(RecordingStorage recordingStorage)
        {
            if (recordingStorage == null)
                return null;
            return new RecordingStorageOld
            {
                Id = recordingStorage.Id,
                Name = recordingStorage.Name,
                Description = recordingStorage.Description,
                Path = recordingStorage.Path,
                IsDefault = recordingStorage.IsDefault,
                CreatedDate = recordingStorage.CreatedDate,
                LastModified = recordingStorage.LastModified,
                RecordingStorageOptions = new RecordingStorageOptions
                {
                    CustomProperties = recordingStorage.CustomProperties,
                    Encryption = recordingStorage.Encryption,
                    MaxSize = recordingStorage.MaxSize,
                    RetainMinutes = recordingStorage.RetainMinutes,
                    Signing = recordingStorage.Signing,
                    SpaceAvailable = recordingStorage.SpaceAvailable,
                    SpaceUsed = recordingStorage.SpaceUsed
                }
            };
        }

        private static RecordingStorage ConvertToRecordingStorage(RecordingStorageOld recordingStorageOld)
        {
            // The options must be present: a request without them fails here with
            // NullReferenceException, before the component is called.
            RecordingStorageOptions options = recordingStorageOld.RecordingStorageOptions;
            return new RecordingStorage
            {
                Id = recordingStorageOld.Id,
                Name = recordingStorageOld.Name,
                Description = recordingStorageOld.Description,
                Path = recordingStorageOld.Path,
                CustomProperties = options.CustomProperties,
                Encryption = options.Encryption,
                MaxSize = options.MaxSize,
                RetainMinutes = options.RetainMinutes,
                Signing = options.Signing
            };
        }
    }

    /// <summary>
    /// The settings of a recording storage in the old media storage service.
    /// </summary>
    [DataContract(Name = "RecordingStorageOptions", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class RecordingStorageOptions
    {
        [DataMember] internal CustomProperty[] CustomProperties { get; set; }
        [DataMember] internal EncryptionMethod Encryption { get; set; }
        [DataMember] internal long MaxSize { get; set; }
        [DataMember] internal int RetainMinutes { get; set; }
        [DataMember] internal bool Signing { get; set; }
        /// <summary>
        /// SpaceAvailable and SpaceUsed are filled only on the way out; values a client sends are
        /// ignored on create and update.
        /// </summary>
        [DataMember] internal int SpaceAvailable { get; set; }
        [DataMember] internal int SpaceUsed { get; set; }
    }
}
