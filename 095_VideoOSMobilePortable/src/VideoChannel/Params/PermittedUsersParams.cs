using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using Logger = VideoOS.Mobile.Portable.Log.Logger;
using LogContent = VideoOS.Mobile.Portable.Log.LogContent;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// Class to extract and compose parameters for permitted users of resource.
    /// </summary>
    public class PermittedUsersParamsHelper
    {
        /// <summary>
        /// Marks which parameters has been set.
        /// </summary>
        public enum ParamMask : int
        {
            /// <summary>No property has been set</summary>
            Nothing = 0x0000,

            /// <summary>Flags is set when SourceId property has been set</summary>
            [Description("SourceId")] SourceId = 0x0001,

            /// <summary>No property has been set</summary>
            None = 0x0000,

            /// <summary>Combination of all properties explicitly set</summary>
            All = SourceId,
        }
    }

    /// <summary>
    /// Class to extract and compose parameters for permitted users of resource.
    /// </summary>
    public class PermittedUsersParams
    {
        private Guid _sourceId;

        /// <summary>
        /// Stored as uint, although PermittedUsersParamsHelper.ParamMask is backed by int; the
        /// casts go through int first.
        /// </summary>
        private uint _paramMask;

        /// <summary>
        /// SourceId - camera Id, for which users are requested
        /// </summary>
        public Guid SourceId { get { return _sourceId; } set { _sourceId = value; _paramMask |= (uint)PermittedUsersParamsHelper.ParamMask.SourceId; } }

        /// <summary>
        /// Constructor without initialization of parameters
        /// </summary>
        public PermittedUsersParams()
        {
            InternalInit();
        }

        /// <summary>
        /// Constructor with Initialization of parameters using command
        /// </summary>
        /// <param name="tCommand"></param>
        /// <param name="unMaskToCheck"></param>
        public PermittedUsersParams(Command tCommand, uint unMaskToCheck = (uint)PermittedUsersParamsHelper.ParamMask.SourceId)
        {
            // Parse errors are logged and not thrown; check the result with CheckAlarmParams.
            InternalInit();
            InitFromCommand(tCommand, unMaskToCheck);
        }

        private void InternalInit()
        {
            _paramMask = 0;
        }

        /// <summary>
        /// Should obsolete content of this class and fill it with content of given <paramref name="tCommand"/>
        /// </summary>
        /// <param name="tCommand"></param>
        /// <param name="unMaskToCheck"></param>
        public PermittedUsersParams InitFromCommand(Command tCommand, uint unMaskToCheck = (uint)PermittedUsersParamsHelper.ParamMask.SourceId)
        {
            try
            {
                // TryParse maps both empty and malformed text to Guid.Empty, so unlike the Guid
                // constructor in the other classes it never throws here.
                ParamsHelper.Convertion<Guid> guidConvertor = (x) => { Guid holdVal; return Guid.TryParse(x, out holdVal) ? holdVal : Guid.Empty; };
                
                // The mask is cleared so that only a SourceId read from this command counts as
                // present.
                _paramMask = 0;

                var inputParams = tCommand.GetDictionary(Command.ParamsType.Input);
                // Convert SourceId Parameter
                ConvertParameter(inputParams, "SourceId", ref _sourceId, PermittedUsersParamsHelper.ParamMask.SourceId, guidConvertor, unMaskToCheck, false);
            }
            catch (Exception exc)
            {
                Logger.Instance.Log(LogContent.Error, "PermittedUsersParams.InitFromCommand", exc.Message);
            }
            return this;
        }

        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, PermittedUsersParamsHelper.ParamMask tSuccMask,
                                            ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            // The double cast (uint)(int) is needed because this ParamMask is an int enum, not a
            // uint enum.
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)(int)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }

        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey, T input,
                                            PermittedUsersParamsHelper.ParamMask eCheckMask, 
                                            ParamsHelper.ConvToString<T> converter = null)
        {
            ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)(int)eCheckMask, _paramMask, converter);
        }
        /// <summary>
        /// Should convert any valid param from set class into given <paramref name="tCommand"/>
        /// </summary>
        /// <param name="tCommand"></param>
        public PermittedUsersParams ConvertToCommand(ref Command tCommand)
        {
            try
            {                
                // The order is fixed: build the dictionary, add SourceId, then write it back to
                // the command.
                tCommand.ConvertToDictionary(Command.ParamsType.Input);
                var inputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                ConvertParameterTo(inputParams, "SourceId", _sourceId, PermittedUsersParamsHelper.ParamMask.SourceId);
                
                tCommand.ConvertFromDictionary(Command.ParamsType.Input);
            }
            catch (Exception exc)
            {
                Logger.Instance.Log(LogContent.Error, "PermittedUsersParams.ConvertToCommand", exc.Message);
            }
            return this;
        }
        /// <summary>
        /// Validate all parameters according given mask are presented
        /// (mask is OR'ing bits of the parameters to check)
        /// </summary>
        /// <param name="tMaskToCheck"></param>
        /// <returns></returns>
        public ErrorCodes CheckAlarmParams(uint tMaskToCheck)
        {
            // Checks the permitted-users mask despite the method name; for example, passing 1
            // requires SourceId.
            return ParamsHelper.CheckParams(tMaskToCheck, _paramMask);
        }
    }
}
