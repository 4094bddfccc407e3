using System;
using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// A device whose recordings are read as sequences and tracks (camera, microphone, speaker, metadata device).
    /// </summary>
    internal interface IStreamDevice : IDevice
    {
        ISystemInfo SystemInfo { get; }
        VideoOS.Platform.SDK.Proxy.RecorderServices.Net.SequenceType[] GetSequenceTypes();
        SequenceCollection GetSequenceAtTimeMinutes(DateTime Time, TimeSpan minutesBefore, int maxCountBefore, TimeSpan minutesAfter, int maxCountAfter, Guid seqType);
        ITrackInfo[] Tracks { get; }
        System.Xml.XmlDocument GetToolkitConfigurationXml(Guid streamId);
    }
}
