/*
 * Internal microphone permission indexes 0–22 without gaps; NumberOfElements, 23, is their count.
 */
namespace VideoOS.Management.VmoClient
{
    internal enum MicrophoneDevicePermissionSetValue
    {
        Read = 0,
        Edit = 1,
        /// <summary>
        /// Export is 8 here and in the metadata enum, but bookmark entries follow it here, so
        /// CreateEvidenceLock is 13 here against 9 there.
        /// </summary>
        Listen = 2,
        ListenRestricted = 3,
        Playback = 4,
        PlaybackRestrictedMedia = 5,
        ReadRemoteRecordings = 6,
        ReadSequences = 7,
        Export = 8,
        CreateBookmarks = 9,
        ReadBookmarks = 10,
        EditBookmarks = 11,
        DeleteBookmarks = 12,
        CreateEvidenceLock = 13,
        ReadEvidenceLock = 14,
        DeleteEvidenceLock = 15,
        CreateRestrictedMedia = 16,
        ReadRestrictedMedia = 17,
        DeleteRestrictedMedia = 18,
        StartManualRecording = 19,
        StopManualRecording = 20,
        DeleteRecordings = 21,
        AdministrateSecurity = 22,
        NumberOfElements = 23
    }
}
