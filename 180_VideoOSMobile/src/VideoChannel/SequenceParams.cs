/*
 * Describes a request for a video sequence around a point in time: the camera, the sequence type,
 * the time, and how much time or how many items to take before and after it. SequenceParamsHelper
 * defines the type values and the bit for each field. SequenceParams keeps a mask of those bits,
 * set by every property setter and rebuilt by InitFromCommand, which reads each field from a
 * Command's input dictionary through ParamsHelper. ConvertToCommand writes the fields back,
 * CheckParams and CheckForMask test the mask, InitFromAnother copies the fields the source marks,
 * and CompareTo compares masked fields in a fixed order.
 */
using static VideoOS.Mobile.Portable.Utilities.EnumsHelper;
using TimeConverter = VideoOS.Mobile.Portable.Utilities.TimeConverter;
using ErrorCodes = VideoOS.Mobile.Portable.MetaChannel.ErrorCodes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using VideoOS.Mobile.Enums;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Utilities;
using Math = VideoOS.Mobile.Portable.Utilities.Math;

namespace VideoOS.Mobile.VideoChannel
{
    public class SequenceParamsHelper
    {
        /// <summary>
        /// Values for the sequence kind. Unknown is the default left by InternalInit and is the
        /// only member without a Description attribute.
        /// </summary>
        public enum SequenceType
        {
            Unknown = 0,
            [Description("Motion")]
            Motion = 1,
            [Description("Recording")]
            Recording = 2,
            [Description("RecordingWithTrigger")]
            RecordingWithTrigger = 3,
        }
        /// <summary>
        /// One bit per field, bits 0 to 6. Worked composites: RequestMandatory is 1|2|64 = 67,
        /// BeforeAll is 4|8 = 12, AfterAll is 16|32 = 48, and RequestPosible and All both equal
        /// 127, which is every field bit.
        /// </summary>
        public enum ParamMask : UInt32
        {
            Nothing = 0x0,
            SeqType = 1 << 0,
            Time = 1 << 1,
            BeforeTime = 1 << 2,
            BeforeCount = 1 << 3,
            AfterTime = 1 << 4,
            AfterCount = 1 << 5,
            CameraId = 1 << 6,

            RequestMandatory = SeqType | Time | CameraId,
            BeforeAll = BeforeTime | BeforeCount,
            AfterAll = AfterTime | AfterCount,
            RequestPosible = SeqType | CameraId | Time | BeforeAll | AfterAll,
            All = RequestPosible,
        }
    }
    public class SequenceParams : ICloneable, IComparable, IComparable<SequenceParams>
    {
        /// <summary>
        /// Bits of SequenceParamsHelper.ParamMask for fields that were given a value. The fields
        /// themselves always hold something, so this mask, not the field, tells whether a value was
        /// supplied.
        /// </summary>
        private UInt32 _paramMask;
        private SequenceParamsHelper.SequenceType _type;

        private DateTime _time;

        private TimeSpan _beforeTime;
        private int _beforeCount;

        private TimeSpan _afterTime;
        private int _afterCount;

        private Guid _cameraId;

        /// <summary>
        /// Each setter below stores the value and ORs in that field's bit; no setter clears any
        /// other bit.
        /// </summary>
        public SequenceParamsHelper.SequenceType Type
        {
            get { return _type; }
            set
            {
                _type = value;

                _paramMask |= (UInt32)SequenceParamsHelper.ParamMask.SeqType;
            }
        }

        public DateTime Time
        {
            get { return _time; }
            set
            {
                _time = value;

                _paramMask |= (UInt32)SequenceParamsHelper.ParamMask.Time;
            }
        }

        public TimeSpan BeforeTime
        {
            get { return _beforeTime; }
            set
            {
                _beforeTime = value;

                _paramMask |= (UInt32)SequenceParamsHelper.ParamMask.BeforeTime;
            }
        }
        public int BeforeCount
        {
            get { return _beforeCount; }
            set
            {
                _beforeCount = value;

                _paramMask |= (UInt32)SequenceParamsHelper.ParamMask.BeforeCount;
            }
        }

