/*
 * Holds the paging, time-range, ID and exclusion inputs of an access-control event query and
 * converts them to and from the input dictionary of a Command. Each of the ten properties owns one
 * bit in a shared mask. Setters add their bit, and InitFromCommand rebuilds the mask from the
 * command's keys using per-type converters for int, DateTime, bool, Guid and string.
 * CheckGetAccessControlEventsParams then decides from that mask whether the request is complete
 * enough, with two shortcut groups for the full mask.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.VideoChannel.Params.AccessControlParams
{
    public class GetAccessControlEventsParams
    {
        private int _pageSize;
        private int _page;
        private DateTime _startTimestamp;
        private DateTime _endTimestamp;
        private bool _includeEventsCount;
        private Guid _accessControlEventId;
        private Guid _accessControlRuleId;
        private string _excludedAccessControlSystemIds;
        private string _excludedAccessControlDoorIds;
        private string _excludedAccessControlEventCategoryIds;
        /// <summary>
        /// Holds one bit per property in declaration order: 1 page size, 2 page, 4 start, 8 end, 16
        /// include count, 32 event ID, 64 rule ID, 128 excluded systems, 256 excluded doors and 512
        /// excluded categories, so 1023 is all ten.
        /// </summary>
        private UInt32 _getAccessControlEventsParamMask;

        public GetAccessControlEventsParams()
        {
            InternalInit();
        }

        /// <summary>
        /// The default 1023 asks for every bit. The same value selects the grouped shortcut in
        /// CheckGetAccessControlEventsParams.
        /// </summary>
        public GetAccessControlEventsParams(Command command, uint maskToCheck = 1023u)
        {
            InternalInit();
            InitFromCommand(command, maskToCheck);
        }

        public int PageSize
        {
            get => this._pageSize;

            // Any assignment, including 0, sets bit 1. Only InternalInit and InitFromCommand ever
            // clear bits.
            set { _pageSize = value; this._getAccessControlEventsParamMask |= 1u; }
        }

        public int Page
        {
            get => this._page;

            set { _page = value; this._getAccessControlEventsParamMask |= 2u; }
        }

        public DateTime StartTimestamp
        {
            get => this._startTimestamp;

            set { _startTimestamp = value; this._getAccessControlEventsParamMask |= 4u; }
        }

        public DateTime EndTimestamp
        {
            get => this._endTimestamp;

            set { _endTimestamp = value; this._getAccessControlEventsParamMask |= 8u; }
        }

        public bool IncludeEventsCount
        {
            get => this._includeEventsCount;

            set { _includeEventsCount = value; this._getAccessControlEventsParamMask |= 16u; }
        }

        public Guid AccessControlEventId
        {
            get => this._accessControlEventId;

            set { _accessControlEventId = value; this._getAccessControlEventsParamMask |= 32u; }
        }

        public Guid AccessControlRuleId
        {
            get => this._accessControlRuleId;

            set { _accessControlRuleId = value; this._getAccessControlEventsParamMask |= 64u; }
        }

        public string ExcludedAccessControlSystemIds
        {
            get => this._excludedAccessControlSystemIds;

            set { _excludedAccessControlSystemIds = value; this._getAccessControlEventsParamMask |= 128u; }
        }

        public string ExcludedAccessControlDoorIds
        {
            get => this._excludedAccessControlDoorIds;

            set { _excludedAccessControlDoorIds = value; this._getAccessControlEventsParamMask |= 256u; }
        }

        public string ExcludedAccessControlEventCategoryIds
        {
            get => this._excludedAccessControlEventCategoryIds;

            set { _excludedAccessControlEventCategoryIds = value; this._getAccessControlEventsParamMask |= 512u; }
        }

        public GetAccessControlEventsParams InitFromCommand(Command command, uint maskToCheck = 1023u)
        {
            try
            {
                // Text that does not parse becomes 0, so a malformed page or page size cannot be
                // told apart from a real 0 once stored.
                ParamsHelper.Convertion<int> toIntFunc = (x =>
                {
                    int intOut;
                    if(int.TryParse(x, out intOut))
                        return intOut;
                    return 0;
                });

                // Unparseable text becomes Guid.Empty rather than throwing.
                ParamsHelper.Convertion<Guid> toGuidFunc = (x =>
                {
                    Guid tmp;
                    if(Guid.TryParse(x, out tmp))
                        return tmp;
                    return Guid.Empty;
                });

                // The mask is zeroed before reading, so bits from earlier setter calls are lost if
                // the command does not carry those keys.
                this._getAccessControlEventsParamMask = 0;

                Dictionary<string, string> dictInputParams = command.GetDictionary(Command.ParamsType.Input);
                ConvertParameter<int>(dictInputParams, "AccessControlPageSize",
                    ref this._pageSize, GetAccessControlEventsParamMask.PageSize, toIntFunc, maskToCheck, false);
                ConvertParameter<int>(dictInputParams, "AccessControlPage",
                    ref this._page, GetAccessControlEventsParamMask.Page, toIntFunc, maskToCheck, false);
                // Reading uses TimeConverter.FromStringUtc, and ConvertToCommand writes with
                // TimeConverter.ToMilisecString under the same key. Both directions go through the
                // same helper class.
                ConvertParameter<DateTime>(dictInputParams, "AccessControlStartTimestamp",
                    ref this._startTimestamp, GetAccessControlEventsParamMask.StartTimestamp, TimeConverter.FromStringUtc, maskToCheck, false);
                ConvertParameter<DateTime>(dictInputParams, "AccessControlEndTimestamp",
                    ref this._endTimestamp, GetAccessControlEventsParamMask.EndTimestamp, TimeConverter.FromStringUtc, maskToCheck, false);
                // Bool reading and writing use ParamsHelper.BoolConvertion and BoolConvertionTo as
                // a pair, so the text form is whatever those two agree on.
                ConvertParameter<bool>(dictInputParams, "AccessControlIncludeEventsCount",
                    ref this._includeEventsCount, GetAccessControlEventsParamMask.IncludeEventsCount, ParamsHelper.BoolConvertion, maskToCheck, false);
                // The key "AccessControlEventId" is shared with the execute-command parameters,
                // and here it fills the event filter.
                ConvertParameter<Guid>(dictInputParams, "AccessControlEventId",
                    ref this._accessControlEventId, GetAccessControlEventsParamMask.AccessControlEventId, toGuidFunc, maskToCheck, false);
                ConvertParameter<Guid>(dictInputParams, "AccessControlRuleId",
                    ref this._accessControlRuleId, GetAccessControlEventsParamMask.AccessControlRuleId, toGuidFunc, maskToCheck, false);
                ConvertParameter<string>(dictInputParams, "ExcludedAccessControlSystemIds",
                    ref this._excludedAccessControlSystemIds, GetAccessControlEventsParamMask.ExcludedAccessControlSystemIds, ParamsHelper.StringConvertion, maskToCheck, false);
                ConvertParameter<string>(dictInputParams, "ExcludedAccessControlDoorIds",
                    ref this._excludedAccessControlDoorIds, GetAccessControlEventsParamMask.ExcludedAccessControlDoorIds, ParamsHelper.StringConvertion, maskToCheck, false);
                ConvertParameter<string>(dictInputParams, "ExcludedAccessControlEventCategoryIds",
                    ref this._excludedAccessControlEventCategoryIds, GetAccessControlEventsParamMask.ExcludedAccessControlEventCategoryIds, ParamsHelper.StringConvertion, maskToCheck, false);
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. Fields converted before the failure keep
                // their values, and the method returns this regardless.
                Logger.Instance.Log(LogContent.Error, "GetAccessControlEventsParams.InitFromCommand", ex.Message, null);
            }

            return this;
        }

        public GetAccessControlEventsParams ConvertToCommand(ref Command command)
        {
            try
            {
                // The dictionary form is prepared before it is fetched, and ConvertFromDictionary
                // at the end pushes the writes back into the command. An exception midway skips
                // that step.
                command.ConvertToDictionary(Command.ParamsType.Input);
                Dictionary<string, string> dictInputParams = command.GetDictionary(Command.ParamsType.Input);

                ConvertParameterTo<int>(dictInputParams, "AccessControlPageSize",
                    this._pageSize, GetAccessControlEventsParamMask.PageSize);
                ConvertParameterTo<int>(dictInputParams, "AccessControlPage",
                    this._page, GetAccessControlEventsParamMask.Page);
                // Timestamps and the bool need explicit converters to produce their string form.
                // The int, Guid and string fields pass no converter and use the helper's default.
                ConvertParameterTo<DateTime>(dictInputParams, "AccessControlStartTimestamp",
                    this._startTimestamp, GetAccessControlEventsParamMask.StartTimestamp, TimeConverter.ToMilisecString);
                ConvertParameterTo<DateTime>(dictInputParams, "AccessControlEndTimestamp",
                    this._endTimestamp, GetAccessControlEventsParamMask.EndTimestamp, TimeConverter.ToMilisecString);
                ConvertParameterTo<bool>(dictInputParams, "AccessControlIncludeEventsCount",
                    this._includeEventsCount, GetAccessControlEventsParamMask.IncludeEventsCount, ParamsHelper.BoolConvertionTo);
                ConvertParameterTo<Guid>(dictInputParams, "AccessControlEventId",
                    this._accessControlEventId, GetAccessControlEventsParamMask.AccessControlEventId);
                ConvertParameterTo<Guid>(dictInputParams, "AccessControlRuleId",
                    this._accessControlRuleId, GetAccessControlEventsParamMask.AccessControlRuleId);
                ConvertParameterTo<string>(dictInputParams, "ExcludedAccessControlSystemIds",
                    this._excludedAccessControlSystemIds, GetAccessControlEventsParamMask.ExcludedAccessControlSystemIds);
                ConvertParameterTo<string>(dictInputParams, "ExcludedAccessControlDoorIds",
                    this._excludedAccessControlDoorIds, GetAccessControlEventsParamMask.ExcludedAccessControlDoorIds);
                ConvertParameterTo<string>(dictInputParams, "ExcludedAccessControlEventCategoryIds",
                    this._excludedAccessControlEventCategoryIds, GetAccessControlEventsParamMask.ExcludedAccessControlEventCategoryIds);

                command.ConvertFromDictionary(Command.ParamsType.Input);
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "GetAccessControlEventsParams.ConvertToCommand", ex.Message, null);
            }

            return this;
        }

        public ErrorCodes CheckGetAccessControlEventsParams(uint maskToCheck)
        {
            // For the full mask 1023, two groups are tried first: 11 = 1+2+8, which the setters
            // give to PageSize, Page and EndTimestamp, and 32, the AccessControlEventId bit alone.
            // Bit 4 (StartTimestamp) is not in the first group. For example, setting only
            // PageSize, Page and EndTimestamp gives a stored mask of 11, which the first call
            // compares with 11.
            if (maskToCheck == 1023u)
            {
                ErrorCodes ret;
                ret = ParamsHelper.CheckParams(11u,
                    this._getAccessControlEventsParamMask);
                if(ret == ErrorCodes.Ok)
                    return ret;
                ret = ParamsHelper.CheckParams(32u,
                    this._getAccessControlEventsParamMask);
                if(ret == ErrorCodes.Ok)
                    return ret;
            }

            // Any other requested mask, or a full mask that matched neither group, is checked as a
            // whole against the recorded bits.
            return ParamsHelper.CheckParams(maskToCheck, this._getAccessControlEventsParamMask);
        }

        private void InternalInit()
        {
            this._getAccessControlEventsParamMask = 0;
        }

        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams,
                string szKey,
                ref T tOutput,
                GetAccessControlEventsParamMask tSuccMask,
                ParamsHelper.Convertion<T> convFunc,
                UInt32 unMaskToCheck,
                bool bLog = true)
        {
            // Casts the enum bit to uint and hands over the mask by reference, so ParamsHelper can
            // update it as keys are read. Every caller in this class passes false for logging.
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput,
                (uint)tSuccMask, convFunc,
                unMaskToCheck,
                ref this._getAccessControlEventsParamMask, bLog);
        }

        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams,
                string szKey,
                T input,
                GetAccessControlEventsParamMask eCheckMask,
                ParamsHelper.ConvToString<T>converter = null)
        {
            // The mask is passed by value, so writing to a command reads the recorded bits but
            // cannot change them.
            ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)eCheckMask, this._getAccessControlEventsParamMask, converter);
        }
    }
}
