/*
 * Carries investigation fields between a Command's input parameters and typed members, with
 * InvestigationParamsHelper.ParamMask giving one bit per field plus composite masks per operation.
 * Each setter ORs its bit into _paramMask. InitFromCommand clears the mask and parses dictionary
 * keys through ParamsHelper, and ConvertToCommand writes set fields back through a dictionary
 * round trip. Cameras travel as repeated CameraId parameters that are read from and appended to
 * the command's InputParams list directly. InitFromEntry fills the members from an
 * IInvestigationEntry, and CorrectParams caps the times and rewrites the name.
 */
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// Mandatory and Possible unions group the field bits per operation, and each Possible set
    /// contains its Mandatory set. The Description strings match the keys used below, except
    /// Cameras, whose values are carried as CameraId.
    /// </summary>
    public class InvestigationParamsHelper
    {
        /// <summary>
        /// These reuse the export constants, so the Guid for all exports also stands for all
        /// investigations.
        /// </summary>
        public static readonly Guid AllInvestigations = ExportParamsHelper.AllExports;
        public static readonly Guid AllInvestigationsAllUsers = ExportParamsHelper.AllExportsAllUsers;

        public enum ParamMask : uint
        {
            Nothing = 0,
            [Description("ItemId")]
            InvestigationId = 1 << 0,
            [Description("StartTime")]
            StartTime = 1 << 1,
            [Description("EndTime")]
            EndTime = 1 << 2,
            [Description("Name")]
            Name = 1 << 3,
            [Description("State")]
            State = 1 << 4,
            [Description("Items")]
            Cameras = 1 << 5,
            [Description("IncludePackages")]
            IncludePackages = 1 << 6,

            CreateMandatory = Name | StartTime | EndTime,
            CreatePossible = CreateMandatory | State | Cameras,

            UpdateMandatory = CreateMandatory | InvestigationId,
            UpdatePossible = UpdateMandatory | State | Cameras,

            /// <summary>
            /// UpdateDataMandatory, CancelMandatory and GetDeleteMandatory are all just
            /// InvestigationId, value 1.
            /// </summary>
            UpdateDataMandatory = InvestigationId,
            UpdateDataPossible = UpdateDataMandatory | Name | State,

            CancelMandatory = InvestigationId,
            CancelPossible = CancelMandatory,

            GetDeleteMandatory = InvestigationId,
            GetDeletePossible = GetDeleteMandatory | IncludePackages,

            /// <summary>
            /// All covers all seven bits (127) and is the default unMaskToCheck.
            /// </summary>
            All = CreatePossible | InvestigationId | IncludePackages,
        }
    }

    public class InvestigationParams
    {
        /// <summary>
        /// One list instance for the object's lifetime; Cameras returns this same list, and
        /// SetCameras and InitFromCommand change its contents in place.
        /// </summary>
        private readonly List<Guid> _cameras = new List<Guid>();

        private uint _paramMask;

        private Guid _investigationId;
        private DateTime _startTime;
        private DateTime _endTime;
        private InvestigationState _state;
        private string _name;
        private bool _includePackages;

        public Guid InvestigationId
        {
            get { return _investigationId; }
            set { _investigationId = value; _paramMask |= (uint)InvestigationParamsHelper.ParamMask.InvestigationId; }
        }
        public DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; _paramMask |= (uint)InvestigationParamsHelper.ParamMask.StartTime; }
        }
        public DateTime EndTime
        {
            get { return _endTime; }
            set { _endTime = value; _paramMask |= (uint)InvestigationParamsHelper.ParamMask.EndTime; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; _paramMask |= (uint)InvestigationParamsHelper.ParamMask.Name; }
        }
        public InvestigationState State
        {
            get { return _state; }
            set { _state = value; _paramMask |= (uint)InvestigationParamsHelper.ParamMask.State; }
        }
        /// <summary>
        /// No setter: cameras change only through SetCameras, InitFromEntry or InitFromCommand, and
        /// those paths set the Cameras bit.
        /// </summary>
        public IEnumerable<Guid> Cameras
        {
            get { return _cameras; }
        }
        public bool IncludePackages
        {
            get { return _includePackages; }
            set { _includePackages = value; _paramMask |= (uint)InvestigationParamsHelper.ParamMask.IncludePackages; }
        }
        /// <summary>
        /// Replaces the contents and sets the Cameras bit even when the sequence is empty, so an
        /// empty list still counts as given.
        /// </summary>
        public void SetCameras(IEnumerable<Guid> camerasGuids)
        {
            _cameras.Clear();
            _cameras.AddRange(camerasGuids);
            _paramMask |= (uint)InvestigationParamsHelper.ParamMask.Cameras;
        }

        /// <summary>
        /// Get Mask of allready initialized parameters
        /// </summary>
        public uint ParamMask
        {
            get { return _paramMask; }
        }
        /// <summary>
        /// Create default InvestigationParams
        /// </summary>
        public InvestigationParams()
        {
            InternalInit();
        }
        /// <summary>
        /// Create Investigation params from command
        /// </summary>
        /// <param name="tCommand"></param>
        /// <param name="unMaskToCheck"></param>
        public InvestigationParams(Command tCommand, uint unMaskToCheck = (uint)InvestigationParamsHelper.ParamMask.All)
        {
            InternalInit();
            InitFromCommand(tCommand, unMaskToCheck);
        }
        private void InternalInit()
        {
            _paramMask = (uint)InvestigationParamsHelper.ParamMask.Nothing;
            // The investigation id starts as Guid.Empty; the other members keep their type
            // defaults.
            _investigationId = Guid.Empty;
        }
        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput,
            InvestigationParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }
        /// <summary>
        /// InvestigationParams
        /// Init all params from command - not exceptional
        /// </summary>
        /// <param name="tCommand"></param>
        /// <param name="unMaskToCheck"></param>
        /// <returns></returns>
        public InvestigationParams InitFromCommand(Command tCommand, uint unMaskToCheck = (uint)InvestigationParamsHelper.ParamMask.All)
        {
            try
            {
                // Clearing first means only keys handled in this call can set bits.
                _paramMask = (uint)InvestigationParamsHelper.ParamMask.Nothing;

                Dictionary<string, string> dicInput = tCommand.GetDictionary(Command.ParamsType.Input);
                // Convert all parameters and store result
                ConvertParameter(dicInput, "ItemId", ref _investigationId, InvestigationParamsHelper.ParamMask.InvestigationId, ParamsHelper.GuidConvertion, unMaskToCheck, false);
                ConvertParameter(dicInput, "StartTime", ref _startTime, InvestigationParamsHelper.ParamMask.StartTime, TimeConverter.FromString, unMaskToCheck, false);
                ConvertParameter(dicInput, "EndTime", ref _endTime, InvestigationParamsHelper.ParamMask.EndTime, TimeConverter.FromString, unMaskToCheck, false);
                ConvertParameter(dicInput, "Name", ref _name, InvestigationParamsHelper.ParamMask.Name, ParamsHelper.StringConvertion, unMaskToCheck, false);
                ConvertParameter(dicInput, "State", ref _state, InvestigationParamsHelper.ParamMask.State, EnumsHelper.EnumConverter<InvestigationState>, unMaskToCheck, false);
                ConvertParameter(dicInput, "IncludePackages", ref _includePackages, InvestigationParamsHelper.ParamMask.IncludePackages, ParamsHelper.BoolConvertion, unMaskToCheck, false);
                Guid camId = Guid.Empty;
                // Cameras are read from InputParams rather than the dictionary because a
                // string-to-string dictionary holds one value per key, while a command can carry
                // several CameraId entries. Each entry whose value parses as a Guid is added and
                // sets the Cameras bit; a value that does not parse is skipped. The name match is
                // ordinal, so case must be exact.
                foreach (Parameter tParam in tCommand.InputParams)
                {
                    if (string.CompareOrdinal(tParam.ParamName, "CameraId") == 0 && Guid.TryParse(tParam.ParamValue, out camId))
                    {
                        _cameras.Add(camId);
                        _paramMask |= (uint)InvestigationParamsHelper.ParamMask.Cameras;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "InvestigationParams.InitFromCommand", ex.Message);
            }
            return this;
        }
        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey, T input,
            InvestigationParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
        {
            ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)eCheckMask, _paramMask, converter);
        }
        /// <summary>
        /// Convert all not empty parameters to Command's Input list if possible
        /// </summary>
        public InvestigationParams ConvertToCommand(ref Command tCommand)
        {
            try
            {
                // State is written through GetDescription, and the two times through
                // TimeConverter.ToMilisecString.
                ParamsHelper.ConvToString<InvestigationState> stateConvertion =
                    (InvestigationState x) => x.GetDescription();
                // Convert dictionary for writing
                tCommand.ConvertToDictionary(Command.ParamsType.Input);
                Dictionary<string, string> dicInput = tCommand.GetDictionary(Command.ParamsType.Input);

                ConvertParameterTo(dicInput, "ItemId", _investigationId,
                    InvestigationParamsHelper.ParamMask.InvestigationId);
                ConvertParameterTo(dicInput, "StartTime", _startTime,
                    InvestigationParamsHelper.ParamMask.StartTime, TimeConverter.ToMilisecString);
                ConvertParameterTo(dicInput, "EndTime", _endTime,
                    InvestigationParamsHelper.ParamMask.EndTime, TimeConverter.ToMilisecString);
                ConvertParameterTo(dicInput, "Name", _name,
                    InvestigationParamsHelper.ParamMask.Name);
                ConvertParameterTo(dicInput, "State", _state,
                    InvestigationParamsHelper.ParamMask.State, stateConvertion);
                ConvertParameterTo(dicInput, "IncludePackages", _includePackages,
                    InvestigationParamsHelper.ParamMask.IncludePackages, ParamsHelper.BoolConvertionTo);
                //// Convert back to list <Parameter>
                tCommand.ConvertFromDictionary(Command.ParamsType.Input);

                // Cameras are appended after the dictionary is written back, one CameraId
                // parameter per Guid, whatever the Cameras bit says; an empty list adds nothing.
                foreach (Guid cameraId in _cameras)
                {
                    tCommand.InputParams.Add(new Parameter("CameraId", cameraId.ToString()));
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "InvestigationParams.ConvertToCommand", ex.Message);
            }
            return this;
        }

        /// <summary>
        /// True only when every bit of tMask is set: CheckForMask(CreateMandatory) needs Name,
        /// StartTime and EndTime all present. Nothing (0) always returns true.
        /// </summary>
        public bool CheckForMask(InvestigationParamsHelper.ParamMask tMask)
        {
            return ((ParamMask & (uint)tMask) == (uint)tMask);
        }
        /// <summary>
        /// Delegates to ParamsHelper.CheckParams with the current mask; unlike GetAlarmParams, All
        /// gets no special handling.
        /// </summary>
        public ErrorCodes CheckInvestigationParams(uint tMaskToCheck)
        {
            return ParamsHelper.CheckParams(tMaskToCheck, ParamMask);
        }

        /// <summary>
        /// Assigns through the public setters so each field's bit is set. InvestigationId is taken
        /// only when the entry's Id is not Guid.Empty, so an empty id leaves the current id and its
        /// bit as they were.
        /// </summary>
        public void InitFromEntry(IInvestigationEntry entry)
        {
            Name = entry.Name;
            StartTime = entry.StartTime;
            EndTime = entry.EndTime;
            State = entry.State;
            // Only each camera's CameraId is kept, and SetCameras replaces any cameras already
            // held.
            List<Guid> camerasIds = entry.Cameras.Select((IInvestigationCamera camera) => camera.CameraId).ToList();
            SetCameras(camerasIds);
            if (entry.Id != Guid.Empty)
            {
                InvestigationId = entry.Id;
            }
        }

        /// <summary>
        /// Caps set times at one second before the current UTC time, then caps StartTime at
        /// EndTime. EndTime must be capped first because it bounds StartTime. Example with now
        /// minus one second at 10:10: start 10:05 and end 10:20 give end 10:10 and start 10:05;
        /// start 10:05 and end 10:00 give start 10:00. Unset times are left alone.
        /// </summary>
        public void CorrectParams()
        {
            DateTime now = DateTime.UtcNow.AddSeconds(-1);
            SetMemberMaxValue(InvestigationParamsHelper.ParamMask.StartTime, ref _startTime, now);
            SetMemberMaxValue(InvestigationParamsHelper.ParamMask.EndTime, ref _endTime, now);
            if (CheckForMask(InvestigationParamsHelper.ParamMask.EndTime))
            {
                SetMemberMaxValue(InvestigationParamsHelper.ParamMask.StartTime, ref _startTime, _endTime);
            }
            if (CheckForMask(InvestigationParamsHelper.ParamMask.Name))
            {
                // Name is only rewritten when its bit is set; the replacement comes from
                // StringHelper.ReplaceXssAttackChars.
                _name = StringHelper.ReplaceXssAttackChars(_name);
            }
        }

        /// <summary>
        /// Lowers member to value only when the mask bit is set and member compares greater. Equal
        /// or smaller values and unset members are left alone, so this can only decrease a member.
        /// </summary>
        private void SetMemberMaxValue<T>(InvestigationParamsHelper.ParamMask mask, ref T member, T value) where T : IComparable<T>
        {
            if (CheckForMask(mask) && member.CompareTo(value) > 0)
            {
                member = value;
            }
        }
    }
}
