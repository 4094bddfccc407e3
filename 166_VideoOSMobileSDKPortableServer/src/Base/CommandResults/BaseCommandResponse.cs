/*
 * Turns a finished Command into a read-only response. The constructor checks the output parameters
 * with a validator and marks the command as failed when the length check or sanitizing fails. It
 * then copies the parameters, error and result into properties. Subclasses chain to this
 * constructor, so every typed response runs the same check first. Get recovers a response from an
 * async callback's state, or builds an error-only response from an IErrorResult.
 */
using System;

using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    public class BaseCommandResponse : IErrorResult
    {
        public Command Command { get; private set; }

        public System.Collections.Generic.Dictionary<string, string> OutputParams { get; private set; }

        public System.Collections.Generic.List<Parameter> OutputParamsList { get; private set; }

        public ErrorCodes ErrorCode { get; private set; }

        public string ErrorMessage { get; private set; }

        public string CommandResult { get; private set; }

        public Command.CommandResultTypes Result { get; private set; }

        /// <summary>
        /// Constructor for initializing the fixed members
        /// </summary>
        /// <param name="command"></param>
        public BaseCommandResponse(Command command)
        {
            Command = command;

            var filteredInput = new System.Collections.Generic.Dictionary<string, string>();
            ParamsValidator validator = new ParamsValidator((Command.CommandKinds) command.GetCommandKind());
            // Length is checked first, and sanitizing runs only if that passes. Both are given
            // filteredInput to fill.
            ErrorCodes ec = validator.ValidateParamsLength(command.GetDictionary(Command.ParamsType.Output), filteredInput);

            // No error so far? Sanitize parameters...
            if (ec == ErrorCodes.Ok)
            {
                ec = validator.SanitizeCommandParams(command.GetDictionary(Command.ParamsType.Output), filteredInput);
            }

            // Either failure gives the same ParameterSanitizingError and replaces the command's
            // own output list with filteredInput's entries, so the passed Command is changed in
            // place.
            if (ec != ErrorCodes.Ok)
            {
                command.OutputParams = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(filteredInput, kvp => new Parameter(kvp.Key, kvp.Value)));
                command.SetErrorCode(ErrorCodes.ParameterSanitizingError);
                command.SetCommandResult(Command.CommandResultTypes.ResultError);
                command.ErrorString = "Wrong input parameter";
            }
            // These are read after the step above, so a failed check shows up here as ResultError
            // with the fixed message.
            OutputParams = command.GetDictionary(Command.ParamsType.Output);
            OutputParamsList = command.OutputParams;
            ErrorCode = command.GetErrorCode();
            ErrorMessage = command.ErrorString;
            CommandResult = command.CommandResult;
            Result = command.GetCommandResultType();
        }

        /// <summary>
        /// Constructor for copying
        /// </summary>
        /// <param name="other"></param>
        public BaseCommandResponse(BaseCommandResponse other) : this(other.Command)
        {
            // Empty
        }

        /// <summary>
        /// Static method for filling in BaseCommandResponse from callback
        /// </summary>
        /// <param name="iAsyncResult"></param>
        /// <param name="iErrorResult"></param>
        /// <returns></returns>
        public static BaseCommandResponse Get(IAsyncResult iAsyncResult, IErrorResult iErrorResult)
        {
            var bcr = iAsyncResult?.AsyncState as BaseCommandResponse;

            // When the state carries no BaseCommandResponse, including when iAsyncResult is null,
            // a bare Command is wrapped instead. That Command holds only iErrorResult's message
            // and code, and it goes through the same validation in the constructor.
            if (bcr == null)
            {
                var cmd = new Command { ErrorString = iErrorResult.ErrorMessage };
                cmd.SetErrorCode(iErrorResult.ErrorCode);

                bcr = new BaseCommandResponse(cmd);
            }

            return bcr;
        }
    }
}
