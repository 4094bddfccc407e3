/*
 * Finds a device in an ISystemInfo by its FQID, choosing the collection from the FQID kind and
 * looking up its ObjectId there.
 */
namespace VideoOS.Platform.SDK.Config
{
    internal static class ISystemInfoExtensions
    {
        /// <summary>
        /// Returns null for a null id, for kinds other than camera, microphone, speaker, metadata
        /// and output, and when the id is not in the matching collection.
        /// </summary>
        internal static IDevice GetDevice(this ISystemInfo systemInfo, FQID deviceId)
        {
            if (deviceId == null)
                return null;

            if (deviceId.Kind == Kind.Camera)
            {
                if (systemInfo.Cameras.ContainsKey(deviceId.ObjectId))
                    return systemInfo.Cameras[deviceId.ObjectId];
            }
            else if (deviceId.Kind == Kind.Microphone)
            {
                if (systemInfo.Microphones.ContainsKey(deviceId.ObjectId))
                    return systemInfo.Microphones[deviceId.ObjectId];
            }
            else if (deviceId.Kind == Kind.Speaker)
            {
                if (systemInfo.Speakers.ContainsKey(deviceId.ObjectId))
                    return systemInfo.Speakers[deviceId.ObjectId];
            }
            else if (deviceId.Kind == Kind.Metadata)
            {
                if (systemInfo.MetadataDevices.TryGetValue(deviceId.ObjectId, out var metadataDevice))
                    return metadataDevice;
            }
            else if (deviceId.Kind == Kind.Output)
            {
                if (systemInfo.OutputDevices.ContainsKey(deviceId.ObjectId))
                    return systemInfo.OutputDevices[deviceId.ObjectId];
            }
            return null;
        }
    }
}
