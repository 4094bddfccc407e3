/*
 * Holds the settings of one playback request (speed, seek type, time, time range, blocking flag,
 * controller and investigation ids, time span and export flag) and moves them between a Command's
 * input dictionary and typed fields. The bit mask _paramMask records which settings are present.
 * Every setter, InitFromCommand and InitFromAnother add bits to it, and the conversion, copy,
 * compare and check methods hand it to the shared ParamsHelper so they can act setting by setting.
 * A caller can fill an instance from a Command or through the setters, check it with
 * ValidateParams, and write it back with ConvertToCommand.
 */
using System;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using Math = VideoOS.Mobile.Portable.Utilities.Math;


namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// Ordering compares the settings one by one in a fixed order. Clone copies the values together
    /// with the presence mask.
    /// </summary>
    public class PlaybackParams : ICloneable, IComparable<PlaybackParams>, IComparable
    {
        /// <summary>
        /// One bit per PlaybackParamsHelper.ParamMask flag, marking which settings hold a value.
        /// Bits are added by the setters, by the conversion helper and by InitFromAnother. The mask
        /// is cleared only in InternalInit and at the start of InitFromCommand.
        /// </summary>
        private uint _paramMask;

        private double _speed;
        private PlaybackParamsHelper.SeekType _seekType;
        private DateTime _time;
        private bool _blocking;
        private Guid _controllerId;
        private Guid _investigationId;
        private TimeSpan _timeSpan;
        private bool _forcePlaybackFromExport;
        private DateTime _timeRangeEnd;
        private DateTime _timeRangeBegin;

        /// <summary>
        /// Each setter in this block stores the value and ORs in its own mask bit. Assigning a
        /// default value, such as 0.0 here, still marks the setting as present.
        /// </summary>
        public double Speed
        {
            get { return _speed; }
            set
            {
                _speed = value;
                _paramMask |= (uint) PlaybackParamsHelper.ParamMask.Speed;
            }
        }

        public PlaybackParamsHelper.SeekType SeekType
        {
            get { return _seekType; }
            set
            {
                _seekType = value;
                _paramMask |= (uint) PlaybackParamsHelper.ParamMask.SeekType;
            }
        }

        public DateTime Time
        {
            get { return _time; }
            set
            {
                _time = value;
                _paramMask |= (uint) PlaybackParamsHelper.ParamMask.Time;
            }
        }

        public DateTime TimeRangeBegin
        {
            get { return _timeRangeBegin; }
            set
            {
                _timeRangeBegin = value;
                _paramMask |= (uint)PlaybackParamsHelper.ParamMask.TimeRangeBegin;
            }
        }

        public DateTime TimeRangeEnd
        {
            get { return _timeRangeEnd; }
            set
            {
                _timeRangeEnd = value;
                _paramMask |= (uint)PlaybackParamsHelper.ParamMask.TimeRangeEnd;
            }
        }

        public bool Blocking
        {
            get {return _blocking;}
            set
            {
                _blocking = value;
                _paramMask |= (uint)PlaybackParamsHelper.ParamMask.Blocking;
            }
        }

        public Guid ControllerId
        {
            get { return _controllerId; }
            set
            {
                _controllerId = value;
                _paramMask |= (uint)PlaybackParamsHelper.ParamMask.ControllerId;
            }
        }

        public Guid InvestigationId
        {
            get { return _investigationId; }
            set
            {
                _investigationId = value;
                _paramMask |= (uint)PlaybackParamsHelper.ParamMask.InvestigationId;
            }
        }

        public TimeSpan TimeSpan
        {
            get { return _timeSpan; }
            set
            {
                _timeSpan = value;
                _paramMask |= (uint)PlaybackParamsHelper.ParamMask.TimeSpan;
            }
        }

        public bool ForcePlaybackFromExport
        {
            get { return _forcePlaybackFromExport; }
            set
            {
                _forcePlaybackFromExport = value;
                _paramMask |= (uint)PlaybackParamsHelper.ParamMask.ForcePlaybackFromExport;
            }
        }

        /// <summary>
        /// Raw presence bits, read by CheckForMask, CheckParams, and by SetField when this instance
        /// is the copy source.
        /// </summary>
        public uint ParamMask => _paramMask;

        public PlaybackParams()
        {
            InternalInit();
        }

        /// <summary>
        /// Starts from the InternalInit defaults and then reads the command. unMaskToCheck is
        /// passed through unchanged to every conversion.
        /// </summary>
        public PlaybackParams(Command tCommand, PlaybackParamsHelper.ParamMask unMaskToCheck = PlaybackParamsHelper.ParamMask.All)
        {
            InternalInit();
            InitFromCommand(tCommand, unMaskToCheck);
        }

        /// <summary>
        /// Sets only four fields. The others keep their type defaults from construction (false,
        /// Guid.Empty, TimeSpan.Zero, default DateTime). Only the constructors call this method.
        /// </summary>
        private void InternalInit()
        {
            _paramMask = 0u;
            _speed = 0.0;
            _seekType = PlaybackParamsHelper.SeekType.Nothing;
            _time = DateTime.MinValue;
        }

        /// <summary>
        /// Fixes the target mask to this instance's _paramMask, passed by reference, so callers
        /// name only the key, field, bit and converter.
        /// </summary>
        private void ConvertParameter<T>(System.Collections.Generic.Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, PlaybackParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            VideoOS.Mobile.Portable.Utilities.ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint) tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }

        public PlaybackParams InitFromCommand(Command tCommand, PlaybackParamsHelper.ParamMask unMaskToCheck = PlaybackParamsHelper.ParamMask.All)
        {
            // do not call internal init - lets build on current settings
            try
            {
                // Only the mask is cleared, not the fields. A setting missing from the new command
                // keeps its old field value but loses its bit, so every mask-driven method then
                // treats it as unset.
                _paramMask = 0u;

                var dict = tCommand.GetDictionary(Command.ParamsType.Input);

                // Dictionary keys must match the ones ConvertToCommand writes; note that
                // ControllerId travels as "PlaybackControllerId". Logging is turned off for every
                // key.
                ConvertParameter(dict, "Speed", ref _speed, PlaybackParamsHelper.ParamMask.Speed, ParamsHelper.DoubleConvertion, (uint)unMaskToCheck, false);
                ConvertParameter(dict, "SeekType", ref _seekType, PlaybackParamsHelper.ParamMask.SeekType, EnumsHelper.EnumConverter<PlaybackParamsHelper.SeekType>, (uint)unMaskToCheck, false);
                ConvertParameter(dict, "Time", ref _time, PlaybackParamsHelper.ParamMask.Time, TimeConverter.FromString, (uint)unMaskToCheck, false);
                ConvertParameter(dict, "Blocking", ref _blocking, PlaybackParamsHelper.ParamMask.Blocking, ParamsHelper.BoolConvertion, (uint)unMaskToCheck, false);
                ConvertParameter(dict, "PlaybackControllerId", ref _controllerId, PlaybackParamsHelper.ParamMask.ControllerId, ParamsHelper.GuidConvertion, (uint)unMaskToCheck, false);
                ConvertParameter(dict, "InvestigationId", ref _investigationId, PlaybackParamsHelper.ParamMask.InvestigationId, ParamsHelper.GuidConvertion, (uint)unMaskToCheck, false);
                ConvertParameter(dict, "TimeSpan", ref _timeSpan, PlaybackParamsHelper.ParamMask.TimeSpan, ParamsHelper.TimeSpanConvertion, (uint)unMaskToCheck, false);
                ConvertParameter(dict, "ForcePlaybackFromExport", ref _forcePlaybackFromExport, PlaybackParamsHelper.ParamMask.ForcePlaybackFromExport, ParamsHelper.BoolConvertion, (uint)unMaskToCheck, false);
                ConvertParameter(dict, "TimeRangeBegin", ref _timeRangeBegin, PlaybackParamsHelper.ParamMask.TimeRangeBegin, TimeConverter.FromString, (uint)unMaskToCheck, false);
                ConvertParameter(dict, "TimeRangeEnd", ref _timeRangeEnd, PlaybackParamsHelper.ParamMask.TimeRangeEnd, TimeConverter.FromString, (uint)unMaskToCheck, false);

            }
            catch (Exception ex)
            {
                // If a conversion throws, settings converted before it keep their new values and
                // bits, and later ones are not read. The method returns this in either case, so it
                // can be chained.
                Logger.Instance.Log(LogContent.Error, "PlaybackParams.InitFromCommand", ex.Message);
            }
            return this;
        }

        /// <summary>
        /// Hands the helper the entry's bit together with the current _paramMask. A null converter
        /// is passed through as is.
        /// </summary>
        private void ConvertParameterTo<T>(System.Collections.Generic.Dictionary<string, string> dictInputParams, string szKey, T input, PlaybackParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
        {
            VideoOS.Mobile.Portable.Utilities.ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint) eCheckMask, _paramMask, converter);
        }

        /// <summary>
        /// Produces the same text as the seekConvToStr lambda in ConvertToCommand: the Description
        /// of the enum value.
        /// </summary>
        public static string SeekConvertorTo(PlaybackParamsHelper.SeekType seek)
        {
            return EnumsHelper.GetDescription(seek);
        }

        /// <summary>
        /// Writes this instance into tCommand's input parameters. It returns this for chaining and
        /// catches and logs any exception.
        /// </summary>
        public PlaybackParams ConvertToCommand(ref Command tCommand)
        {
            try
            {
                ParamsHelper.ConvToString<PlaybackParamsHelper.SeekType> seekConvToStr = x => EnumsHelper.GetDescription(x);

                // The input dictionary is prepared first and folded back into the command only
                // after all ten entries are written. A throw midway therefore skips
                // ConvertFromDictionary.
                tCommand.ConvertToDictionary(Command.ParamsType.Input);
                var dict = tCommand.GetDictionary(Command.ParamsType.Input);

                ConvertParameterTo(dict, "Speed", _speed, PlaybackParamsHelper.ParamMask.Speed, ParamsHelper.DoubleConvertionTo);
                ConvertParameterTo(dict, "SeekType", _seekType, PlaybackParamsHelper.ParamMask.SeekType, seekConvToStr);
                ConvertParameterTo(dict, "Time", _time, PlaybackParamsHelper.ParamMask.Time, TimeConverter.ToMilisecString);
                ConvertParameterTo(dict, "Blocking", _blocking, PlaybackParamsHelper.ParamMask.Blocking, ParamsHelper.BoolConvertionTo);
                // The two Guid settings pass no converter, leaving the string form to the helper's
                // default path.
                ConvertParameterTo(dict, "PlaybackControllerId", _controllerId, PlaybackParamsHelper.ParamMask.ControllerId);
                ConvertParameterTo(dict, "InvestigationId", _investigationId, PlaybackParamsHelper.ParamMask.InvestigationId);
                ConvertParameterTo(dict, "TimeSpan", _timeSpan, PlaybackParamsHelper.ParamMask.TimeSpan, ParamsHelper.TimeSpanConvertionTo);
                ConvertParameterTo(dict, "ForcePlaybackFromExport", _forcePlaybackFromExport, PlaybackParamsHelper.ParamMask.ForcePlaybackFromExport, ParamsHelper.BoolConvertionTo);
                ConvertParameterTo(dict, "TimeRangeBegin", _timeRangeBegin, PlaybackParamsHelper.ParamMask.TimeRangeBegin, TimeConverter.ToMilisecString);
                ConvertParameterTo(dict, "TimeRangeEnd", _timeRangeEnd, PlaybackParamsHelper.ParamMask.TimeRangeEnd, TimeConverter.ToMilisecString);

                tCommand.ConvertFromDictionary(Command.ParamsType.Input);
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "PlaybackParams.ConvertToCommand", ex.Message);
            }
            return this;
        }


        /// <summary>
        /// Uses ParamMask of the instance this is called on as the check mask, while tSetMask
        /// receives the bits of the instance being written.
        /// </summary>
        private void SetField<T>(ref T tToSet, ref T tField, PlaybackParamsHelper.ParamMask tCheckMask, ref uint tSetMask, ParamsHelper.CopyMethod<T> copyFunc = null)
        {
            ParamsHelper.SetField(ref tToSet, ref tField, ParamMask, (uint) tCheckMask, ref tSetMask, copyFunc);
        }
        /// <summary>
        /// Copies settings from tAnother into this instance, returning this. Bits already set here
        /// stay set, because the copy only adds to _paramMask.
        /// </summary>
        public PlaybackParams InitFromAnother(PlaybackParams tAnother)
        {
            // Called on tAnother, so tAnother's presence mask decides each field. The first ref is
            // this object's field and the second is the source field.
            tAnother.SetField(ref _speed, ref tAnother._speed, PlaybackParamsHelper.ParamMask.Speed, ref _paramMask);
            tAnother.SetField(ref _seekType, ref tAnother._seekType, PlaybackParamsHelper.ParamMask.SeekType, ref _paramMask);
            tAnother.SetField(ref _time, ref tAnother._time, PlaybackParamsHelper.ParamMask.Time, ref _paramMask);
            tAnother.SetField(ref _blocking, ref tAnother._blocking, PlaybackParamsHelper.ParamMask.Blocking, ref _paramMask);
            tAnother.SetField(ref _controllerId, ref tAnother._controllerId, PlaybackParamsHelper.ParamMask.ControllerId, ref _paramMask);
            tAnother.SetField(ref _investigationId, ref tAnother._investigationId, PlaybackParamsHelper.ParamMask.InvestigationId, ref _paramMask);
            tAnother.SetField(ref _timeSpan, ref tAnother._timeSpan, PlaybackParamsHelper.ParamMask.TimeSpan, ref _paramMask);
            tAnother.SetField(ref _forcePlaybackFromExport, ref tAnother._forcePlaybackFromExport, PlaybackParamsHelper.ParamMask.ForcePlaybackFromExport, ref _paramMask);
            tAnother.SetField(ref _timeRangeBegin, ref tAnother._timeRangeBegin, PlaybackParamsHelper.ParamMask.TimeRangeBegin, ref _paramMask);
            tAnother.SetField(ref _timeRangeEnd, ref tAnother._timeRangeEnd, PlaybackParamsHelper.ParamMask.TimeRangeEnd, ref _paramMask);
            
            return this;
        }
        /// <summary>
        /// Passes the comparer, the caller's mask and the field's bit to the shared helper, which
        /// updates nResult by reference.
        /// </summary>
        private void CompareCheck<T>(ref int nResult, T first, T second, ParamsHelper.CompareFunc<T> func, uint unMaskToCheck, PlaybackParamsHelper.ParamMask tMask)
        {
            VideoOS.Mobile.Portable.Utilities.ParamsHelper.CompareCheck(ref nResult, first, second, func, unMaskToCheck, (uint) tMask);
        }

        private static void CompareSeekE(ref int nResult, PlaybackParamsHelper.SeekType first, PlaybackParamsHelper.SeekType second)
        {
            Math.CompareE(ref nResult, (int)first, (int)second);
        }

        private static void CompareBoolE(ref int nResult, bool first, bool second)
        {
            Math.CompareE(ref nResult, first, second);
        }

        /// <summary>
        /// Compares field by field in the order below and returns at the first non-zero result. A
        /// null other returns 1, so any instance sorts after null.
        /// </summary>
        public int CompareTo(PlaybackParams other, uint unMaskToCheck)
        {
            if (other == null)
            {
                return 1;
            }

            int nResult = 0;

            // Speed is compared with a tolerance of 0.1 handed to Math.CompareE.
            CompareCheck(ref nResult, Speed, other.Speed, (ref int result, double first, double second) => Math.CompareE(ref result, first, second, 0.1), unMaskToCheck, PlaybackParamsHelper.ParamMask.Speed);
            if (nResult != 0)
            {
                return nResult;
            }

            CompareCheck(ref nResult, SeekType, other.SeekType, CompareSeekE, unMaskToCheck, PlaybackParamsHelper.ParamMask.SeekType);
            if (nResult != 0)
            {
                return nResult;
            }

            CompareCheck(ref nResult, Time, other.Time, Math.CompareE, unMaskToCheck, PlaybackParamsHelper.ParamMask.Time);
            if (nResult != 0)
            {
                return nResult;
            }

            CompareCheck(ref nResult, Blocking, other.Blocking, CompareBoolE, unMaskToCheck, PlaybackParamsHelper.ParamMask.Blocking);
            if (nResult != 0)
            {
                return nResult;
            }

            CompareCheck(ref nResult, ControllerId, other.ControllerId, Math.CompareE, unMaskToCheck, PlaybackParamsHelper.ParamMask.ControllerId);
            if (nResult != 0)
            {
                return nResult;
            }

            CompareCheck(ref nResult, InvestigationId, other.InvestigationId, Math.CompareE, unMaskToCheck, PlaybackParamsHelper.ParamMask.InvestigationId);
            if (nResult != 0)
            {
                return nResult;
            }

            CompareCheck(ref nResult, TimeSpan, other.TimeSpan, Math.CompareE, unMaskToCheck, PlaybackParamsHelper.ParamMask.TimeSpan);
            if (nResult != 0)
            {
                return nResult;
            }

            CompareCheck(ref nResult, ForcePlaybackFromExport, other.ForcePlaybackFromExport, CompareBoolE, unMaskToCheck, PlaybackParamsHelper.ParamMask.ForcePlaybackFromExport);
            if (nResult != 0)
            {
                return nResult;
            }

            CompareCheck(ref nResult, TimeRangeBegin, other.TimeRangeBegin, Math.CompareE, unMaskToCheck, PlaybackParamsHelper.ParamMask.TimeRangeBegin);
            if (nResult != 0)
            {
                return nResult;
            }

            CompareCheck(ref nResult, TimeRangeEnd, other.TimeRangeEnd, Math.CompareE, unMaskToCheck, PlaybackParamsHelper.ParamMask.TimeRangeEnd);
            return nResult;
        }

        public int CompareTo(PlaybackParams other)
        {
            // Uses the fixed mask 1023u for the plain IComparable<PlaybackParams> form.
            return CompareTo(other, 1023u);
        }

        public int CompareTo(object obj)
        {
            // An object that is not a PlaybackParams becomes null here and so compares as 1.
            return CompareTo(obj as PlaybackParams);
        }

        /// <summary>
        /// Every field is a value type, so the copy shares nothing with the original and carries
        /// the same _paramMask.
        /// </summary>
        public object Clone()
        {
            // Has atomic types only, and no references
            return MemberwiseClone();
        }

        public bool CheckForMask(PlaybackParamsHelper.ParamMask tMask)
        {
            // True only when every bit in tMask is present. For example, Speed|Time is false if
            // only Speed was set.
            return (ParamMask & (uint)tMask) == (uint)tMask;
        }

        public ErrorCodes CheckParams(PlaybackParamsHelper.ParamMask tMaskToCheck)
        {
            // Delegates to ParamsHelper with the required bits and this instance's mask, returning
            // its ErrorCodes result.
            return VideoOS.Mobile.Portable.Utilities.ParamsHelper.CheckParams((uint) tMaskToCheck, ParamMask);
        }

        /// <summary>
        /// Checks the time range only when either bound is present. With neither bound, the result
        /// is Ok whatever Time holds.
        /// </summary>
        public ErrorCodes ValidateParams()
        {
            ErrorCodes eRes = ErrorCodes.Ok;
            if (CheckForMask(PlaybackParamsHelper.ParamMask.TimeRangeBegin) ||
                CheckForMask(PlaybackParamsHelper.ParamMask.TimeRangeEnd))
            {
                // Either bound alone triggers this check, which requires all TimeRangeMandatory
                // bits; otherwise it reports MissingInputParameter.
                if (!CheckForMask(PlaybackParamsHelper.ParamMask.TimeRangeMandatory))
                {
                    eRes = ErrorCodes.MissingInputParameter;
                }
                else if (CheckForMask(PlaybackParamsHelper.ParamMask.Time))
                {
                    // Bounds are inclusive. With begin 10:00 and end 10:05, a Time of 10:05 passes
                    // and 10:06 gives TimeOutOfRange.
                    if (Time > TimeRangeEnd || Time < TimeRangeBegin)
                    {
                        eRes = ErrorCodes.TimeOutOfRange;
                    }
                }
            }
            return eRes;
        }
    }
}
