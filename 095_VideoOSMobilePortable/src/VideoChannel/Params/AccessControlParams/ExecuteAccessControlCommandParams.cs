/*
 * Holds the six GUID inputs of an execute-access-control-command request and moves them between
 * typed fields and the input dictionary of a Command. Each property setter records its field as
 * one bit in a shared mask. InitFromCommand rebuilds that mask while reading, and
 * CheckExecuteAccessControlCommandParams judges it. A caller either sets properties and then calls
 * ConvertToCommand, or builds the object from a Command and then checks the mask.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.VideoChannel.Params.AccessControlParams
{
    public class ExecuteAccessControlCommandParams
    {
        private Guid _accessControlSystemId;
        private Guid _accessControlOperationalInstanceId;
        private Guid _accessControlCommandTypeId;
        private Guid _eventId;
        private Guid _triggerSourceObjectId;
        private Guid _triggerSourceKindId;
        /// <summary>
        /// Holds one bit per property in declaration order: 1 system, 2 operational instance, 4
        /// command type, 8 event, 16 trigger source object and 32 trigger source kind, so 63 covers
        /// all six. Setters only add bits; only InternalInit and InitFromCommand reset it to zero.
        /// </summary>
        private UInt32 _executeAccessControlCommandParamMask;

        public ExecuteAccessControlCommandParams()
        {
            InternalInit();
        }

        public ExecuteAccessControlCommandParams(Command command, uint maskToCheck = 63u)
        {
            InternalInit();
            InitFromCommand(command, maskToCheck);
        }

        public Guid AccessControlSystemId
        {
            get => this._accessControlSystemId;

            // Assigning any value, Guid.Empty included, sets bit 1, and nothing in this class
            // clears a single bit again.
            set { _accessControlSystemId = value; this._executeAccessControlCommandParamMask |= 1u; }
        }

        public Guid AccessControlOperationalInstanceId
        {
            get => this._accessControlOperationalInstanceId;

            set { _accessControlOperationalInstanceId = value; this._executeAccessControlCommandParamMask |= 2u; }
        }

        public Guid AccessControlCommandTypeId
        {
            get => this._accessControlCommandTypeId;

            set { _accessControlCommandTypeId = value; this._executeAccessControlCommandParamMask |= 4u; }
        }

        public Guid EventId
        {
            get => this._eventId;

            set { _eventId = value; this._executeAccessControlCommandParamMask |= 8u; }
        }

        public Guid TriggerSourceObjectId
        {
            get => this._triggerSourceObjectId;

            set { _triggerSourceObjectId = value; this._executeAccessControlCommandParamMask |= 16u; }
        }

        public Guid TriggerSourceKindId
        {
            get => this._triggerSourceKindId;

            set { _triggerSourceKindId = value; this._executeAccessControlCommandParamMask |= 32u; }
        }

        public ExecuteAccessControlCommandParams InitFromCommand(Command command, uint maskToCheck = 63u)
        {
            try
            {
                // Text that does not parse becomes Guid.Empty instead of throwing, so a malformed
                // ID and a real empty ID end up looking the same in the field.
                ParamsHelper.Convertion<Guid> toGuidFunc = (x =>
                {
                    Guid tmp;
                    if(Guid.TryParse(x, out tmp))
                        return tmp;
                    return Guid.Empty;
                });


                // The mask is rebuilt from this command alone, so bits left by earlier setter
                // calls are dropped even when the command lacks those keys.
                this._executeAccessControlCommandParamMask = 0;

                Dictionary<string, string> dictInputParams = command.GetDictionary(Command.ParamsType.Input);
                ConvertParameter<Guid>(dictInputParams, "AccessControlSystemId",
                    ref this._accessControlSystemId, ExecuteAccessControlCommandParamMask.AccessControlSystemId, toGuidFunc, maskToCheck, false);
                ConvertParameter<Guid>(dictInputParams, "AccessControlOperationalInstanceId",
                    ref this._accessControlOperationalInstanceId, ExecuteAccessControlCommandParamMask.AccessControlOperationalInstanceId, toGuidFunc, maskToCheck, false);
                ConvertParameter<Guid>(dictInputParams, "AccessControlCommandTypeId",
                    ref this._accessControlCommandTypeId, ExecuteAccessControlCommandParamMask.AccessControlCommandTypeId, toGuidFunc, maskToCheck, false);
                // Two keys differ from the property names: EventId uses "AccessControlEventId" and
                // TriggerSourceKindId uses "AccessControlKindId". ConvertToCommand writes the same
                // keys, so values read back in land in the same fields.
                ConvertParameter<Guid>(dictInputParams, "AccessControlEventId",
                    ref this._eventId, ExecuteAccessControlCommandParamMask.EventId, toGuidFunc, maskToCheck, false);
                ConvertParameter<Guid>(dictInputParams, "AccessControlTriggerSourceObjectId",
                    ref this._triggerSourceObjectId, ExecuteAccessControlCommandParamMask.TriggerSourceObjectId, toGuidFunc, maskToCheck, false);
                ConvertParameter<Guid>(dictInputParams, "AccessControlKindId",
                    ref this._triggerSourceKindId, ExecuteAccessControlCommandParamMask.TriggerSourceKindId, toGuidFunc, maskToCheck, false);
            }
            catch (Exception ex)
            {
                // The exception is only logged with its message. Fields converted before the
                // failure keep their new values, and the method still returns this.
                Logger.Instance.Log(LogContent.Error, "ExecuteAccessControlCommandParams.InitFromCommand", ex.Message, null);
            }

            return this;
        }

        public ExecuteAccessControlCommandParams ConvertToCommand(ref Command command)
        {
            try
            {
                // The dictionary form is prepared before it is fetched and written, and
                // ConvertFromDictionary at the end carries the writes back into the command. If an
                // exception is thrown midway, that last step is skipped.
                command.ConvertToDictionary(Command.ParamsType.Input);
                Dictionary<string, string> dictInputParams = command.GetDictionary(Command.ParamsType.Input);

                ConvertParameterTo<Guid>(dictInputParams, "AccessControlSystemId",
                    this._accessControlSystemId, ExecuteAccessControlCommandParamMask.AccessControlSystemId);
                ConvertParameterTo<Guid>(dictInputParams, "AccessControlOperationalInstanceId",
                    this._accessControlOperationalInstanceId, ExecuteAccessControlCommandParamMask.AccessControlOperationalInstanceId);
                ConvertParameterTo<Guid>(dictInputParams, "AccessControlCommandTypeId",
                    this._accessControlCommandTypeId, ExecuteAccessControlCommandParamMask.AccessControlCommandTypeId);
                ConvertParameterTo<Guid>(dictInputParams, "AccessControlEventId",
                    this._eventId, ExecuteAccessControlCommandParamMask.EventId);
                ConvertParameterTo<Guid>(dictInputParams, "AccessControlTriggerSourceObjectId",
                    this._triggerSourceObjectId, ExecuteAccessControlCommandParamMask.TriggerSourceObjectId);
                ConvertParameterTo<Guid>(dictInputParams, "AccessControlKindId",
                    this._triggerSourceKindId, ExecuteAccessControlCommandParamMask.TriggerSourceKindId);

                command.ConvertFromDictionary(Command.ParamsType.Input);
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "ExecuteAccessControlCommandParams.ConvertToCommand", ex.Message, null);
            }

            return this;
        }

        public ErrorCodes CheckExecuteAccessControlCommandParams(uint maskToCheck)
        {
            // For the full mask 63, two groups are tried first: 7 (1+2+4, meaning system,
            // operational instance and command type) and 56 (8+16+32, meaning event, trigger
            // source object and trigger source kind). Ok from either group is returned at once.
            // For example, setting only the first three properties leaves a stored mask of 7, and
            // the first call compares that with 7.
            if (maskToCheck == 63u)
            {
                ErrorCodes ret;
                ret = ParamsHelper.CheckParams(7u,
                    this._executeAccessControlCommandParamMask);
                if(ret == ErrorCodes.Ok)
                    return ret;
                ret = ParamsHelper.CheckParams(56u,
                    this._executeAccessControlCommandParamMask);
                if(ret == ErrorCodes.Ok)
                    return ret;
            }

            return ParamsHelper.CheckParams(maskToCheck, this._executeAccessControlCommandParamMask);
        }

        private void InternalInit()
        {
            this._executeAccessControlCommandParamMask = 0;
        }

        /// <summary>
        /// Casts the enum bit to uint and passes this object's mask by reference, so ParamsHelper
        /// can update it while reading.
        /// </summary>
        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams,
                string szKey,
                ref T tOutput,
                ExecuteAccessControlCommandParamMask tSuccMask,
                ParamsHelper.Convertion<T> convFunc,
                UInt32 unMaskToCheck,
                bool bLog = true)
        {
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput,
                (uint)tSuccMask, convFunc,
                unMaskToCheck,
                ref this._executeAccessControlCommandParamMask, bLog);
        }

        /// <summary>
        /// The mask goes by value, so writing out cannot change the recorded bits. Every call above
        /// leaves converter null.
        /// </summary>
        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams,
                string szKey,
                T input,
                ExecuteAccessControlCommandParamMask eCheckMask,
                ParamsHelper.ConvToString<T>converter = null)
        {
            ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)eCheckMask, this._executeAccessControlCommandParamMask, converter);
        }
    }
}
