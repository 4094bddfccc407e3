/*
 * Turns one raw text message into a typed command or an error reply. GetCommand runs fixed steps
 * in order: parse the text as a JSON object, read commandId, read the command name, deserialize
 * the whole message into the matching command type, then call IsValid. It stops at the first step
 * that returns an ErrorResponse. Errors found before a command id is read carry id 0 and are
 * marked fatal. Later errors carry the client's id and are not fatal.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public class CommandMessageParser : ICommandMessageParser
    {
        /// <summary>
        /// Keys are camel-case class names such as addSubscription. The lookup is case-sensitive,
        /// so a command named AddSubscription is reported as unknown.
        /// </summary>
        private Dictionary<string, Type> _knownCommands = new Dictionary<string, Type>()
        {
            { nameof(AddSubscription).ToCamelcase(), typeof(AddSubscription) },
            { nameof(RemoveSubscription).ToCamelcase(), typeof(RemoveSubscription) },
            { nameof(StartSession).ToCamelcase(), typeof(StartSession) },
            { nameof(GetState).ToCamelcase(), typeof(GetState) },
            { nameof(Authenticate).ToCamelcase(), typeof(Authenticate) },
        };

        public (CommandBase command, ErrorResponse errorResponse) GetCommand(string commandMessage)
        {
            var (commandObject, errorResponse) = GetCommandObject(commandMessage);
            if (errorResponse != null) return (null, errorResponse);

            var (commandId, errorResponse2) = GetCommandId(commandObject);
            if (errorResponse2 != null) return (null, errorResponse2);
            
            var (commandName, errorResponse3) = GetCommandName(commandId, commandObject);
            if (errorResponse3 != null) return (null, errorResponse3);
            
            var (command, errorResponse4) = GetCommand(commandId, commandName, commandMessage);
            if (errorResponse4 != null) return (null, errorResponse4);

            // Validation runs only after deserialization, so this failure keeps the client's
            // command id and is not marked fatal.
            if (!command.IsValid()) return (null, new ErrorResponse(commandId, HttpStatusCode.BadRequest, "Invalid arguments"));
            
            return (command, null);
        }

        private (CommandBase, ErrorResponse) GetCommand(ulong commandId, string commandIdentifier, string commandMessage)
        {
            CommandBase command;
            // An unrecognized name is answered with 404 NotFound, unlike the 400 used for every
            // other failure in this parser.
            if (!_knownCommands.TryGetValue(commandIdentifier, out var commandType))
            {
                return (null, new ErrorResponse(commandId, HttpStatusCode.NotFound, $"Unknown 'command': {commandIdentifier}"));
            }

            try
            {
                // The full original text is deserialized again into the concrete type, so command,
                // commandId and the type's own fields are filled together. A JSON value that does
                // not fit its property lands in the catch as 400.
                command = (CommandBase)JsonConvert.DeserializeObject(commandMessage, commandType);
            }
            catch (Exception e)
            {
                return (null, new ErrorResponse(commandId, HttpStatusCode.BadRequest, $"Error in message: {e.Message}"));
            }

            return (command, null);
        }

        private static (JObject, ErrorResponse) GetCommandObject(string commandMessage)
        {
            JObject commandObject;
            try
            {
                commandObject = JObject.Parse(commandMessage);
                // This step only checks that the key exists, matched exactly as commandId; reading
                // its value is left to GetCommandId.
                if (!commandObject.TryGetValue(nameof(CommandBase.CommandId).ToCamelcase(), out _)) return (null, new ErrorResponse(0, HttpStatusCode.BadRequest, "Missing 'commandid'", true));
            }
            catch (JsonReaderException e)
            {
                return (null, new ErrorResponse(0, HttpStatusCode.BadRequest, $"Badly formed message: {e.Message}", true));                
            }
            catch (Exception e)
            {
                return (null, new ErrorResponse(0, HttpStatusCode.BadRequest, $"Badly formed message: {e.Message}", true));
            }

            return (commandObject, null);
        }

        private static (ulong, ErrorResponse) GetCommandId(JObject commandObject)
        {
            ulong commandId = 0;
            try
            {
                if (!commandObject.TryGetValue(nameof(CommandBase.CommandId).ToCamelcase(), out var commandIdToken))
                {
                    return (0, new ErrorResponse(0, HttpStatusCode.BadRequest, "Missing 'commandid'", true));
                }

                try
                {
                    // Strict conversion throws InvalidCastException for strings, fractions and
                    // negative numbers, which is reported below as an unreadable commandid.
                    commandId = commandIdToken.ToObjectStrict<ulong>();
                }
                catch (InvalidCastException e)
                {
                    return (0, new ErrorResponse(0, HttpStatusCode.BadRequest, $"Invalid arguments: 'commandid' is unreadable {e.Message}", true));                    
                }
            }
            catch (JsonReaderException e)
            {
                return (0, new ErrorResponse(0, HttpStatusCode.BadRequest, $"Badly formed message: {e.Message}", true));                
            }
            catch (Exception e)
            {
                return (0, new ErrorResponse(0, HttpStatusCode.BadRequest, $"Badly formed message: {e.Message}", true));
            }

            return (commandId, null);
        }

        private static (string, ErrorResponse) GetCommandName(ulong commandId, JObject commandObject)
        {
            if (!commandObject.TryGetValue(nameof(CommandBase.Command).ToCamelcase(), out var commandName)) return (null, new ErrorResponse(commandId, HttpStatusCode.BadRequest, "Missing 'command'"));

            // ToString of a JSON string token gives its text without quotes. Any other token type
            // gives text that matches no known command, so it ends as an unknown-command error.
            return (commandName.ToString(), null);
        }

    }
}
