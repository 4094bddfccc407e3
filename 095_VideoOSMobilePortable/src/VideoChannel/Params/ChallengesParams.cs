using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// Holds the bit values that record which Challenges parameters were read or set.
    /// </summary>
    public class ChallengesParamsHelper
    {
        /// <summary>
        /// Bit combinations for parameter validity check with ChallengesParams::CheckParams() and ChallengesParams::InitFromCommand()
        /// 
        /// Examples: mask = ParamMask::ChalAndHash check number of paramValues available for Challenge and ChalAndHash   
        ///           mask = ParamMask::All      check number of paramValues available for NumberChallenges, Challenge and ChalAndHash 
        /// </summary>
        public enum ParamMask : uint
        {
            /// <summary>
            /// Nothing
            /// </summary>
            Nothing = 0,
            /// <summary>
            /// NumberChallenges
            /// </summary>
            NumberChallenges = 1,
            /// <summary>
            /// Challenge
            /// </summary>
            Challenge = 2,
            /// <summary>
            /// ChalAnswer
            /// </summary>
            ChalAnswer = 4,
            /// <summary>
            /// Challenge, ChalAnswer
            /// </summary>
            ChalAndHash = Challenge | ChalAnswer,
            /// <summary>
            /// ChalAndHash, NumberChallenges and Challenge
            /// </summary>
            All = ChalAndHash | NumberChallenges,
        }
    }

    /// <summary>
    /// 'Token' Class containing all available parameters of the Challenges command
    /// </summary>
    public class ChallengesParams
    {
        private uint _paramMask;
        private uint _numberChallenges;
        private Guid _challenge;
        private string _chalAnswer;

        /// <summary>
        /// Each setter sets its mask bit, even for a value of zero or null, so ConvertToCommand
        /// writes the value.
        /// </summary>
        public uint NumberChallenges { get => _numberChallenges; set { _numberChallenges = value; _paramMask |= (uint)ChallengesParamsHelper.ParamMask.NumberChallenges; } }
        public Guid Challenge { get => _challenge; set { _challenge = value; _paramMask |= (uint)ChallengesParamsHelper.ParamMask.Challenge; } }
        public string ChalAnswer { get => _chalAnswer; set { _chalAnswer = value; _paramMask |= (uint)ChallengesParamsHelper.ParamMask.ChalAnswer; } }

        /// <summary>
        /// var ChallengesParams::_paramMask
        /// </summary>
        public uint ParamMask => _paramMask;

        /// <summary>
        /// Empty ChallengesParams constructor
        /// </summary>
        public ChallengesParams()
        {
            InternalInit();
        }

        /// <summary>
        /// ChallengesParams constructor 
        /// </summary>
        /// <param name="tCommand">Command</param>
        /// <param name="unMaskToCheck">Defines which command parameter are validated</param>
        public ChallengesParams(Command tCommand, uint unMaskToCheck = (uint)(ChallengesParamsHelper.ParamMask.All))
        {
            InternalInit();
            InitFromCommand(tCommand, unMaskToCheck);
        }

        /// <summary>
        /// helper function
        /// </summary>
        private void InternalInit()
        {
            _paramMask = 0;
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
        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, ChallengesParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }

        /// <summary>
        /// Read complete command params
        /// </summary>
        /// <param name="tCommand"> Command  </param>
        /// <param name="unMaskToCheck"> bit mask will be verified with a logical AND during conversion  </param>
        /// <remarks> Sets parameter ChallengesParams::_paramMask: Every read parameter will be activated by setting a corresponding flag </remarks>
        /// <returns>Reference to this</returns>
        public ChallengesParams InitFromCommand(Command tCommand, uint unMaskToCheck = (uint)(ChallengesParamsHelper.ParamMask.All))
        {
            try
            {
                // Clearing the mask first means a reused instance reports only the parameters of
                // this command.
                _paramMask = 0;
                Dictionary<string, string> dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                // The wire key is "NumChallenges", not the property name; a value that is not a
                // valid unsigned 32-bit number leaves the bit clear.
                ConvertParameter(dictInputParams, "NumChallenges", ref _numberChallenges, ChallengesParamsHelper.ParamMask.NumberChallenges, Convert.ToUInt32, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "Challenge", ref _challenge, ChallengesParamsHelper.ParamMask.Challenge, ParamsHelper.GuidConvertion, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "ChalAnswer", ref _chalAnswer, ChallengesParamsHelper.ParamMask.ChalAnswer, ParamsHelper.StringConvertion, unMaskToCheck, false);
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "ChallengesParams.InitFromCommand", ex.Message);
            }
            return this;
        }

        /// <summary>
        /// Sub-function for Command params convertion
        /// </summary>
        /// <typeparam name="T">Template member type of the convertion source</typeparam>
        /// <param name="dictInputParams">Command params dictionary where for convertion</param>
        /// <param name="szKey">Parameter name key which will be convertion</param>
        /// <param name="input">Template member type of the convertion source</param>
        /// <param name="eCheckMask">bit bask will be checked</param>
        /// <param name="converter">Convertion function</param>
        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey, T input, ChallengesParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
        {
            ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)eCheckMask, _paramMask, converter);
        }

        /// <summary>
        /// Write complete command params
        /// </summary>
        /// <param name="tCommand"> Command  </param>
        /// <returns>Reference to this</returns>
        public ChallengesParams ConvertToCommand(ref Command tCommand)
        {
            try
            {
                // The existing input parameters are loaded into the dictionary first, so other
                // parameters of the command are kept.
                tCommand.ConvertToDictionary(Command.ParamsType.Input);
                Dictionary<string, string> dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                // Only parameters whose mask bit is set are written.
                ConvertParameterTo(dictInputParams, "NumChallenges", _numberChallenges, ChallengesParamsHelper.ParamMask.NumberChallenges);
                ConvertParameterTo(dictInputParams, "Challenge", _challenge, ChallengesParamsHelper.ParamMask.Challenge);
                ConvertParameterTo(dictInputParams, "ChalAnswer", _chalAnswer, ChallengesParamsHelper.ParamMask.ChalAnswer);

                // Copies the edited dictionary back into the command; skipping it would lose the
                // written values.
                tCommand.ConvertFromDictionary(Command.ParamsType.Input);
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "ChallengesParams.ConvertToCommand", ex.Message);
            }
            return this;
        }

        /// <summary>
        /// Check ChallengesParams::_paramMask for available flags
        /// </summary>
        /// <param name="tMask">bit masks</param>
        /// <returns true if available, otherwise false</returns>
        public bool CheckForMask(ChallengesParamsHelper.ParamMask tMask) { return (ParamMask & (uint)tMask) == (uint)tMask; }
    }

    /// <summary>
    /// Handle the Challenges command 
    /// </summary>
    public static class ChallengesHelper
    {
        /// <summary> Add the challenges as output parameters to the command </summary>
        /// <param name="command">Command to handle</param> 
        /// <param name="challenges">List of challenges to add</param> 
        public static ErrorCodes PutChallengesInCommand(Command command, IEnumerable<Guid> challenges)
        {
            // Ok is also returned when the command or the list is null; in that case nothing is
            // added.
            var errorCode = ErrorCodes.Ok;
            try
            {
                if (command != null && challenges != null)
                {
                    foreach (Guid g in challenges)
                    {
                        // Each challenge is added as its own "Challenge" output parameter in upper
                        // case; duplicates in the list are added again.
                        command.OutputParams.Add(new Parameter("Challenge", g.ToString().ToUpper()));
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "ChallengesHelper.ReturnChallenges", ex.Message);
                // Challenges added before the failure stay in the command.
                errorCode = ErrorCodes.Unknown;
            }
            return errorCode;
        }
    }
}
