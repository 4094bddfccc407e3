/*
 * Wraps a device chosen for export in an info object, with one subclass per device kind. The base
 * class holds the device. Each subclass constructor accepts only its own device type, and its
 * typed property reads the same Device back through an as-cast. Because Device has a public
 * setter, assigning a device of another kind afterwards makes the typed property return null
 * instead of throwing.
 */
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    /// <summary>
    /// Holds export information for a device.
    /// </summary>
    internal class ExportInfo
    {
        /// <summary>
        /// Gets the device.
        /// </summary>
        /// <value>
        /// The device.
        /// </value>
        public Device Device { get; set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ExportInfo" /> class.
        /// </summary>
        /// <param name="device">The device.</param>
        public ExportInfo(Device device)
        {
            // There is no null check: a null device is stored, and every typed property then
            // returns null.
            Device = device;
        }
    }

    /// <summary>
    ///     Holds export information for a <see cref="Camera" />.
    /// </summary>
    internal class ExportCameraInfo : ExportInfo
    {
        /// <summary>Gets the camera.</summary>
        public Camera Camera
        {
            // Returns null when Device is not a Camera, for example after it was replaced through
            // the setter.
            get { return Device as Camera; }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ExportCameraInfo" /> class.
        /// </summary>
        /// <param name="device">The device.</param>
        public ExportCameraInfo(Camera device)
            : base(device)
        {
        }
    }

    /// <summary>
    ///     Holds export information for a <see cref="Speaker" />.
    /// </summary>
    internal class ExportSpeakerInfo : ExportInfo
    {
        /// <summary>Gets the speaker.</summary>
        public Speaker Speaker
        {
            // Uses the same as-cast as the other subclasses, so it returns null when Device is not
            // a Speaker.
            get { return Device as Speaker; }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ExportSpeakerInfo" /> class.
        /// </summary>
        /// <param name="device">The device.</param>
        public ExportSpeakerInfo(Speaker device)
            : base(device)
        {
        }
    }

    /// <summary>
    ///     Holds export information for a <see cref="Microphone" />.
    /// </summary>
    internal class ExportMicrophoneInfo : ExportInfo
    {
        /// <summary>Gets the microphone.</summary>
        public Microphone Microphone
        {
            // Returns null when Device is not a Microphone.
            get { return Device as Microphone; }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ExportMicrophoneInfo" /> class.
        /// </summary>
        /// <param name="device">The device.</param>
        public ExportMicrophoneInfo(Microphone device)
            : base(device)
        {
        }
    }

    /// <summary>
    ///     Holds export information for a <see cref="MetadataDevice" />.
    /// </summary>
    internal class ExportMetadataDeviceInfo : ExportInfo
    {
        /// <summary>Gets the metadata device.</summary>
        public MetadataDevice MetadataDevice
        {
            // Returns null when Device is not a MetadataDevice; the constructor passes a
            // MetadataDevice to the base as a Device.
            get { return Device as MetadataDevice; }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ExportMetadataDeviceInfo" /> class.
        /// </summary>
        /// <param name="device">The device.</param>
        public ExportMetadataDeviceInfo(MetadataDevice device)
            : base(device)
        {
        }
    }
}
