/*
 * Routes command execution on a plugin's command manager through ACPluginWrapper.TryCallPlugin.
 * The call is passed as a deferred lambda, together with the manager's runtime type, a label
 * naming the method and a default ACCommandResult marked unsuccessful with "unknown error". Both
 * overloads use the manager stored by the constructor, and one also forwards a username and
 * password.
 */
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.Platform.AccessControl.Internal.PluginWrappers
{
    public class ACCommandManagerWrapper
    {
        private ACCommandManager _acCommandManager;

        public ACCommandManagerWrapper(ACCommandManager acCommandManager)
        {
            _acCommandManager = acCommandManager;
        }

        public ACCommandResult ExecuteCommand(string operationableInstanceId,
            string commandTypeId, string vmsUsername)
        {
            return ACPluginWrapper.TryCallPlugin(
                        () => _acCommandManager.ExecuteCommand(operationableInstanceId, commandTypeId, vmsUsername),
                        _acCommandManager.GetType(), $"{nameof(ExecuteCommand)}()", 
                        new ACCommandResult(false, "unknown error"));
        }

        public ACCommandResult ExecuteCommand(string operationableInstanceId,
            string commandTypeId, string username, string password, string vmsUsername)
        {
            // The label here differs from the other overload's, so TryCallPlugin receives a
            // different label for each of the two calls.
            return ACPluginWrapper.TryCallPlugin(
                        () => _acCommandManager.ExecuteCommand(operationableInstanceId, commandTypeId, username, password, vmsUsername),
                        _acCommandManager.GetType(), $"{nameof(ExecuteCommand)}(username, password)",
                        new ACCommandResult(false, "unknown error"));
        }
    }
}
