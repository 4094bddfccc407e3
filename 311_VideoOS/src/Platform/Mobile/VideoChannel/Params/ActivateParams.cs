/*
 * Holds the parameters of an activate request, an object id and a trigger type, and records in a
 * bit mask which of them were supplied. Values arrive through the property setters, which each set
 * their bit, or from a Command's input dictionary via InitFromCommand and the shared ParamsHelper
 * conversion. CheckActivateParams then compares a required mask with the collected one and returns
 * an ErrorCodes value.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Mobile.Common;
using VideoOS.Platform.Mobile.MetaChannel;
using VideoOS.Platform.Mobile.Utilities;

namespace VideoOS.Platform.Mobile.VideoChannel.Params
{
    public class ActivateParamsHelper
    {
        public enum TriggerType : uint
        {
            [Description("TriggerOutput")] TriggerOutput = 0,
            [Description("TriggerEvent")] TriggerEvent
        }

        public enum ParamMask : uint
        {
            Nothing = 0x00,
            [Description("ObjectId")] ObjectId = 0x01,
            [Description("TriggerType")] TriggerType = 0x02,

            All = ObjectId | TriggerType
        }

    }

    public class ActivateParams
    {
        private Guid _objectId;
        private ActivateParamsHelper.TriggerType _triggerType;

        /// <summary>
        /// Bit set of ParamMask values for fields that hold supplied values.
        /// </summary>
        private uint _paramMask;

        public Guid ObjectId
        {
            get { return _objectId; }
            set { _objectId = value; _paramMask |= (uint)ActivateParamsHelper.ParamMask.ObjectId; }
        }

        public ActivateParamsHelper.TriggerType TriggerType
        {
            get { return _triggerType; }
            set { _triggerType = value; _paramMask |= (uint)ActivateParamsHelper.ParamMask.TriggerType; }
        }

        public ActivateParams()
        {
            InternalInit();
        }

        /// <summary>
        /// The default check mask is ObjectId alone; TriggerType is not included.
        /// </summary>
        public ActivateParams(Command tCommand, uint unMaskToCheck = (uint)ActivateParamsHelper.ParamMask.ObjectId)
        {
            InternalInit();
            InitFromCommand(tCommand, unMaskToCheck);
        }

        private void InternalInit()
        {
            _paramMask = (uint)ActivateParamsHelper.ParamMask.Nothing;
            // _triggerType is not set here and keeps its default 0, TriggerOutput.
            _objectId = Guid.Empty;
        }

        public ActivateParams InitFromCommand(Command tCommand, uint unMaskToCheck = (uint)ActivateParamsHelper.ParamMask.ObjectId)
        {
            try
            {
                // Empty text maps to Guid.Empty; other text goes to new Guid, which throws on a
                // malformed value.
                ParamsHelper.Convertion<Guid> StringToGuid = (string x) => x != string.Empty ? new Guid(x) : Guid.Empty;

                // Clearing the mask drops bits from earlier setter calls or parses; the field
                // values themselves are not cleared.
                _paramMask = (uint)ActivateParamsHelper.ParamMask.Nothing;
                Dictionary<string, string> dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                ConvertParameter(dictInputParams, "ObjectId", ref _objectId, ActivateParamsHelper.ParamMask.ObjectId,
                                 StringToGuid, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "TriggerType", ref _triggerType, ActivateParamsHelper.ParamMask.TriggerType,
                                 EnumsHelper.EnumConverter<ActivateParamsHelper.TriggerType>, unMaskToCheck, false);
            }
            catch (Exception exp)
            {
                // Failures go to the environment's handler instead of propagating, and the
                // instance is still returned, possibly with only some fields converted.
                EnvironmentManager.Instance.ExceptionHandler("ActivateParams.InitFromCommand", exp);
            }
            return this;
        }

        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, ActivateParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            // The mask field goes by ref so the helper can update this instance's mask.
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck,
                                          ref _paramMask, bLog);
        }

        public ErrorCodes CheckActivateParams(uint tMaskToCheck)
        {
            // Lets the checker turn a mask bit into its Description text.
            ParamsHelper.GetDescripton getDescFunc =
                (x) => EnumsHelper.GetDescription((ActivateParamsHelper.ParamMask)x);

            return ParamsHelper.CheckParams(tMaskToCheck, _paramMask, getDescFunc);
        }
    }
}