        public TimeSpan AfterTime
        {
            get { return _afterTime; }
            set
            {
                _afterTime = value;

                _paramMask |= (UInt32)SequenceParamsHelper.ParamMask.AfterTime;
            }
        }
        public int AfterCount
        {
            get { return _afterCount; }
            set
            {
                _afterCount = value;

                _paramMask |= (UInt32)SequenceParamsHelper.ParamMask.AfterCount;
            }
        }
        public Guid CameraId
        {
            get { return _cameraId; }
            set
            {
                _cameraId = value;

                _paramMask |= (UInt32)SequenceParamsHelper.ParamMask.CameraId;
            }
        }

        public UInt32 ParamMask
        {
            get { return _paramMask; }
        }

        public SequenceParams()
        {
            InternalInit();
        }

        /// <summary>
        /// Starts from the defaults, then reads every field key using the default All mask.
        /// </summary>
        public SequenceParams(Command tCommand)
        {
            InternalInit();

            InitFromCommand(tCommand);
        }

        #region Private Methods
        /// <summary>
        /// Time defaults to the local current time at construction and the intervals default to
        /// zero ticks, but none of these defaults sets a mask bit.
        /// </summary>
        private void InternalInit()
        {
            _paramMask = (uint)SequenceParamsHelper.ParamMask.Nothing;

            _cameraId = Guid.Empty;

            _type = SequenceParamsHelper.SequenceType.Unknown;

            _time = DateTime.Now;

            _beforeTime = (new TimeSpan(0x00));
            _beforeCount = 0;

            _afterTime = (new TimeSpan(0x00));
            _afterCount = 0;
        }

        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, SequenceParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc, UInt32 unMaskToCheck, bool bLog = true)
        {
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (UInt32)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }
        #endregion
        #region Convert TO/FROM Map

        /// <summary>
        /// The mask is cleared before reading, so only keys converted during this call are marked.
        /// Keys are read in the order CameraId, Time, SeqType, then the before and after pairs,
        /// with logging left on. If an exception reaches the catch, it is logged, any keys after it
        /// are not read, and the instance is still returned.
        /// </summary>
        public SequenceParams InitFromCommand(Command tCommand, UInt32 unMaskToCheck = (uint)SequenceParamsHelper.ParamMask.All)
        {
            try
            {
                // Despite its name, this reads the value as seconds, as ConvertToCommand writes it and
                // the protocol carries it. A TimeSpan of 2 s is written as "2" and read back as 2 s.
                ParamsHelper.Convertion<TimeSpan> timeMiliToTimeSpan = (string x) => TimeSpan.FromSeconds(Convert.ToDouble(x));

                _paramMask = (uint)SequenceParamsHelper.ParamMask.Nothing;

                Dictionary<string, string> inputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                // ParamsHelper.GuidConvertion turns the camera string into a Guid.
                ConvertParameter(inputParams, "CameraId", ref _cameraId, SequenceParamsHelper.ParamMask.CameraId, ParamsHelper.GuidConvertion, unMaskToCheck);

                ConvertParameter(inputParams, "Time", ref _time, SequenceParamsHelper.ParamMask.Time, TimeConverter.FromString, unMaskToCheck);
                ConvertParameter(inputParams, "SeqType", ref _type, SequenceParamsHelper.ParamMask.SeqType, EnumsHelper.EnumConverter<SequenceParamsHelper.SequenceType>, unMaskToCheck);

                ConvertParameter(inputParams, "BeforeTime", ref _beforeTime, SequenceParamsHelper.ParamMask.BeforeTime, ((ParamsHelper.Convertion<TimeSpan>)timeMiliToTimeSpan), unMaskToCheck);
                // Convert.ToInt32 turns "5" into 5 and throws FormatException on a non-numeric
                // string.
                ConvertParameter(inputParams, "BeforeCount", ref _beforeCount, SequenceParamsHelper.ParamMask.BeforeCount, Convert.ToInt32, unMaskToCheck);

                ConvertParameter(inputParams, "AfterTime", ref _afterTime, SequenceParamsHelper.ParamMask.AfterTime, ((ParamsHelper.Convertion<TimeSpan>)timeMiliToTimeSpan), unMaskToCheck);
                ConvertParameter(inputParams, "AfterCount", ref _afterCount, SequenceParamsHelper.ParamMask.AfterCount, Convert.ToInt32, unMaskToCheck);
            }
            catch (Exception ex)
            {
                Log.Log.Error("SequenceParams.InitFromCommand", ex.Message);
            }

            return this;
        }


