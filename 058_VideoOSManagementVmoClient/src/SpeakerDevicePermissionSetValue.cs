/*
 * Internal speaker permission indexes 0–23 without gaps; NumberOfElements, 24, is their count.
 */
namespace VideoOS.Management.VmoClient
{
    internal enum SpeakerDevicePermissionSetValue
    {
        Read = 0,
        Edit = 1,
        Listen = 2,
        ListenRestricted = 3,
        /// <summary>
        /// Speak at 4 moves later values up by one from the microphone enum, so Export is 9 here
        /// but 8 there.
        /// </summary>
        Speak = 4,
        Playback = 5,
        PlaybackRestrictedMedia = 6,
        ReadRemoteRecordings = 7,
        ReadSequences = 8,
        Export = 9,
        CreateBookmarks = 10,
        ReadBookmarks = 11,
        EditBookmarks = 12,
        DeleteBookmarks = 13,
        CreateEvidenceLock = 14,
        ReadEvidenceLock = 15,
        CreateRestrictedMedia = 16,
        ReadRestrictedMedia = 17,
        DeleteRestrictedMedia = 18,
        /// <summary>
        /// DeleteEvidenceLock sits at 19, after the restricted-media values, whereas the microphone
        /// enum places it at 15, straight after ReadEvidenceLock.
        /// </summary>
        DeleteEvidenceLock = 19,
        StartManualRecording = 20,
        StopManualRecording = 21,
        DeleteRecordings = 22,
        AdministrateSecurity = 23,
        NumberOfElements = 24
    }
}
