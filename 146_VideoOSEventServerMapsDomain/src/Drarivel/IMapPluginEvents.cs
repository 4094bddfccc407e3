/*
 * Callback through which map plug-ins write log messages with a type and source.
 */
namespace VideoOS.EventServer.Maps.Domain.Drarivel
{
    public interface IMapPluginEvents
    {
        void Log(MapPluginLogType logType, string source, string message);
    }
}