        /// <summary>
        /// Static and independent of instance state: returns the Description text of a playback
        /// seek type through the GetDescription extension.
        /// </summary>
        public static string SeekConvertorTo(PlaybackParamsHelper.SeekType seek)
        {
            return seek.GetDescription();
        }
        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey, T input, SequenceParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
        {
            ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (UInt32)eCheckMask, _paramMask, converter);
        }

        /// <summary>
        /// Mirrors InitFromCommand. The Command builds its input dictionary, each field is handed
        /// to ParamsHelper with its bit and the current mask, and the dictionary is converted back
        /// into the Command. Time is written through TimeConverter.ToMilisecString and the type as
        /// its Description text, while the Guid and the counts are written with no converter.
        /// Errors are logged and the instance is returned.
        /// </summary>
        public SequenceParams ConvertToCommand(ref Command tCommand)
        {
            try
            {
                ParamsHelper.ConvToString<SequenceParamsHelper.SequenceType> strSeqTypeConv = x => x.GetDescription();
                // Intervals go out as seconds, for example 1.5 s becomes "1.5".
                ParamsHelper.ConvToString<TimeSpan> timeSpanToTimeMiliConv = x => x.TotalSeconds.ToString();

                tCommand.ConvertToDictionary(Command.ParamsType.Input);

                Dictionary<string, string> inputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                ConvertParameterTo(inputParams, "CameraId", _cameraId, SequenceParamsHelper.ParamMask.CameraId);

                ConvertParameterTo(inputParams, "Time", _time, SequenceParamsHelper.ParamMask.Time, TimeConverter.ToMilisecString);
                ConvertParameterTo(inputParams, "SeqType", _type, SequenceParamsHelper.ParamMask.SeqType, strSeqTypeConv);

                ConvertParameterTo(inputParams, "BeforeTime", _beforeTime, SequenceParamsHelper.ParamMask.BeforeTime, timeSpanToTimeMiliConv);
                ConvertParameterTo(inputParams, "BeforeCount", _beforeCount, SequenceParamsHelper.ParamMask.BeforeCount);

                ConvertParameterTo(inputParams, "AfterTime", _afterTime, SequenceParamsHelper.ParamMask.AfterTime, timeSpanToTimeMiliConv);
                ConvertParameterTo(inputParams, "AfterCount", _afterCount, SequenceParamsHelper.ParamMask.AfterCount);

                tCommand.ConvertFromDictionary(Command.ParamsType.Input);

            }
            catch (Exception ex)
            {
                Log.Log.Error("SequenceParams.ConvertToCommand", ex.Message);
            }
            return this;
        }
        /// <summary>
        /// Hands the mask to ParamsHelper.CheckParams together with a function that casts a bit
        /// back to SequenceParamsHelper.ParamMask and takes its description. The result is that
        /// helper's error code.
        /// </summary>
        public ErrorCodes CheckParams(UInt32 tMaskToCheck)
        {
            ParamsHelper.GetDescripton descFunc = x => ((SequenceParamsHelper.ParamMask)x).GetDescription();

            return ParamsHelper.CheckParams(tMaskToCheck, ParamMask, descFunc);
        }
        #endregion
        #region Cloning, Clearing And Comparation
        /// <summary>
        /// Runs on the instance it is called on, so ParamsHelper.SetField receives that instance's
        /// mask as the one to check, while tSetMask is the caller-supplied mask passed by
        /// reference.
        /// </summary>
        private void SetField<T>(ref T tToSet, ref T tField, SequenceParamsHelper.ParamMask tCheckMask, ref UInt32 tSetMask, ParamsHelper.CopyMethod<T> copyFunc = null)
        {
            ParamsHelper.SetField(ref tToSet, ref tField, ParamMask, (UInt32)tCheckMask, ref tSetMask, copyFunc);
        }

        /// <summary>
        /// Every call goes through tAnother, so each field is offered for copying under the
        /// source's mask, with this instance's mask as the one to update. Bits this instance
        /// already had are not cleared first. A null tAnother throws NullReferenceException at the
        /// first call.
        /// </summary>
        public SequenceParams InitFromAnother(SequenceParams tAnother)
        {
            tAnother.SetField(ref _cameraId, ref tAnother._cameraId, SequenceParamsHelper.ParamMask.CameraId, ref _paramMask);
            tAnother.SetField(ref _type, ref tAnother._type, SequenceParamsHelper.ParamMask.SeqType, ref _paramMask);
            tAnother.SetField(ref _time, ref tAnother._time, SequenceParamsHelper.ParamMask.Time, ref _paramMask);
            tAnother.SetField(ref _beforeTime, ref tAnother._beforeTime, SequenceParamsHelper.ParamMask.BeforeTime, ref _paramMask);
            tAnother.SetField(ref _beforeCount, ref tAnother._beforeCount, SequenceParamsHelper.ParamMask.BeforeCount, ref _paramMask);
            tAnother.SetField(ref _afterTime, ref tAnother._afterTime, SequenceParamsHelper.ParamMask.AfterTime, ref _paramMask);
            tAnother.SetField(ref _afterCount, ref tAnother._afterCount, SequenceParamsHelper.ParamMask.AfterCount, ref _paramMask);

            return this;
        }
        #endregion
        #region Comparations
        /// <summary>
        /// Forwards to ParamsHelper.CompareCheck with the field's bit and the caller's mask; the
        /// running result is shared through nResult.
        /// </summary>
        private void CompareCheck<T>(ref int nResult, T first, T second, ParamsHelper.CompareFunc<T> func, UInt32 unMaskToCheck, SequenceParamsHelper.ParamMask tMask)
        {
            ParamsHelper.CompareCheck(ref nResult, first, second, func, unMaskToCheck, (UInt32)tMask);
        }
        /// <summary>
        /// Casts both enum values to int so the integer overload of Math.CompareE can compare
        /// sequence types.
        /// </summary>
        private static void CompareTypeE(ref int nResult, SequenceParamsHelper.SequenceType first, SequenceParamsHelper.SequenceType second)
        {
            Math.CompareE(ref nResult, (int)first, (int)second);
        }

        /// <summary>
        /// A null other gives 1. The fields are passed in a fixed order, CameraId first, through
        /// one running result that starts at 0. An EndOfComparationException thrown by the helpers
        /// stops the chain, and the value reached so far is returned.
        /// </summary>
        public int CompareTo(SequenceParams other, UInt32 unMaskToCheck)
        {
            if (other == null)
                return 1;

            int nRes = 0;
            try
            {
                CompareCheck(ref nRes, CameraId, other.CameraId, Math.CompareE, unMaskToCheck, SequenceParamsHelper.ParamMask.CameraId);
                CompareCheck(ref nRes, Type, other.Type, CompareTypeE, unMaskToCheck, SequenceParamsHelper.ParamMask.SeqType);
                CompareCheck(ref nRes, Time, other.Time, Math.CompareE, unMaskToCheck, SequenceParamsHelper.ParamMask.Time);
                CompareCheck(ref nRes, BeforeTime, other.BeforeTime, Math.CompareE, unMaskToCheck, SequenceParamsHelper.ParamMask.BeforeTime);
                CompareCheck(ref nRes, BeforeCount, other.BeforeCount, Math.CompareE, unMaskToCheck, SequenceParamsHelper.ParamMask.BeforeCount);
                CompareCheck(ref nRes, AfterTime, other.AfterTime, Math.CompareE, unMaskToCheck, SequenceParamsHelper.ParamMask.AfterTime);
                CompareCheck(ref nRes, AfterCount, other.AfterCount, Math.CompareE, unMaskToCheck, SequenceParamsHelper.ParamMask.AfterCount);
            }
            catch (EndOfComparationException)
            { }


            return nRes;
        }
        public int CompareTo(SequenceParams other)
        {
            return CompareTo(other, (uint)SequenceParamsHelper.ParamMask.All);
        }
        /// <summary>
        /// An object that is not a SequenceParams becomes null through as, so the result is 1, the
        /// same as for null.
        /// </summary>
        public int CompareTo(object obj)
        {
            return CompareTo(obj as SequenceParams);
        }
        #endregion
        #region Assign Operators
        /// <summary>
        /// Every field is a value type (the mask, enum, DateTime, TimeSpan, int and Guid), so the
        /// memberwise copy shares no state with the original.
        /// </summary>
        public object Clone()
        {
            SequenceParams other = (SequenceParams)this.MemberwiseClone();

            return other;
        }
        #endregion
        #region General Functions

        /// <summary>
        /// Returns true only when all bits of tMask are set. For example, a mask of 67 passes Time
        /// but fails BeforeAll (12), and Nothing (0) always passes.
        /// </summary>
        public bool CheckForMask(SequenceParamsHelper.ParamMask tMask)
        {
            return (ParamMask & (UInt32)tMask) == (UInt32)tMask;
        }

        #endregion
    }

}
