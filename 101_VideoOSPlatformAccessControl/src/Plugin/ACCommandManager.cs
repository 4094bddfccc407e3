namespace VideoOS.Platform.AccessControl.Plugin
{
    /// <summary>
    /// Base class that plugins derive from to carry out access control commands on a server or
    /// unit.
    /// </summary>
    public abstract class ACCommandManager
    {
        /// <summary>
        /// Executes a command in the ACServer.
        /// </summary>
        /// <param name="operationableInstanceId">The id of the server or unit the command should be executed for.</param>
        /// <param name="commandTypeId">The id of the command type to execute.</param>
        /// <returns>An <see cref="ACCommandResult"/>.</returns>
        public abstract ACCommandResult ExecuteCommand(string operationableInstanceId, string commandTypeId);
    }
}
