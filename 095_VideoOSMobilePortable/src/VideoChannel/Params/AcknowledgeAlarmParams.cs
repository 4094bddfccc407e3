using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// Helper class providing enums and descriptions for AcknowledgeAlarmParams
    /// </summary>
    public class AcknowledgeAlarmParamsHelper
    {
        /// <summary>
        /// specifies valid members of AcknowledgeAlarmParams 
        /// Empty - all parameters are optional;
        /// Mandatory - Guid for example
        /// All - if used along with Mandatory cause error reporting in case any optional parameters is not presented
        /// </summary>
        public enum ParamMask : uint
        {
            /// <summary>
            /// None of parameters are set
            /// </summary>
            Nothing = 0,

            /// <summary>
            /// id of the Alarm
            /// </summary>
            [Description("Id")]

            Id = 0x01,

            /// <summary>
            /// mandatory parameters for AcknowledgeAlarm Command
            /// </summary>
            Mandatory = 0x01,
            
            /// <summary>
            /// All parameters are not null
            /// </summary>
            All = Mandatory,
        }
    }

    /// <summary>
    /// Helper class responsible for setting up and passing parameters for AcknowledgeAlarm command
    /// </summary>
    public class AcknowledgeAlarmParams
    {
        /// <summary>
        /// Guid.Empty stands for both "not supplied" and "supplied as an empty string". Use
        /// _paramMask to tell the two apart.
        /// </summary>
        private Guid _id;

        /// <summary>
        /// Each set bit records that the matching property was assigned. The bit says nothing about
        /// whether the value is non-empty.
        /// </summary>
        private UInt32 _paramMask;

        /// <summary>
        /// id of the Alarm
        /// </summary>
        public Guid Id
        {
            get { return _id; }
            // Assigning any value, even Guid.Empty, marks Id as present. CheckAlarmParams will
            // then report it as supplied.
            set
            {
                _id = value;
                _paramMask |= (UInt32)AcknowledgeAlarmParamsHelper.ParamMask.Id; ;
            }
        }

        /// <summary>
        /// Creates new instance of AcknowledgeAlarmParams.
        /// 
        /// Setting of the parameters is done with properties.
        /// </summary>
        public AcknowledgeAlarmParams()
        {
            InternalInit();
        }

        /// <summary>
        /// Creates new instance of AcknowledgeAlarmParams
        /// 
        /// Creates AcknowledgeAlarmParams from Command.So params have to me supplied in the input dictionary of Command (Key/value pair)
        /// </summary>
        /// <param name="tCommand">Command, prepopulated with supplied method name and parameters</param>
        /// <param name="unMaskToCheck">Mask to check  Uses on of the AcknowledgeAlarmParams.ParamMask enumeration value</param>
        public AcknowledgeAlarmParams(MetaChannel.Command tCommand, UInt32 unMaskToCheck = (uint)AcknowledgeAlarmParamsHelper.ParamMask.Id)
        {
            // The fields are reset first, so values that fail to parse stay at their defaults.
            InternalInit();
            InitFromCommand(tCommand, unMaskToCheck);
        }

        private void InternalInit()
        {
            _paramMask = 0x00;
            _id = Guid.Empty;
        }

        /// <summary>
        /// Set up parameters of this instance from the supplied Command
        /// </summary>
        /// <param name="tCommand">Command, prepopulated with supplied method name and parameters</param>
        /// <param name="unMaskToCheck">Params to check, default are mandatory parameters (set in mask) used in the command.</param>
        /// <returns>Returns AcknowledgeAlarmParams class object that allow one to chain multiple TryParamCheck-s.</returns>
        public AcknowledgeAlarmParams InitFromCommand(MetaChannel.Command tCommand, UInt32 unMaskToCheck = (uint)AcknowledgeAlarmParamsHelper.ParamMask.Id)
        {
            try
            {
                // An empty string maps to Guid.Empty. A malformed string makes new Guid throw, and
                // the catch below logs it and returns this instance.
                Utilities.ParamsHelper.Convertion<Guid> convToGuid = delegate(string x) { return (x != string.Empty) ? new Guid(x) : Guid.Empty; };

                // The mask is cleared so that it reflects only what this command supplied, even
                // when the instance is reused.
                _paramMask = 0x00;

                Dictionary<String, String> dictInputParams = tCommand.GetDictionary(MetaChannel.Command.ParamsType.Input);

                // Logging is turned off for this parameter. A missing Id is reported through the
                // mask and CheckAlarmParams instead.
                ConvertParameter(dictInputParams, "Id", ref _id, AcknowledgeAlarmParamsHelper.ParamMask.Id, convToGuid, unMaskToCheck, false);
            }
            catch (Exception exception)
            {
                Log.Logger.Instance.Log(Log.LogContent.Error, "AcknowledgeAlarmParams.InitFromCommand", exception.Message);
            }
            // The instance is returned even after a failure. Callers should call CheckAlarmParams
            // to learn whether Id arrived.
            return this;
        }

        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, AcknowledgeAlarmParamsHelper.ParamMask tSuccMask, Utilities.ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            Utilities.ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }

        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey, T input, AcknowledgeAlarmParamsHelper.ParamMask eCheckMask, Utilities.ParamsHelper.ConvToString<T> converter = null)
        {
            Utilities.ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)eCheckMask, _paramMask, converter);
        }

        /// <summary>
        /// Helper method updates Command from internal parameter settings.
        /// </summary>
        /// <param name="tCommand">Command to configure</param>
        /// <returns></returns>
        public AcknowledgeAlarmParams ConvertToCommand(ref MetaChannel.Command tCommand)
        {
            try
            {
                // The command's input must be unpacked into its dictionary before the entries are
                // edited. ConvertFromDictionary below then writes them back, and skipping either
                // step loses the change.
                tCommand.ConvertToDictionary(MetaChannel.Command.ParamsType.Input);
                Dictionary<string, string> dictInputParams = tCommand.GetDictionary(MetaChannel.Command.ParamsType.Input);

                ConvertParameterTo(dictInputParams, "Id", _id, AcknowledgeAlarmParamsHelper.ParamMask.Id);
                
                tCommand.ConvertFromDictionary(MetaChannel.Command.ParamsType.Input);
            }
            catch (Exception exception)
            {
                Log.Logger.Instance.Log(Log.LogContent.Error, "AcknowledgeAlarmParams.ConvertToCommand", exception.Message);
            }
            return this;
        }

        /// <summary>
        /// Checks the supplied mask against record of available parameters 
        /// that are set during Init or Configure
        /// </summary>
        /// <param name="tMaskToCheck">mask to check</param>
        /// <returns>ErrorCodes.NoError in case supplied mask matches or ErrorCodes.InvalidParameters</returns>
        public MetaChannel.ErrorCodes CheckAlarmParams(UInt32 tMaskToCheck)
        {
            // The comparison uses the mask of assigned properties, not the property values.
            return Utilities.ParamsHelper.CheckParams(tMaskToCheck, _paramMask);
        }

    }
}
