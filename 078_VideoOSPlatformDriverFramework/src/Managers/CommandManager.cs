/*
 * Keeps a map from command id to command object: drivers register each command once, and the
 * executor interface looks it up by id and runs it against a device.
 */
using System.Collections.Generic;
using VideoOS.Platform.DriverFramework.Exceptions;
using VideoOS.Platform.DriverFramework.Utilities;

namespace VideoOS.Platform.DriverFramework.Managers
{
    internal class CommandManager : ICommandManager, ICommandExecutor
    {
        public const string NoSuchCommandError = "ERROR: 405 Unknown command";

        /// <summary>
        /// Uses the default comparer, so command ids are case-sensitive.
        /// </summary>
        private readonly IDictionary<string, BaseCommand> _commands = new Dictionary<string, BaseCommand>();

        public CommandManager(Container container)
        {
            Container = container;
        }

        public Container Container { get; private set; }

        public void RegisterCommand(string commandId, BaseCommand command)
        {
            commandId.NullOrEmptyCheck(nameof(commandId));
            command.NullCheck(nameof(command));

            // A repeated id throws instead of replacing, so the first registration stays in force.
            if (_commands.ContainsKey(commandId))
            {
                throw new DRARIVELDriverException("The command is already registered: " + commandId);
            }

            _commands[commandId] = command;
        }

        public void Clear()
        {
            _commands.Clear();
        }

        /// <summary>
        /// Explicit implementation, so this is reachable only through an ICommandExecutor
        /// reference.
        /// </summary>
        string ICommandExecutor.ExecuteCommand(string commandId, string deviceId, string parameter)
        {
            commandId.NullOrEmptyCheck(nameof(commandId));
            deviceId.NullOrEmptyCheck(nameof(deviceId));

            BaseCommand command;

            // An unknown id returns the error text rather than throwing, so callers must compare
            // the result with NoSuchCommandError; parameter is passed on unchecked.
            return _commands.TryGetValue(commandId, out command) ? command.Execute(deviceId, parameter) : NoSuchCommandError;
        }
    }
}
