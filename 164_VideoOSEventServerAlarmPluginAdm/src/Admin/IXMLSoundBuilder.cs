/*
 * Declares building an XML string for a sound from an untyped identifier and untyped data.
 */
namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    public interface IXMLSoundBuilder
    {
        string BuildXMLSound(object soundId, object soundData);
    }
}
