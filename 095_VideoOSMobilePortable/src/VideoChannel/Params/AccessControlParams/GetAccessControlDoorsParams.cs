/*
 * Holds the door-query inputs (one door GUID and four string filters) and converts them to and
 * from the input dictionary of a Command. Each property setter records its field as one bit in a
 * shared mask, and InitFromCommand rebuilds that mask from the command's keys.
 * CheckGetAccessControlDoorParams compares the recorded mask with the mask a caller asks for.
 * Callers either set properties and call ConvertToCommand, or construct from a Command and then
 * check.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.VideoChannel.Params.AccessControlParams
{
    public class GetAccessControlDoorsParams
    {
        private Guid _accessControlDoorId;
        private string _excludedAccessControlSystemIds;
        private string _excludedAccessControlDoorIds;
        private string _excludedAccessControlDoorCategoryIds;
        private string _excludedAccessControlDoorTypeIds;
        /// <summary>
        /// Holds one bit per property in declaration order: 1 door ID, 2 excluded systems, 4
        /// excluded doors, 8 excluded categories and 16 excluded types, so 31 covers all five.
        /// Setters only add bits; only InternalInit and InitFromCommand zero it.
        /// </summary>
        private UInt32 _getAccessControlDoorsParamMask;

        public GetAccessControlDoorsParams()
        {
            InternalInit();
        }

        public GetAccessControlDoorsParams(Command command, uint maskToCheck = 31u)
        {
            InternalInit();
            InitFromCommand(command, maskToCheck);
        }

        public Guid AccessControlDoorId
        {
            get => this._accessControlDoorId;

            // Any assignment, including Guid.Empty, marks bit 1. Assigning null to one of the
            // string properties below still sets its bit.
            set { _accessControlDoorId = value; this._getAccessControlDoorsParamMask |= 1u; }
        }

        public string ExcludedAccessControlSystemIds
        {
            get => this._excludedAccessControlSystemIds;

            set { _excludedAccessControlSystemIds = value; this._getAccessControlDoorsParamMask |= 2u; }
        }

        public string ExcludedAccessControlDoorIds
        {
            get => this._excludedAccessControlDoorIds;

            set { _excludedAccessControlDoorIds = value; this._getAccessControlDoorsParamMask |= 4u; }
        }

        public string ExcludedAccessControlDoorCategoryIds
        {
            get => this._excludedAccessControlDoorCategoryIds;

            set { _excludedAccessControlDoorCategoryIds = value; this._getAccessControlDoorsParamMask |= 8u; }
        }

        public string ExcludedAccessControlDoorTypeIds
        {
            get => this._excludedAccessControlDoorTypeIds;

            set { _excludedAccessControlDoorTypeIds = value; this._getAccessControlDoorsParamMask |= 16u; }
        }

        public GetAccessControlDoorsParams InitFromCommand(Command command, uint maskToCheck = 31u)
        {
            try
            {
                // Unparseable text yields Guid.Empty instead of an exception, so a bad door ID
                // cannot be told apart from an empty one afterwards.
                ParamsHelper.Convertion<Guid> toGuidFunc = (x =>
                {
                    Guid tmp;
                    if(Guid.TryParse(x, out tmp))
                        return tmp;
                    return Guid.Empty;
                });

                // The mask is zeroed before reading, so bits from earlier setter calls do not
                // survive a command that lacks those keys.
                this._getAccessControlDoorsParamMask = 0;

                Dictionary<string, string> dictInputParams = command.GetDictionary(Command.ParamsType.Input);
                ConvertParameter<Guid>(dictInputParams, "AccessControlDoorId",
                    ref this._accessControlDoorId, GetAccessControlDoorsParamMask.AccessControlDoorId, toGuidFunc, maskToCheck, false);
                // The four exclusion filters are kept as whole strings through
                // ParamsHelper.StringConvertion. They are not split or checked here.
                ConvertParameter<string>(dictInputParams, "ExcludedAccessControlSystemIds",
                    ref this._excludedAccessControlSystemIds, GetAccessControlDoorsParamMask.ExcludedAccessControlSystemIds, ParamsHelper.StringConvertion, maskToCheck, false);
                ConvertParameter<string>(dictInputParams, "ExcludedAccessControlDoorIds",
                    ref this._excludedAccessControlDoorIds, GetAccessControlDoorsParamMask.ExcludedAccessControlDoorIds, ParamsHelper.StringConvertion, maskToCheck, false);
                ConvertParameter<string>(dictInputParams, "ExcludedAccessControlDoorCategoryIds",
                    ref this._excludedAccessControlDoorCategoryIds, GetAccessControlDoorsParamMask.ExcludedAccessControlDoorCategoryIds, ParamsHelper.StringConvertion, maskToCheck, false);
                ConvertParameter<string>(dictInputParams, "ExcludedAccessControlDoorTypeIds",
                    ref this._excludedAccessControlDoorTypeIds, GetAccessControlDoorsParamMask.ExcludedAccessControlDoorTypeIds, ParamsHelper.StringConvertion, maskToCheck, false);
            }
            catch (Exception ex)
            {
                // Failures are only logged. Fields read before the exception keep their new
                // values, and this is still returned.
                Logger.Instance.Log(LogContent.Error, "GetAccessControlDoorsParams.InitFromCommand", ex.Message, null);
            }

            return this;
        }

        public GetAccessControlDoorsParams ConvertToCommand(ref Command command)
        {
            try
            {
                // The dictionary is prepared before the writes, and ConvertFromDictionary
                // afterwards carries them back into the command. An exception midway skips that
                // final step.
                command.ConvertToDictionary(Command.ParamsType.Input);
                Dictionary<string, string> dictInputParams = command.GetDictionary(Command.ParamsType.Input);

                ConvertParameterTo<Guid>(dictInputParams, "AccessControlDoorId",
                    this._accessControlDoorId, GetAccessControlDoorsParamMask.AccessControlDoorId);
                ConvertParameterTo<string>(dictInputParams, "ExcludedAccessControlSystemIds",
                    this._excludedAccessControlSystemIds, GetAccessControlDoorsParamMask.ExcludedAccessControlSystemIds);
                ConvertParameterTo<string>(dictInputParams, "ExcludedAccessControlDoorIds",
                    this._excludedAccessControlDoorIds, GetAccessControlDoorsParamMask.ExcludedAccessControlDoorIds);
                ConvertParameterTo<string>(dictInputParams, "ExcludedAccessControlDoorCategoryIds",
                    this._excludedAccessControlDoorCategoryIds, GetAccessControlDoorsParamMask.ExcludedAccessControlDoorCategoryIds);
                ConvertParameterTo<string>(dictInputParams, "ExcludedAccessControlDoorTypeIds",
                    this._excludedAccessControlDoorTypeIds, GetAccessControlDoorsParamMask.ExcludedAccessControlDoorTypeIds);

                command.ConvertFromDictionary(Command.ParamsType.Input);
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "GetAccessControlDoorsParams.ConvertToCommand", ex.Message, null);
            }

            return this;
        }

        public ErrorCodes CheckGetAccessControlDoorParams(uint maskToCheck)
        {
            // The requested mask goes straight to CheckParams with no partial-group fallback. With
            // the default 31, the result depends on all five bits from 1 to 16.
            return ParamsHelper.CheckParams(maskToCheck, this._getAccessControlDoorsParamMask);
        }

        private void InternalInit()
        {
            this._getAccessControlDoorsParamMask = 0;
        }

        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams,
                string szKey,
                ref T tOutput,
                GetAccessControlDoorsParamMask tSuccMask,
                ParamsHelper.Convertion<T> convFunc,
                UInt32 unMaskToCheck,
                bool bLog = true)
        {
            // Casts the enum bit to uint and passes the mask field by reference, so ParamsHelper
            // can change it while reading keys.
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput,
                (uint)tSuccMask, convFunc,
                unMaskToCheck,
                ref this._getAccessControlDoorsParamMask, bLog);
        }

        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams,
                string szKey,
                T input,
                GetAccessControlDoorsParamMask eCheckMask,
                ParamsHelper.ConvToString<T>converter = null)
        {
            // The mask is passed by value here, so writing to a command never alters the recorded
            // bits. No call in this class supplies a converter.
            ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)eCheckMask, this._getAccessControlDoorsParamMask, converter);
        }
    }
}
