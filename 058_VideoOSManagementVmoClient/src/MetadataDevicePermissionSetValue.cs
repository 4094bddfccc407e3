/*
 * Internal metadata-device permission indexes, numbered from 0 without gaps. Unlike the microphone
 * and speaker enums, this one has no bookmark permissions.
 */
namespace VideoOS.Management.VmoClient
{
    internal enum MetadataDevicePermissionSetValue
    {
        Read = 0,
        Edit = 1,
        ViewLive = 2,
        ViewRestrictedLive = 3,
        Playback = 4,
        PlaybackRestrictedMedia = 5,
        ReadRemoteRecordings = 6,
        ReadSequences = 7,
        Export = 8,
        CreateEvidenceLock = 9,
        ReadEvidenceLock = 10,
        DeleteEvidenceLock = 11,
        CreateRestrictedMedia = 12,
        ReadRestrictedMedia = 13,
        DeleteRestrictedMedia = 14,
        StartManualRecording = 15,
        StopManualRecording = 16,
        DeleteRecordings = 17,
        AdministrateSecurity = 18,
        /// <summary>
        /// NumberOfElements is 19, one past AdministrateSecurity, so it equals the count of
        /// permissions 0–18.
        /// </summary>
        NumberOfElements = 19
    }
}
