using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// The command types that a command handler names with <see cref="CommandHandlerTypeAttribute"/>.
    /// </summary>
    internal enum CommandTypes
    {
        GetHardwareUsersCommand
    }

    /// <summary>
    /// Names the command type that a command handler handles.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    internal sealed class CommandHandlerTypeAttribute : Attribute
    {
        public CommandHandlerTypeAttribute(CommandTypes commandType)
        {
            CommandType = commandType;
        }

        public CommandTypes CommandType { get; }
    }
}
