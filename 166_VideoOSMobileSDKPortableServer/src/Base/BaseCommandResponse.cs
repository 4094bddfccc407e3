/*
 * Copies a completed command's output parameters, error code, error message and result string into
 * read-only properties that the specific response types inherit.
 */
using VideoOS.Mobile.Portable.MetaChannel;
using System.Collections.Generic;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public class BaseCommandResponse
    {
        public BaseCommandResponse(Command command)
        {
            // Holds both a keyed dictionary and the raw parameter list, so subclasses can look
            // values up by name or scan names by prefix.
            OutputParams = command.GetDictionary(Command.ParamsType.OutputParams);
            OutputParamsList = command.OutputParams;
            ErrorCode = command.GetErrorCode();
            ErrorMessage = command.ErrorString;
            Result = command.CommandResult;
        }

        public Dictionary<string, string> OutputParams { get; private set; }
        public List<Parameter> OutputParamsList { get; private set; }
        public ErrorCodes ErrorCode { get; private set; }
        public string ErrorMessage { get; private set; }
        public string Result { get; private set; }
    }
}
