using System;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// A microphone of the SDK's configuration.
    /// </summary>
    internal interface IMicrophone : IStreamDevice
    {
        bool IsEncrypted { get; set; }
        MicrophoneSecurity MicrophoneAccess { get; }
        string ConnectionXml { get; }
        System.Xml.XmlDocument ConfigurationXml();
    }
}
