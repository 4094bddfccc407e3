using System;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// These are the classes that are accessible by the Driver.
    /// </summary>
    public abstract class InteropAttribute : Attribute
    {
        /// <summary>
        /// Protected, so only the derived marker attributes in this file and elsewhere can be
        /// created.
        /// </summary>
        protected InteropAttribute()
        {

        }
    }

    /// <summary>
    /// Driver interface - is applicable on the interface that can parse events
    /// from TCP and/or SMTP and send the events to the Event Server.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class InteropEventParserFactoryAttribute : InteropAttribute
    {
        /// <summary>
        /// Gets or sets a value indicating whether to parse TCP.
        /// </summary>
        public bool ParseTcp { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to parse SMTP.
        /// </summary>
        public bool ParseSmtp { get; set; }
    }

    /// <summary>
    /// Driver interface - is applicable on parsers that can convert attachment
    /// data to another format.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class InteropAttachmentDecoderAttribute : InteropAttribute
    {
    }

    /// <summary>
    /// Driver interface - is applicable on device driver classes that
    /// implement search capabilities.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class InteropHardwareAutoDetectAttribute : InteropAttribute
    {
    }

    /// <summary>
    /// Driver interface - is applicable on a driver class and is used to classes that implement
    /// the basic functionality of a hardware unit regardless of how many devices it has.
    /// The driver class will be registered in the XML structure if it has this attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class InteropHardwareDriverAttribute : InteropAttribute
    {
    }

    /// <summary>
    /// Driver interface - is applicable on a camera device driver class
    /// and is used to hook up to camera device methods.
    /// The device driver class will be registered in the XML structure if it has this attribute defined.
    /// Camera device drivers are devices that sends video as output.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class InteropCameraDeviceAttribute : InteropAttribute
    {
    }

    /// <summary>
    /// Driver interface - is applicable on a PTZ camera device driver class
    /// and is used to hook up to PTZ camera device methods.
    /// The driver will implement basic camera control functionality.
    /// Use this attribute with InteropCameraDeviceAttribute when defining a PTZ camera driver.
    /// The device driver class will be registered in the XML structure if it has this attribute defined.
    /// Camera device drivers are devices that sends video as output.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class InteropPtzCameraDeviceAttribute : InteropAttribute
    {
    }

    /// <summary>
    /// Driver interface - is applicable on a audio input device driver class
    /// and is used to hook up to audio input device methods.
    /// The device driver class will be registered in the XML structure if it has this attribute defined.
    /// Audio Input device drivers are devices that sends audio as output.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class InteropAudioInputDeviceAttribute : InteropAttribute
    {
    }

    /// <summary>
    /// Driver interface - is applicable on a audio output device driver class
    /// and is used to hook up to audio output device methods.
    /// The device driver class will be registered in the XML structure if it has this attribute defined.
    /// Audio Output device drivers are devices that sends audio as input.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class InteropAudioOutputDeviceAttribute : InteropAttribute
    {
    }

    /// <summary>
    /// Driver interface - is applicable on a metadata device driver class
    /// and is used to hook up to metadata device methods.
    /// The device driver class will be registered in the XML structure if it has this attribute defined.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class InteropMetadataDeviceAttribute : InteropAttribute
    {
    }

    /// <summary>
    /// Driver interface - is applicable on a input device driver class
    /// and is used to hook up to input device methods.
    /// The device driver class will be registered in the XML structure if it has this attribute defined.
    /// Input device drivers are devices that sends input events.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class InteropInputDeviceDriverAttribute : InteropAttribute
    {
    }

    /// <summary>
    /// Driver interface - is applicable on a output device driver class
    /// and is used to hook up to output device methods.
    /// The device driver class will be registered in the XML structure if it has this attribute defined.
    /// Output device drivers are devices that sends output events.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class InteropOutputDeviceDriverAttribute : InteropAttribute
    {
    }
}
