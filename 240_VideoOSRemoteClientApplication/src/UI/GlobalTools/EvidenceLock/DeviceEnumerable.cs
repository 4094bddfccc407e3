/*
 * Lazily maps server devices to evidence-lock view models by runtime type. Cameras go through
 * CameraViewModel.FromCamera, while speakers, microphones and metadata devices each get a plain
 * DeviceViewModel.
 */
namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    using System.Collections.Generic;
    using Shared.ServerAPI;

    public static class DeviceEnumerable
    {
        public static IEnumerable<DeviceViewModel> ToViewModels(this IEnumerable<Device> devices)
        {
            // Devices of any other type are skipped, so the output can be shorter than the input.
            // Nothing is converted until the result is enumerated.
            foreach (var device in devices)
            {
                if (device is Camera camera)
                {
                    yield return CameraViewModel.FromCamera(camera);
                }
                else if (device is Speaker speaker)
                {
                    yield return new DeviceViewModel(speaker);
                }
                else if (device is Microphone microphone)
                {
                    yield return new DeviceViewModel(microphone);
                }
                else if (device is MetadataDevice metadataDevice)
                {
                    yield return new DeviceViewModel(metadataDevice);
                }
            }
        }
    }
}
