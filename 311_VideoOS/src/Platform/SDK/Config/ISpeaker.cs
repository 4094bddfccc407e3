using System;
using System.Xml;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// A speaker of the SDK's configuration.
    /// </summary>
    internal interface ISpeaker : IStreamDevice
    {
        string ConnectionXml { get; }
        XmlDocument ConfigurationXml();
        SpeakerSecurity SpeakerAccess { get; }
    }
}
