/*
 * Turns access-control door commands into calls on a door-controller client and reports each
 * outcome as an ACCommandResult. ExecuteCommand waits on ExecuteDoorCommand, which looks up the
 * door, gets a client for the door's parent controller URI and picks the client call by command
 * id. Failures are logged and mapped to an error string: unknown door, unknown command, not
 * allowed, timeout, or general error. GetDoorCommands returns the command types offered for a
 * door, with or without DoubleLock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using VideoOS.Platform.AccessControl;
using VideoOS.Platform.AccessControl.Elements;
using VideoOS.Platform.AccessControl.Plugin;
using VideoOS.Platform.AccessControl.TypeCategories;
using VideoOS.PriteTia.Communication;
using VideoOS.PriteTia.Communication.Clients;

namespace VideoOS.PriteTia.Plugin
{
    /// <summary>
    /// Executes door commands for the Access control plugin.
    /// </summary>
    public class CommandManager : ACCommandManager
    {
        /// <summary>
        /// Set once in the constructor; gives both the configuration lookup and the per-controller
        /// client connections.
        /// </summary>
        private ISystem _system;
        /// <summary>
        /// The advertised command types, shared by all instances; their ids must match the case
        /// labels in ExecuteDoorCommand's switch, or they fall into the unknown-command branch.
        /// </summary>
        private static ACCommandType[] _doorCommands =
        {
            new ACCommandType("Lock", StringResources.Command_Lock, ACBuiltInIconKeys.Command, Properties.Empty, Categories.Empty, 0),
            new ACCommandType("Unlock", StringResources.Command_Unlock, ACBuiltInIconKeys.Command, Properties.Empty, Categories.Empty, 0),
            new ACCommandType("Access", StringResources.Command_Access, ACBuiltInIconKeys.Command, Properties.Empty, new[] { ACBuiltInCommandTypeCategories.GrantAccess, ACBuiltInCommandTypeCategories.AccessRequest }, 0),
            new ACCommandType("DoubleLock", StringResources.Command_DoubleLock, ACBuiltInIconKeys.Command, Properties.Empty, Categories.Empty, 0)
        };

        internal CommandManager(ISystem system)
        {
            _system = system;
        }

        public override ACCommandResult ExecuteCommand(string operationableInstanceId, string commandTypeId)
        {
            // Task.Result blocks the calling thread until the door call finishes; an exception not
            // caught inside ExecuteDoorCommand comes out wrapped in an AggregateException.
            return ExecuteDoorCommand(operationableInstanceId, commandTypeId).Result;
        }


        async Task<ACCommandResult> ExecuteDoorCommand(string doorId, string commandTypeId)
        {
            // A null result means the id matches no DoorItem, which leads to the unknown-door
            // branch at the end.
            var doorItem = _system.ConfigurationManager.LookupItem<DoorItem>(doorId);
            if (doorItem != null)
            {
                ACUtil.Log(false, "AxisDoorController.CommandManager", string.Format(CultureInfo.InvariantCulture, "Executing command '{0}' on door '{1}' on controller {2} ({3}).", commandTypeId, doorItem.Name, doorItem.Parent.Name, doorItem.Parent.Uri));
                try
                {
                    // Commands go to the controller that owns the door, found through the door's
                    // Parent URI.
                    var client = _system.ConnectionManager.GetClient<DoorControlClientWrapper>(doorItem.Parent.Uri);

                    // Ids are matched exactly and case-sensitively, so "lock" would be reported as
                    // unknown.
                    switch (commandTypeId)
                    {
                        case "Lock":
                            await client.LockDoorAsync(doorId);
                            break;
                        case "Unlock":
                            await client.UnlockDoorAsync(doorId);
                            break;
                        case "Access":
                            await client.AccessDoorAsync(doorId);
                            break;
                        case "DoubleLock":
                            await client.DoubleLockDoorAsync(doorId);
                            break;
                        // Block through LockOpenRelease are dispatched here even though
                        // _doorCommands does not advertise them.
                        case "Block":
                            await client.BlockDoorAsync(doorId);
                            break;
                        case "Release":
                            await client.ReleaseDoorAsync(doorId);
                            break;
                        case "LockDown":
                            await client.LockDownDoorAsync(doorId);
                            break;
                        case "LockDownRelease":
                            await client.LockDownReleaseDoorAsync(doorId);
                            break;
                        case "LockOpen":
                            await client.LockOpenDoorAsync(doorId);
                            break;
                        case "LockOpenRelease":
                            await client.LockOpenReleaseDoorAsync(doorId);
                            break;
                        // Returns straight away, so an unrecognized id never reaches the success
                        // result below.
                        default:
                            string message = string.Format(CultureInfo.InvariantCulture, "Failed to execute command '{0}' on door '{1}' on controller {2} ({3}): Unknown command.", commandTypeId, doorItem.Name, doorItem.Parent.Name, doorItem.Parent.Uri);
                            ACUtil.Log(true, "AxisDoorController.CommandManager", message);
                            return new ACCommandResult(false, StringResources.CommandResult_UnknownCommand);
                    }
                    // Reached only when the awaited client call returned without throwing.
                    return new ACCommandResult(true);
                }
                catch (AxisCommunicationException e)
                {
                    string message = String.Format(CultureInfo.InvariantCulture, "Failed to execute command '{0}' on door '{1}' on controller {2} ({3}): {4}", commandTypeId, doorItem.Name, doorItem.Parent.Name, doorItem.Parent.Uri, e.Message);
                    if (e.Detail != null)
                    {
                        message += " - " + e.Detail;
                    }
                    ACUtil.Log(true, "AxisDoorController.CommandManager", message);

                    // The general error code, kept unless the detail or the inner exception allows
                    // a more specific one.
                    string errorCode = StringResources.CommandResult_Error;
                    if (e.Detail != null)
                    {
                        // The pattern must match the whole detail, so "Lock is not allowed on
                        // action DoubleLock" gives NotAllowed, but the same text with a trailing
                        // period stays a general error.
                        var match = Regex.Match(e.Detail, @"^(?<action1>\w+) is not allowed on action (?<action2>\w+)$");
                        if (match.Success)
                        {
                            errorCode = StringResources.CommandResult_NotAllowed;
                        }
                    }
                    else if (e.InnerException is TimeoutException)
                    {
                        errorCode = StringResources.CommandResult_Timeout;
                    }
                    return new ACCommandResult(false, errorCode);
                }
            }
            else
            {
                // No DoorItem was found, so the message can hold only the raw id, not the door or
                // controller names.
                string message = String.Format(CultureInfo.InvariantCulture, "Failed to execute command '{0}' on door with id '{1}': Unknown door.", commandTypeId, doorId);
                ACUtil.Log(true, "AxisDoorController.CommandManager", message);
                return new ACCommandResult(false, StringResources.CommandResult_UnknownDoor);
            }
        }

        internal static IEnumerable<ACCommandType> GetDoorCommands(bool hasDoubleLock)
        {
            // With hasDoubleLock false the result is Lock, Unlock and Access; Where filters lazily
            // each time the result is enumerated.
            return hasDoubleLock ? _doorCommands : _doorCommands.Where(c => c.Id != "DoubleLock");
        }
    }
}
