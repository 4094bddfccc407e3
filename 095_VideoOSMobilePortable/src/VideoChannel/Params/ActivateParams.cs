using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// Helper class providing enums and descriptions for ActivateParams
    /// </summary>
    public class ActivateParamsHelper
    {
        /// <summary>
        /// specifies valid trigger of ActivateParams 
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
            /// id of the Output or Event
            /// </summary>
            [Description("ObjectId")]
            ObjectId = 0x000001,

            /// <summary>
            /// Type of operation to trigger.
            /// </summary>
            [Description("TriggerType")]
            TriggerType = 0x000002,

            /// <summary>
            /// All parameters are not null
            /// It is expected that only one parameter is not null, currently only one trigger is supported.
            /// </summary>
            All = ObjectId | TriggerType
        }

        /// <summary>
        /// Describes what type of element is triggered.
        /// </summary>
        public enum TriggerType : UInt32
        {
            /// <summary>
            /// Output of device event that triggers entire event to be delivered.
            /// </summary>
            [Description("TriggerOutput")]
            TriggerOutput = 0x00,

            /// <summary>
            /// Server event that fires incident event.
            /// </summary>
            [Description("TriggerEvent")]
            TriggerEvent = 0x01,
        };
    }

    /// <summary>
    /// Helper class responsible for setting up and passing parameters for Activate command
    /// </summary>
    public class ActivateParams
    {
        /// <summary>
        /// Guid.Empty stands for both "not supplied" and "supplied as an empty string". The mask
        /// distinguishes the two.
        /// </summary>
        private Guid _objectId;
        /// <summary>
        /// This field is not reset in InternalInit. When TriggerType is absent from a command it
        /// keeps its previous value, which is TriggerOutput (0) on a new instance.
        /// </summary>
        private ActivateParamsHelper.TriggerType _triggerType;
        /// <summary>
        /// Each set bit records that the matching property was assigned, whatever the value.
        /// </summary>
        private UInt32 _paramMask;

        /// <summary>
        /// Id of the output or event.
        /// </summary>
        public Guid ObjectId
        {
            // Any assignment, including Guid.Empty, marks ObjectId as present.
            set
            {
                _objectId = value;
                _paramMask |= (UInt32)ActivateParamsHelper.ParamMask.ObjectId;
            }
            get { return _objectId; }
        }

        /// <summary>
        /// Describes how ObjectId is parsed, what kind of object it represents.
        /// 
        /// Event -  global even to be triggered on incident server, when a server event is triggered.
        /// 
        /// Output - That is an output in one the devices, once a device event is raised.
        /// </summary>
        public ActivateParamsHelper.TriggerType TriggerType
        {
            // Assigning TriggerOutput still sets the TriggerType bit, even though it equals the
            // default value.
            set
            {
                _triggerType = value;
                _paramMask |= (UInt32)ActivateParamsHelper.ParamMask.TriggerType;
            }
            get { return _triggerType; }
        }

        /// <summary>
        /// Creates new instance of ActivateParams.
        /// 
        /// Setting of the parameters is done with properties.
        /// </summary>
        public ActivateParams()
        {
            InternalInit();
        }

        /// <summary>
        /// Creates new instance of ActivateParams
        /// 
        /// Creates ActivateParams from Command.So params have to me supplied in the input dictionary of Command (Key/value pair)
        /// </summary>
        /// <param name="tCommand">Command, prepopulated with supplied method name and parameters</param>
        /// <param name="unMaskToCheck">Mask to check  Uses on of the ActivateParams.ParamMask enumeration value</param>
        public ActivateParams(MetaChannel.Command tCommand, UInt32 unMaskToCheck = (uint)ActivateParamsHelper.ParamMask.ObjectId)
        {
            // The fields are reset first, so values that fail to parse stay at their defaults.
            InternalInit();
            InitFromCommand(tCommand, unMaskToCheck);
        }

        private void InternalInit()
        {
            _paramMask = 0x00;
            _objectId = Guid.Empty;
        }

        /// <summary>
        /// Set up parameters of this instance from the supplied Command
        /// </summary>
        /// <param name="tCommand">Command, prepopulated with supplied method name and parameters</param>
        /// <param name="unMaskToCheck">Params to check, default are mandatory parameters (set in mask) used in the command.</param>
        /// <returns>Returns ActivateParams class object that allow one to chain multiple TryParamCheck-s.</returns>
        public ActivateParams InitFromCommand(MetaChannel.Command tCommand, UInt32 unMaskToCheck = (uint)ActivateParamsHelper.ParamMask.ObjectId)
        {
            try
            {
                // An empty string maps to Guid.Empty. A malformed string throws, and the catch
                // below logs it.
                Utilities.ParamsHelper.Convertion<Guid> convToGuid = delegate(string x) { return (x != string.Empty) ? new Guid(x) : Guid.Empty; };

                // The mask is cleared so that it reflects only this command, even when the
                // instance is reused.
                _paramMask = 0x00;

                Dictionary<String, String> dictInputParams = tCommand.GetDictionary(MetaChannel.Command.ParamsType.Input);

                // By default only ObjectId is checked, so TriggerType is optional. If ObjectId
                // throws, TriggerType is never parsed and its bit stays clear.
                ConvertParameter(dictInputParams, "ObjectId", ref _objectId, ActivateParamsHelper.ParamMask.ObjectId, convToGuid, unMaskToCheck, false);
                // The parse goes through EnumConverter, while ConvertToCommand writes the
                // Description text. Keep the descriptions readable by that converter.
                ConvertParameter(dictInputParams, "TriggerType", ref _triggerType, ActivateParamsHelper.ParamMask.TriggerType, EnumsHelper.EnumConverter<ActivateParamsHelper.TriggerType>, unMaskToCheck, false);
            }
            catch (Exception exception)
            {
                Log.Logger.Instance.Log(Log.LogContent.Error, "ActivateParams.InitFromCommand", exception.Message);
            }
            // The instance is returned even after a failure. Callers should call
            // CheckActivateParams to see what arrived.
            return this;
        }

        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, ActivateParamsHelper.ParamMask tSuccMask, Utilities.ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            Utilities.ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }

        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey, T input, ActivateParamsHelper.ParamMask eCheckMask, Utilities.ParamsHelper.ConvToString<T> converter = null)
        {
            Utilities.ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)eCheckMask, _paramMask, converter);
        }

        /// <summary>
        /// Helper method updates Command from internal parameter settings.
        /// </summary>
        /// <param name="tCommand">Command to configure</param>
        /// <returns></returns>
        public ActivateParams ConvertToCommand(ref MetaChannel.Command tCommand)
        {
            try
            {
                // The trigger type is sent as its Description string, TriggerOutput or
                // TriggerEvent, not as a number.
                Utilities.ParamsHelper.ConvToString<ActivateParamsHelper.TriggerType> convTriggerType = delegate(ActivateParamsHelper.TriggerType x) { return x.GetDescription(); };

                // The input must be unpacked into the dictionary before editing.
                // ConvertFromDictionary below writes it back, and both steps are needed.
                tCommand.ConvertToDictionary(MetaChannel.Command.ParamsType.Input);
                Dictionary<string, string> dictInputParams = tCommand.GetDictionary(MetaChannel.Command.ParamsType.Input);

                // A null converter leaves the Guid formatting to ParamsHelper.
                ConvertParameterTo(dictInputParams, "ObjectId", _objectId, ActivateParamsHelper.ParamMask.ObjectId, null);
                ConvertParameterTo(dictInputParams, "TriggerType", _triggerType, ActivateParamsHelper.ParamMask.TriggerType, convTriggerType);

                tCommand.ConvertFromDictionary(MetaChannel.Command.ParamsType.Input);
            }
            catch (Exception exception)
            {
                Log.Logger.Instance.Log(Log.LogContent.Error, "ActivateParams.ConvertToCommand", exception.Message);
            }
            return this;
        }

        /// <summary>
        /// Checks the supplied mask against record of available parameters 
        /// that are set during Init or Configure
        /// </summary>
        /// <param name="tMaskToCheck">mask to check</param>
        /// <returns>ErrorCodes.NoError in case supplied mask matches or ErrorCodes.InvalidParameters</returns>
        public MetaChannel.ErrorCodes CheckActivateParams(UInt32 tMaskToCheck)
        {
            // The comparison uses the mask of assigned properties, not the property values.
            return Utilities.ParamsHelper.CheckParams(tMaskToCheck, _paramMask);
        }
    }
}
