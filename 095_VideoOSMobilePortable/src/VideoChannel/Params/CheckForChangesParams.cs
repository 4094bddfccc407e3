using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// 'Token' Class containing available parameters of the CheckForChanges command
    /// </summary>
    public class CheckForChangesParams
    {
        /// <summary>
        /// bit field of available parameters
        /// </summary>
        private uint _paramsMask;

        /// <summary>
        /// checking for investigations changes requested
        /// </summary>
        private bool _checkInvestigations;

        /// <summary>
        /// checking for export changes requested
        /// </summary>
        private bool _checkOldExports;

        /// <summary>
        /// checking for banner changes requested
        /// </summary>
        private bool _checkForBannerChanges;

        /// <summary>
        /// Provides optional parameters
        /// ParamsMask needs a check, if no parameter at all was given.
        /// </summary>
        public CheckForChangesParams() : this(null) { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="command">Command</param>
        /// <param name="maskToCheck">Defines which command parameter are validated</param>
        public CheckForChangesParams(Command command, CheckForChangesParamsMask maskToCheck = CheckForChangesParamsMask.All)
        {
            _paramsMask = 0;
            if (command != null)
            {
                // The command is read only when it is not null; with a null command every value
                // keeps its default.
                InitFromCommand(command, maskToCheck);
            }
        }

        /// <summary>
        /// Access to the paramsMask
        /// </summary>
        public CheckForChangesParamsMask ParamsMask => (CheckForChangesParamsMask)_paramsMask;

        /// <summary>
        /// Check parameter that couldn't be checked first
        /// </summary>
        public ErrorCodes CheckInvestigationParams(CheckForChangesParamsMask maskToCheck)
        {
            // Passes only if every requested bit was read; an empty maskToCheck always passes.
            if ((!ParamsMask.ContainsOption(maskToCheck)))
            {
                return ErrorCodes.WrongInputParameter;
            }

            return ErrorCodes.Ok;
        }

        /// <summary>
        /// Read Command parameters/attributes
        /// </summary>
        private void InitFromCommand(Command tCommand, CheckForChangesParamsMask maskToCheck = CheckForChangesParamsMask.All)
        {
            try
            {
                Dictionary<string, string> dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                // Logging is off, so absent optional parameters are not reported; only the cleared
                // bit shows them.
                ConvertParameter(dictInputParams, "Investigations", ref _checkInvestigations, CheckForChangesParamsMask.Investigations, ParamsHelper.BoolConvertion, (uint)maskToCheck, false);
                // The wire keys "OldExportsChangesStateId" and "BannerChangesStateId" are read as
                // booleans, not as identifiers.
                ConvertParameter(dictInputParams, "OldExportsChangesStateId", ref _checkOldExports, CheckForChangesParamsMask.OldExports, ParamsHelper.BoolConvertion, (uint)maskToCheck, false);
                ConvertParameter(dictInputParams, "BannerChangesStateId", ref _checkForBannerChanges, CheckForChangesParamsMask.Banners, ParamsHelper.BoolConvertion, (uint)maskToCheck, false);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, leaving any bits already set.
                Logger.Instance.Log(LogContent.Error, "InvestigationParams.InitFromCommand", ex.Message);
            }
        }

        /// <summary>
        /// Sub-function for Command params conversion
        /// </summary>
        /// <typeparam name="T">Template member type of the conversion result </typeparam>
        /// <param name="dictInputParams">Command params dictionary where for conversion</param>
        /// <param name="szKey">Parameter name key which will be converted </param>
        /// <param name="tOutput">Template member type of the conversion result</param>
        /// <param name="tSuccMask">bit bask will be set on success</param>
        /// <param name="convFunc">Conversion function </param>
        /// <param name="unMaskToCheck">Param available logging</param>
        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, CheckForChangesParamsMask tSuccMask, ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramsMask, bLog);
        }
    }

    /// <summary>
    /// Extended methods for dealing with CheckForChangesParamsMask.
    /// </summary>
    public static class CheckForChangesParamsMaskHelper
    {
        /// <summary>
        /// Checks if the mask contains the specified option.
        /// </summary>
        /// <param name="mask">The mask to be evaluated.</param>
        /// <param name="option">The options to retrieve.</param>
        /// <returns>Returns <see langword="true"/> if the mask contains the specified option.</returns>
        public static bool ContainsOption(this CheckForChangesParamsMask mask, CheckForChangesParamsMask option)
            => (mask & option) == option;
    }
}
