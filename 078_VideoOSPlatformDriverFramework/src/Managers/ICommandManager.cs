/*
 * Commands register by id. Execution takes a command id, a device id and a parameter, and returns
 * a string.
 */
namespace VideoOS.Platform.DriverFramework.Managers
{
    internal interface ICommandExecutor
    {
        string ExecuteCommand(string commandId, string deviceId, string parameter);
    }

    public interface ICommandManager
    {
        void RegisterCommand(string commandId, BaseCommand command);

        void Clear();
    }
}
