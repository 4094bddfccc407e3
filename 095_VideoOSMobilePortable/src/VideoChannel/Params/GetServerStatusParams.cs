using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using System;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
	/// <summary>
	/// Class contains and handles all required parameters to get Server status
	/// </summary>
	public class GetServerStatusParams
    {
        /// <summary>
        /// _paramMask bits are set by the setters and by InitFromCommand, and are cleared only by
        /// InternalInit and at the start of InitFromCommand.
        /// </summary>
        private bool _serverAccessibility;
        private Guid _userId;
		private uint _paramMask;
        /// <summary>
		/// Mask
		/// </summary>
		public uint ParamMask { get { return _paramMask; } }

		/// <summary>Do we want server accessibility to be checked - is mobile server service running</summary>
		public bool ServerAccessibility
        {
            get { return _serverAccessibility; }
            set { _serverAccessibility = value; _paramMask |= (uint)GetServerStatusParamsHelper.ParamMask.ServerAccessibility; }
        }

        /// <summary>The id of the user to check login for</summary>
        public Guid UserId
        {
            get { return _userId; }
            set { _userId = value; _paramMask |= (uint)GetServerStatusParamsHelper.ParamMask.UserId; }
        }
		
        /// <summary>
		/// Create default GetServerStatusParams
		/// </summary>
		public GetServerStatusParams()
		{
			InternalInit();
		}

		/// <summary>
		/// Create default GetServerStatusParams
		/// Init params from command
		/// </summary>
		public GetServerStatusParams(Command tCommand, GetServerStatusParamsHelper.ParamMask paramMask = GetServerStatusParamsHelper.ParamMask.All)
        {
            InternalInit();
            // The paramMask argument is passed through but InitFromCommand does not read it; the
            // mask that is used is always All.
            InitFromCommand(tCommand, paramMask, (uint)GetServerStatusParamsHelper.ParamMask.All);
        }

		private void InternalInit()
        {
			_paramMask = (uint)GetServerStatusParamsHelper.ParamMask.Nothing;
			_serverAccessibility = false;
        }
		
		private void ConvertParameter<T>(System.Collections.Generic.Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, GetServerStatusParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }

        /// <summary>
		/// Init all params from command - not exceptional
		/// </summary>
		/// <param name="tCommand"></param>
		/// <param name="unMaskToCheck"></param>
		/// <returns></returns>
		public GetServerStatusParams InitFromCommand(Command tCommand, GetServerStatusParamsHelper.ParamMask maskToCheck, uint unMaskToCheck = (uint)GetServerStatusParamsHelper.ParamMask.All)
		{
			// Exceptions are logged and swallowed; the instance is returned partly filled.
			try
			{
				_paramMask = (uint)GetServerStatusParamsHelper.ParamMask.Nothing;
				System.Collections.Generic.Dictionary<string, string> dicInput = tCommand.GetDictionary(Command.ParamsType.Input);
                // These calls leave bLog at its default of true, unlike GetAlarmParams, which
                // passes false.
                ConvertParameter(dicInput, "ServerAccessibility", ref _serverAccessibility, GetServerStatusParamsHelper.ParamMask.ServerAccessibility, ParamsHelper.BoolConvertion, unMaskToCheck);
                ConvertParameter(dicInput, "UserId", ref _userId, GetServerStatusParamsHelper.ParamMask.UserId, ParamsHelper.GuidConvertion, unMaskToCheck);
            }
			catch (Exception ex)
			{
                Log.Logger.Instance.Log(Log.LogContent.Error, "GetServerStatusParams.InitFromCommand", ex.Message);
			}
			return this;
		}

		private void ConvertParameterTo<T>(System.Collections.Generic.Dictionary<string, string> dictInputParams, string szKey, T input, GetServerStatusParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
		{
			ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)eCheckMask, _paramMask, converter);
		}
		/// <summary>
		/// Convert all not empty parameters to Command's Input list if possible
		/// </summary>
		public GetServerStatusParams ConvertToCommand(ref Command tCommand)
		{
			try
			{
				// The input list is turned into a dictionary before writing and turned back
				// afterwards; writes must stay between the two calls.
				tCommand.ConvertToDictionary(Command.ParamsType.Input);
				System.Collections.Generic.Dictionary<string, string> dicInput = tCommand.GetDictionary(Command.ParamsType.Input);
                ConvertParameterTo(dicInput, "ServerAccessibility", _serverAccessibility, GetServerStatusParamsHelper.ParamMask.ServerAccessibility, ParamsHelper.BoolConvertionTo);
                ConvertParameterTo(dicInput, "UserId", _userId, GetServerStatusParamsHelper.ParamMask.UserId);
				// Convert back to list <Parameter>
				tCommand.ConvertFromDictionary(Command.ParamsType.Input);
			}
			catch (Exception ex)
			{
                Log.Logger.Instance.Log(Log.LogContent.Error, "GetServerStatusParams.ConvertToCommand", ex.Message);
			}
			return this;
		}

		/// <summary>
		/// Method ckecks tMaskToCheck with current atteched params mask
		/// </summary>
		public ErrorCodes CheckParams(uint tMaskToCheck)
		{
            return ParamsHelper.CheckParams(tMaskToCheck, _paramMask);
		}

		/// <summary>
		/// Method ckecks mask with current atteched params mask for specific bits
		/// </summary>
		public bool CheckForMask(GetServerStatusParamsHelper.ParamMask tMask)
		{
			// True only when every bit of tMask is set; Nothing (0) always returns true.
			return ((ParamMask & (uint)tMask) == (uint)tMask);
		}
	}
}
