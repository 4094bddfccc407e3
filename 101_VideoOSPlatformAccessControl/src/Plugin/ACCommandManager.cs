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

        /// <summary>
        /// Executes a command in the ACServer on behalf of a surveillance system user.
        /// Unless overridden, the user name is not used and the command is executed as <see cref="ExecuteCommand(string, string)"/>.
        /// </summary>
        /// <param name="operationableInstanceId">The id of the server or unit the command should be executed for.</param>
        /// <param name="commandTypeId">The id of the command type to execute.</param>
        /// <param name="vmsUsername">The name of the surveillance system user requesting the command.</param>
        /// <returns>An <see cref="ACCommandResult"/>.</returns>
        public virtual ACCommandResult ExecuteCommand(string operationableInstanceId, string commandTypeId, string vmsUsername)
        {
            return ExecuteCommand(operationableInstanceId, commandTypeId);
        }

        /// <summary>
        /// Executes a command in the ACServer with the access control system credentials of the user ("personalized login").
        /// Only called when <see cref="ACSystem.PersonalizedLoginSupported"/> is true; such a plugin must override it.
        /// </summary>
        /// <param name="operationableInstanceId">The id of the server or unit the command should be executed for.</param>
        /// <param name="commandTypeId">The id of the command type to execute.</param>
        /// <param name="username">The user name in the access control system.</param>
        /// <param name="password">The password in the access control system.</param>
        /// <param name="vmsUsername">The name of the surveillance system user requesting the command.</param>
        /// <returns>An <see cref="ACCommandResult"/>.</returns>
        public virtual ACCommandResult ExecuteCommand(string operationableInstanceId, string commandTypeId, string username, string password, string vmsUsername)
        {
            throw new System.NotSupportedException("Personalized login is not supported by this plugin.");
        }
    }
}
