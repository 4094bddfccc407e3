/*
 * Turns a sequence of server devices into view models by checking each device's runtime type.
 * Cameras go through CameraViewModel.FromCamera, while speakers, microphones and metadata devices
 * each get a plain DeviceViewModel built from their own access rights.
 */
namespace VideoOS.RemoteClient.Application.Components.EvidenceLock
{
    using System.Collections.Generic;
    using VideoOS.Shared.ServerAPI;

    /// <summary>
    /// Extensions for converting instances of <see cref="IEnumerable{Device}"/> into instances of <see cref="IEnumerable{DeviceViewModel}"/>.
    /// </summary>
    public static class DeviceEnumerable
    {
        public static IEnumerable<DeviceViewModel> ToViewModels(this IEnumerable<Device> devices)
        {
            // The iterator is lazy: nothing is converted until the caller enumerates, and each
            // enumeration converts again, creating new view models.
            foreach (Device device in devices)
            {
                // The type checks run in order and the first match wins, so camera handling takes
                // precedence; a device of any other type fails every check and is left out of the
                // result.
                Camera camera = device as Camera;
                if (camera != null)
                {
                    yield return CameraViewModel.FromCamera(camera);
                    continue;
                }

                Speaker speaker = device as Speaker;
                if (speaker != null)
                {
                    yield return new DeviceViewModel(speaker);
                    continue;
                }

                Microphone microphone = device as Microphone;
                if (microphone != null)
                {
                    yield return new DeviceViewModel(microphone);
                    continue;
                }

                MetadataDevice metadataDevice = device as MetadataDevice;
                if (metadataDevice != null)
                {
                    yield return new DeviceViewModel(metadataDevice);
                    continue;
                }
            }
        }
    }
}
