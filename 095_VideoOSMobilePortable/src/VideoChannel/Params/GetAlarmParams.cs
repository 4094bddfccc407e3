/*
 * Holds the filter values for an alarm query and moves them between a Command's input parameters
 * and typed fields. Each property setter stores its value and ORs one
 * GetAlarmParamsHelper.ParamMask bit into _paramMask, so the mask records which values have been
 * given. InitFromCommand clears the mask and then parses each input key through ParamsHelper,
 * which receives the mask by reference. ConvertToCommand writes the fields back, passing the
 * current mask to ParamsHelper for each key. CheckAlarmParams tests the mask against the
 * combinations a query needs, and both conversion methods catch and log any exception and return
 * the same instance for chaining.
 */
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using System;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// Class contains and handles all required parameters to get Alarm Data
    /// </summary>
    public class GetAlarmParams
    {
        private GetAlarmParamsHelper.OperatorType _operator;
        private int _count;
        private DateTime _timestamp;
        private Guid _alarmId;
        private bool _myAlarms;
        private string _statesNotEqual;
        private string _prioritiesNotEqual;
        /// <summary>
        /// Bitwise OR of the ParamMask values whose fields have been set; it is shared by the
        /// setters, the parsing adapter and the writing adapter.
        /// </summary>
        private uint _paramMask;

        /// <summary>
		/// Who do we ask - all or moreThan or lessThan
		/// </summary>
		public GetAlarmParamsHelper.OperatorType Operator
        {
            get { return _operator; }
            // Setters only ever add bits; only InternalInit and InitFromCommand reset the mask, so
            // assigning a default value still marks the parameter as given.
            set { _operator = value; _paramMask |= (uint)GetAlarmParamsHelper.ParamMask.Operator; }
        }

        /// <summary>
        /// How many sequences do we want?
        /// </summary>
        public int Count
        {
            get { return _count; }
            set { _count = value; _paramMask |= (uint)GetAlarmParamsHelper.ParamMask.Count; }
        }

        /// <summary>
        /// Timestamp defining the starting time for search
        /// </summary>
        public DateTime Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; _paramMask |= (uint)GetAlarmParamsHelper.ParamMask.Timestamp; }
        }

        /// <summary>
        /// Used for investigating one Alarm (or trying to find it)
        /// </summary>
		public Guid AlarmId
        {
            get { return _alarmId; }
            set { _alarmId = value; _paramMask |= (uint)GetAlarmParamsHelper.ParamMask.AlarmId; }
        }

        /// <summary>
        /// Define if tolook for only owner OR assigned alarms
        /// </summary>
		public bool MyAlarms
        {
            get { return _myAlarms; }
            set { _myAlarms = value; _paramMask |= (uint)GetAlarmParamsHelper.ParamMask.MyAlarms; }
        }

        /// <summary>
        /// List of alarm states to search for
        /// </summary>
		public string StatesNE
        {
            get { return _statesNotEqual; }
            set { _statesNotEqual = value; _paramMask |= (uint)GetAlarmParamsHelper.ParamMask.StatesNE; }
        }

        /// <summary>
        /// List of alarm priorities to search for
        /// </summary>
		public string PrioritiesNE
        {
            get { return _prioritiesNotEqual; }
            set { _prioritiesNotEqual = value; _paramMask |= (uint)GetAlarmParamsHelper.ParamMask.PrioritiesNE; }
        }

        /// <summary>
        /// Create default GetAlarmParams
        /// </summary>
		public GetAlarmParams()
        {
            InternalInit();
        }

        /// <summary>
        /// Create default GetAlarmParams
        /// Init params from command
        /// </summary>
		public GetAlarmParams(Command tCommand, uint unMaskToCheck = (uint)GetAlarmParamsHelper.ParamMask.All)
        {
            InternalInit();
            // unMaskToCheck is passed through unchanged to every ConvertParameter call.
            InitFromCommand(tCommand, unMaskToCheck);
        }

        private void InternalInit()
        {
            _paramMask = (uint)GetAlarmParamsHelper.ParamMask.Nothing;
        }

        /// <summary>
        /// Init all params from command - not exceptional
        /// </summary>
		/// <param name="tCommand"></param>
		/// <param name="unMaskToCheck"></param>
		/// <returns></returns>
		public GetAlarmParams InitFromCommand(Command tCommand, uint unMaskToCheck = (uint)GetAlarmParamsHelper.ParamMask.All)
        {
            try
            {
                // These parsers are lenient: a non-numeric Count such as "abc" yields 0, and a
                // malformed AlarmId yields Guid.Empty instead of throwing.
                ParamsHelper.Convertion<int> intConvertion = x => { int y; return int.TryParse(x, out y) ? y : 0; };
                ParamsHelper.Convertion<Guid> guidConvertion = x => { Guid y; return Guid.TryParse(x, out y) ? y : Guid.Empty; };
                // Clearing the mask first means bits left from earlier setter calls or an earlier
                // parse do not survive; only keys handled in this call can set bits again.
                _paramMask = (uint)GetAlarmParamsHelper.ParamMask.Nothing;
                System.Collections.Generic.Dictionary<string, string> dicInput = tCommand.GetDictionary(Command.ParamsType.Input);
                // Every key is read with logging off (last argument false). Two input keys differ
                // from the property names: "State" fills StatesNE and "Priority" fills
                // PrioritiesNE.
                ConvertParameter(dicInput, "Count", ref _count, GetAlarmParamsHelper.ParamMask.Count, intConvertion, unMaskToCheck, false);
                // Operator is parsed by EnumsHelper.EnumConverter, while ConvertToCommand writes
                // it through GetDescription.
                ConvertParameter(dicInput, "Operator", ref _operator, GetAlarmParamsHelper.ParamMask.Operator, EnumsHelper.EnumConverter<GetAlarmParamsHelper.OperatorType>, unMaskToCheck, false);
                ConvertParameter(dicInput, "Timestamp", ref _timestamp, GetAlarmParamsHelper.ParamMask.Timestamp, TimeConverter.FromString, unMaskToCheck, false);
                ConvertParameter(dicInput, "AlarmId", ref _alarmId, GetAlarmParamsHelper.ParamMask.AlarmId, guidConvertion, unMaskToCheck, false);
                ConvertParameter(dicInput, "MyAlarms", ref _myAlarms, GetAlarmParamsHelper.ParamMask.MyAlarms, ParamsHelper.BoolConvertion, unMaskToCheck, false);
                ConvertParameter(dicInput, "State", ref _statesNotEqual, GetAlarmParamsHelper.ParamMask.StatesNE, ParamsHelper.StringConvertion, unMaskToCheck, false);
                ConvertParameter(dicInput, "Priority", ref _prioritiesNotEqual, GetAlarmParamsHelper.ParamMask.PrioritiesNE, ParamsHelper.StringConvertion, unMaskToCheck, false);
            }
            catch (Exception ex)
            {
                // A failure partway through keeps the fields and mask bits already written by
                // reference for earlier keys, and the instance is still returned.
                Logger.Instance.Log(LogContent.Error, "AlarmParams.InitFromCommand", ex.Message);
            }
            return this;
        }

        /// <summary>
        /// Adapter that casts the typed bit to uint and hands _paramMask by reference to
        /// ParamsHelper.ConvertParameter, so all field parsing updates one mask.
        /// </summary>
        private void ConvertParameter<T>(System.Collections.Generic.Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, GetAlarmParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }

        /// <summary>
        /// Writing counterpart: passes the current _paramMask by value together with this
        /// parameter's own bit, so ParamsHelper.ConvertParameterTo sees both when handling the key.
        /// </summary>
        private void ConvertParameterTo<T>(System.Collections.Generic.Dictionary<string, string> dictInputParams, string szKey, T input, GetAlarmParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
        {
            ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)eCheckMask, _paramMask, converter);
        }

        /// <summary>
        /// Convert all not empty parameters to Command's Input list if possible
        /// </summary>
		public GetAlarmParams ConvertToCommand(ref Command tCommand)
        {
            try
            {
                // Operator is written through GetDescription instead of the default enum
                // formatting.
                ParamsHelper.ConvToString<GetAlarmParamsHelper.OperatorType> operatorConvertion = (GetAlarmParamsHelper.OperatorType x) => x.GetDescription();
                // Convert dictionary for writing
                tCommand.ConvertToDictionary(Command.ParamsType.Input);
                // Edits go into this dictionary, so they reach the command only when
                // ConvertFromDictionary runs after them; an exception before that point is logged
                // and the dictionary is not written back.
                System.Collections.Generic.Dictionary<string, string> dicInput = tCommand.GetDictionary(Command.ParamsType.Input);
                ConvertParameterTo(dicInput, "Count", _count, GetAlarmParamsHelper.ParamMask.Count);
                ConvertParameterTo(dicInput, "Operator", _operator, GetAlarmParamsHelper.ParamMask.Operator, operatorConvertion);
                // Timestamp is written with TimeConverter.ToMilisecString and read back in
                // InitFromCommand with TimeConverter.FromString.
                ConvertParameterTo(dicInput, "Timestamp", _timestamp, GetAlarmParamsHelper.ParamMask.Timestamp, TimeConverter.ToMilisecString);
                ConvertParameterTo(dicInput, "AlarmId", _alarmId, GetAlarmParamsHelper.ParamMask.AlarmId);
                ConvertParameterTo(dicInput, "MyAlarms", _myAlarms, GetAlarmParamsHelper.ParamMask.MyAlarms, ParamsHelper.BoolConvertionTo);
                ConvertParameterTo(dicInput, "State", _statesNotEqual, GetAlarmParamsHelper.ParamMask.StatesNE);
                ConvertParameterTo(dicInput, "Priority", _prioritiesNotEqual, GetAlarmParamsHelper.ParamMask.PrioritiesNE);
                // Convert back to list <Parameter>
                tCommand.ConvertFromDictionary(Command.ParamsType.Input);
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "GetAlarmParams.ConvertToCommand", ex.Message);
            }
            return this;
        }

        /// <summary>
        /// With ParamMask.All it accepts any of four query shapes, tried in order and returning on
        /// the first NoError: Count+Operator+Timestamp, AlarmId alone, Count+StatesNE,
        /// Count+PrioritiesNE. If none passes, the error from the last check is returned. Any other
        /// value is checked as one mask.
        /// </summary>
        public ErrorCodes CheckAlarmParams(uint tMaskToCheck)
        {
            if (tMaskToCheck == (uint)GetAlarmParamsHelper.ParamMask.All)
            {
                ErrorCodes tILog = ParamsHelper.CheckParams((uint)GetAlarmParamsHelper.ParamMask.Count | (uint)GetAlarmParamsHelper.ParamMask.Operator | (uint)GetAlarmParamsHelper.ParamMask.Timestamp, _paramMask);
                if (tILog == ErrorCodes.NoError) return tILog;
                // Example: a command carrying only AlarmId fails the first check, passes here, and
                // NoError is returned.
                if ((tILog = ParamsHelper.CheckParams((uint)GetAlarmParamsHelper.ParamMask.AlarmId, _paramMask)) == ErrorCodes.NoError) return tILog;
                if ((tILog = ParamsHelper.CheckParams((uint)(GetAlarmParamsHelper.ParamMask.Count | GetAlarmParamsHelper.ParamMask.StatesNE), _paramMask)) == ErrorCodes.NoError) return tILog;
                return ParamsHelper.CheckParams((uint)(GetAlarmParamsHelper.ParamMask.Count | GetAlarmParamsHelper.ParamMask.PrioritiesNE), _paramMask);
            }

            return ParamsHelper.CheckParams(tMaskToCheck, _paramMask);
        }
    }
}
