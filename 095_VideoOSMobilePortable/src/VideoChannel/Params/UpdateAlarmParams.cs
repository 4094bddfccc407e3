using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// Data helper provides set of enum and data structures that is used by <see cref="UpdateAlarmParams"/> class
    /// </summary>
    public class UpdateAlarmParamsHelper
    {
        /// <summary>
        /// Bit field that indicates what fields should be used
        /// </summary>
        /// <br/>
        /// Mandatory fields (<see cref="UpdateAlarmParams"/> class)
        /// <br/>
        /// is  <see cref="Id"/>
        /// <br/>
        /// The list of optional parameters depends on situation:
        /// <br/>1) At least one of <see cref="Text"/>, <see cref="State"/>, <see cref="Priority"/> or <see cref="Time"/>, <see cref="AssignedTo"/> should be provided to have valid request
        /// <ul> To acknowledge alarm <see cref="Text"/>;<see cref="State"/>;<see cref="Time"/> and <see cref="AssignedTo"/> should be set </ul>
        /// <ul> To forward alarm <see cref="AssignedTo"/> should be set </ul>
        /// <ul> To make comment <see cref="Text"/> should be set </ul>
        /// <ul> To make multi operations in single call at least two params should be set </ul>
        public enum ParamMask : uint
        {
            /// <summary>
            /// No fields are used. Should not be ever used
            /// </summary>
            Nothing = 0x0000000,
            /// Alarm Id
            [Common.Description("Id")]
            Id = 0x00000001,
            /// Alarm text
            [Common.Description("Text")]
            Text = 0x00000002,
            /// State Id
            [Common.Description("State")]
            State = 0x00000004,
            /// Priority Id
            [Common.Description("Priority")]
            Priority = 0x00000008,
            /// Time
            [Common.Description("Time")]
            Time = 0x00000010,
            /// AssignedTo
            [Common.Description("AssignedTo")]
            AssignedTo = 0x00000020,
            //========Masks
            /// <summary>
            /// All mandatory fields
            /// </summary>
            Mandatory = (0x00000001),
            /// <summary>
            /// All fields. Should be used for return answer
            /// </summary>
            All = (Id + Text + State + Priority + Time + AssignedTo),
        }
    }
    /// <summary>
    /// UpdateAlarmParams class used to describe parameters of a command
    /// that updates an alarm
    /// </summary>
    public class UpdateAlarmParams
    {
        /// <summary>
        /// Each field here has a matching bit in UpdateAlarmParamsHelper.ParamMask. All covers the
        /// six bits Id through AssignedTo, that is 0x3F.
        /// </summary>
        private Guid _id;
        private string _text;
        private Guid _state;
        private Guid _priority;
        private DateTime _time;
        private string _assignedTo;
        private UInt32 _paramMask;

        /// <summary>
        /// Alarm Id
        /// Mandatory parameter. Used in all modes
        /// Should be provided by <see cref="VideoAlarm.Id"/> member.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
            set
            {
                _id = value;
                _paramMask |= (UInt32)UpdateAlarmParamsHelper.ParamMask.Id;
            }
        }
        /// <summary>
        /// Alarm text
        /// Optional parameter. Used in Comment mode to provide new comment string
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                _paramMask |= (UInt32) UpdateAlarmParamsHelper.ParamMask.Text;
            }
        }
        /// <summary>
        /// Alarm State
        /// Optional parameter. Used in Acknowledge mode. Should be provided with mask <see cref="UpdateAlarmParamsHelper.ParamMask.State"/>
        /// Should be provided by <see cref="VideoAlarm.StateId"/> member.
        /// </summary>
        public Guid State
        {
            get { return _state; }
            set
            {
                _state = value;
                _paramMask |= (UInt32)UpdateAlarmParamsHelper.ParamMask.State;
            }
        }
        /// <summary>
        /// Alarm Priority
        /// Optional parameter. Used in Acknowledge mode. Should be provided with mask <see cref="UpdateAlarmParamsHelper.ParamMask.Priority"/>
        /// Should be provided by <see cref="VideoAlarm.PriorityId"/> member.
        /// </summary>
        public Guid Priority
        {
            get { return _priority; }
            set
            {
                _priority = value;
                _paramMask |= (UInt32)UpdateAlarmParamsHelper.ParamMask.Priority;
            }
        }
        /// <summary>
        /// Alarm Time
        /// Optional parameter. Used in Acknowledge mode. Should be provided with mask <see cref="UpdateAlarmParamsHelper.ParamMask.Time"/>
        /// Should be provided by <see cref="VideoAlarm.Timestamp"/> member.
        /// </summary>
        public DateTime Time
        {
            get { return _time; }
            set
            {
                _time = value;
                _paramMask |= (UInt32)UpdateAlarmParamsHelper.ParamMask.Time;
            }
        }
        /// <summary>
        /// Alarm AssignedTo
        /// Optional parameter. Used in Acknowledge and Forward modes.
        /// Forward mode - AssignedTo will be set to provided value.
        /// Acknowledge mode - Should be provided with mask <see cref="UpdateAlarmParamsHelper.ParamMask.AssignedTo"/>
        /// Should be provided by <see cref="VideoAlarm.AssignedTo"/> member.
        /// </summary>
        public string AssignedTo
        {
            get { return _assignedTo; }
            set
            {
                _assignedTo = value;
                _paramMask |= (UInt32)UpdateAlarmParamsHelper.ParamMask.AssignedTo;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateAlarmParams"/> class.
        /// </summary>
        public UpdateAlarmParams()
        {
            InternalInit();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateAlarmParams"/> class from a command.
        /// </summary>
        /// <param name="tCommand">Command with input parameters packed in.</param>
        /// <param name="unMaskToCheck">The <see cref="UpdateAlarmParamsHelper.ParamMask"/> let us know what params should be filled</param>
        public UpdateAlarmParams(Command tCommand, UInt32 unMaskToCheck = (UInt32)UpdateAlarmParamsHelper.ParamMask.All)
        {
            InternalInit();
            InitFromCommand(tCommand, unMaskToCheck);
        }

        /// <summary>
        /// The mask starts empty, so a new instance reports no fields set until a setter or
        /// InitFromCommand runs.
        /// </summary>
        private void InternalInit()
        {
            _paramMask = (UInt32) UpdateAlarmParamsHelper.ParamMask.Nothing;
            _id = Guid.Empty;
        }

        /// <summary>
        /// Inits from command.
        /// </summary>
        /// <param name="tCommand">The command.</param>
        /// <param name="unMaskToCheck">The un mask to check.</param>
        /// <returns></returns>

        public UpdateAlarmParams InitFromCommand(Command tCommand,
            UInt32 unMaskToCheck = (UInt32)UpdateAlarmParamsHelper.ParamMask.All)
        {
            try
            {
                // An empty string maps to Guid.Empty. Any other text goes to the Guid constructor,
                // which throws on malformed input. If that exception reaches the catch below, the
                // keys after the failing one are not read.
                var buildGuid =
                    new ParamsHelper.Convertion<Guid>(x => x != string.Empty ? new Guid(x) : Guid.Empty);
                // The mask is cleared before reading, so bits from setters called earlier are
                // lost. Only keys that convert set their bits again.
                _paramMask = (UInt32)UpdateAlarmParamsHelper.ParamMask.Nothing;
                var dictInput = tCommand.GetDictionary(Command.ParamsType.Input);

                // Every key passes false for logging, so no key is logged through this path.
                ConvertParameter(dictInput, "Id", ref _id,
                    UpdateAlarmParamsHelper.ParamMask.Id, buildGuid, unMaskToCheck, false);
                ConvertParameter(dictInput, "Text", ref _text,
                    UpdateAlarmParamsHelper.ParamMask.Text, x => x, unMaskToCheck, false);
                ConvertParameter(dictInput, "State", ref _state,
                    UpdateAlarmParamsHelper.ParamMask.State, buildGuid, unMaskToCheck, false);
                ConvertParameter(dictInput, "Priority", ref _priority,
                    UpdateAlarmParamsHelper. ParamMask.Priority, buildGuid, unMaskToCheck, false);
                ConvertParameter(dictInput, "Time", ref _time,
                    UpdateAlarmParamsHelper.ParamMask.Time, TimeConverter.FromString, unMaskToCheck, false);
                ConvertParameter(dictInput, "AssignedTo", ref _assignedTo,
                    UpdateAlarmParamsHelper.ParamMask.AssignedTo, x => x, unMaskToCheck, false);
            }
            catch(Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "UpdateAlarmParams.InitFromCommand", ex.Message, null);
            }
            // Returns this instance even after a logged failure, so the caller has to check the
            // mask to know which fields were filled.
            return this;
        }

        /// <summary>
        /// Adapts the typed ParamMask enum to the uint mask that ParamsHelper uses and shares this
        /// instance's _paramMask with it.
        /// </summary>
        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput,
            UpdateAlarmParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc, UInt32 unMaskToCheck, bool bLog = true)
        {
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck,
                ref _paramMask, bLog);
        }

        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey, T input,
            UpdateAlarmParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
        {
            ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)eCheckMask, _paramMask, converter);
        }

        /// <summary>
        /// Converts to command.
        /// </summary>
        /// <param name="tCommand">The t command.</param>
        /// <returns></returns>
        public UpdateAlarmParams ConvertToCommand(ref Command tCommand)
        {
            try
            {
                // Builds the dictionary first and writes it back at the end. Keys added in between
                // only reach the command through ConvertFromDictionary.
                tCommand.ConvertToDictionary(Command.ParamsType.Input);
                var dictInput = tCommand.GetDictionary(Command.ParamsType.Input);
                ConvertParameterTo(dictInput, "Id", _id, 
                    UpdateAlarmParamsHelper.ParamMask.Id);
                ConvertParameterTo(dictInput, "Text", _text, 
                    UpdateAlarmParamsHelper.ParamMask.Text);
                ConvertParameterTo(dictInput, "State", _state, 
                    UpdateAlarmParamsHelper.ParamMask.State);
                ConvertParameterTo(dictInput, "Priority", _priority, 
                    UpdateAlarmParamsHelper.ParamMask.Priority);
                // Time is the only field with its own converter and is written as a millisecond
                // string. The others use the default conversion.
                ConvertParameterTo(dictInput, "Time", _time, 
                    UpdateAlarmParamsHelper.ParamMask.Time, TimeConverter.ToMilisecString);
                ConvertParameterTo(dictInput, "AssignedTo", _assignedTo, 
                    UpdateAlarmParamsHelper.ParamMask.AssignedTo);
                tCommand.ConvertFromDictionary(Command.ParamsType.Input);
            }
            catch(Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "UpdateAlarmParams.ConvertToCommand", ex.Message, null);
            }
            return this;
        }

        /// <summary>
        /// Check alarm params
        /// </summary>
        /// <param name="tMaskToCheck"></param>
        /// <returns>ErrorCode</returns>
        public ErrorCodes CheckAlarmParams(UInt32 tMaskToCheck)
        {
            // A request for just Id fails when Id is the only field set, because an update needs
            // at least one field besides Id. When other bits are set as well, the general check
            // below decides.
            if(tMaskToCheck == (uint)UpdateAlarmParamsHelper.ParamMask.Id)
            {
                if (_paramMask == tMaskToCheck)
                    return ErrorCodes.MissingInputParameter;
            }
            return ParamsHelper.CheckParams(tMaskToCheck, _paramMask);
        }
    }
}
