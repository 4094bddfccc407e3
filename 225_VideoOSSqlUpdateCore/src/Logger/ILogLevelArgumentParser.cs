/*
 * Gives the program's log level, decided from the command line.
 */
namespace VideoOS.SqlUpdate.Core.Logger
{
    public interface ILogLevelArgumentParser
    {
        LogLevel Get();
    }
}
