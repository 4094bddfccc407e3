/*
 * Wraps a sound id and its base64 data in a sound XML element, inserting both values as given
 * without escaping.
 */
using VideoOS.EventServer.AlarmPlugin.Admin.Util;
using VideoOS.Platform.Admin;
using NAudio.Wave;


namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    public class WavXmlSoundBuilder : IXMLSoundBuilder
    {
        public string BuildXMLSound(object soundId, object soundData)
        {
            return string.Format("<sound><id>{0}</id><base64>{1}</base64></sound>", soundId, soundData);
        }
    }
}
