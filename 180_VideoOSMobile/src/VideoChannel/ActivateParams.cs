/*
 * Holds the parameters of an activate command, an object Guid and a trigger type, and tracks in a
 * bitmask which of them have been set. Values arrive either through the property setters or from a
 * command's input dictionary via InitFromCommand, which converts each named entry through the
 * shared ParamsHelper. CheckActivateParams then compares a caller's required mask against the
 * recorded bits and returns an error code.
 */
using ErrorCodes = VideoOS.Mobile.Portable.MetaChannel.ErrorCodes;
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Log;
using VideoOS.Mobile.Enums;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.VideoChannel
{
    /// <summary>
    /// Parameters of an activate command
    /// </summary>
    public class ActivateParams
    {
        private Guid _objectId;
        private ActivateParamsHelper.TriggerType _triggerType;
        /// <summary>
        /// Bit flags of parameters that have been set: the setters add 0x01 for ObjectId and 0x02
        /// for TriggerType, so setting both gives 0x03.
        /// </summary>
        private UInt32 _paramMask;


        /// <summary>
        /// Object Id
        /// </summary>
        public Guid ObjectId
        {
            set
            {
                _objectId = value;
                _paramMask |= 0x01;
            }
            get { return _objectId; }
        }

        /// <summary>
        /// Trigger Type
        /// </summary>
        public ActivateParamsHelper.TriggerType TriggerType
        {
            set
            {
                _triggerType = value;
                _paramMask |= 0x02;
            }
            get { return _triggerType; }
        }
        
        /// <summary>
        /// Creates empty parameters
        /// </summary>
        public ActivateParams() { InternalInit();}


        /// <summary>
        /// Creates the parameters from a command
        /// </summary>
        public ActivateParams(Command tCommand, uint unMaskToCheck = 0x01)
        {
            InternalInit();
            InitFromCommand(tCommand, unMaskToCheck);
        }

        void InternalInit()
        {
            _paramMask = 0;
            _objectId = Guid.Empty;
        }

        /// <summary>
        /// This function will read the parameters from the input dictionary of the command
        /// </summary>
        public ActivateParams InitFromCommand(Command tCommand, uint unMaskToCheck = 0x01)
        {
            try
            {
                //for guid
                ParamsHelper.Convertion<Guid> tGuidIDConv = new ParamsHelper.Convertion<Guid>((x) =>
                {
                    // Empty text maps to Guid.Empty; any other text goes to the Guid constructor,
                    // which throws on a malformed value.
                    return (x != string.Empty) ? new Guid(x) : Guid.Empty;
                });

                // Clearing the mask first means only keys converted from this command count as
                // set, not values from earlier setters or calls.
                _paramMask = 0;
                var d = tCommand.GetDictionary(Command.ParamsType.Input);

                ConvertParameter(d, "ObjectId", ref _objectId, ActivateParamsHelper.ParamMask.ObjectId, tGuidIDConv, unMaskToCheck, false);
                ConvertParameter(d, "TriggerType", ref _triggerType, ActivateParamsHelper.ParamMask.TriggerType,
                            EnumsHelper.EnumConverter<ActivateParamsHelper.TriggerType>, unMaskToCheck, false);

            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed; the method still returns this, keeping whatever
                // was converted before the failure.
                Log.Log.Error("ActivateParams.InitFromCommand", ex.Message);
            }
            return this;
        }

        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput,
                                         ActivateParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            // Passes _paramMask by reference so the shared helper can update this instance's mask
            // for the parameter.
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }

        /// <summary>
        /// This function will validate if the parameters are set correctly
        /// </summary>
        public ErrorCodes CheckActivateParams(uint tMaskToCheck)
        {
            ParamsHelper.GetDescripton get = delegate(uint x)
            {
                return EnumsHelper.GetDescription((ActivateParamsHelper.ParamMask)x);
            };

            // The helper compares the requested bits with _paramMask; the delegate turns a single
            // ParamMask bit into its description.
            ErrorCodes errorCode = ParamsHelper.CheckParams(tMaskToCheck, _paramMask, get);
            return errorCode;
        }
    }
}
