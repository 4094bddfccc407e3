using TimeConverter = VideoOS.Mobile.Portable.Utilities.TimeConverter;
using PlaybackFlags = VideoOS.Mobile.Portable.VideoChannel.Params.PlaybackFlags;
using VideoOS.Mobile.Enums;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Math = VideoOS.Mobile.Portable.Utilities.Math;

namespace VideoOS.Mobile.VideoChannel
{
    #region Playback events EventArgs

    /// <summary>
    /// Event class for read playback status change
    /// </summary>
    public class PlaybackStatusEventArgs : EventArgs
    {
        /// <summary>
        /// holds the flag that triggering the event
        /// </summary>
        public PlaybackFlags ChangedStatusFlags;
        /// <summary>
        /// holds the falgs specefy current video playback state
        /// </summary>
        public PlaybackFlags CurrentStatusFlags;

        /// <summary>
        /// default constructor create an event with ChangedStatusFlags and CurrentStatusFlags set on Nothing
        /// </summary>
        public PlaybackStatusEventArgs()
        {
            ChangedStatusFlags = PlaybackFlags.Nothing;
            CurrentStatusFlags = PlaybackFlags.Nothing;
        }

    }

    #endregion

    #region Playback Params Helper
    /// <summary>
    /// a helper class contains static value used by PlaybackParams clas
    /// </summary>
    public class PlaybackParamsHelper
    {
        /// <summary>
        /// Used as a bit mask to specify what is set in this data
        /// for use for PlaybackParams.PararmMask
        /// </summary>
        public enum ParamMask : uint
        {
            /// <summary>
            /// No Parameter
            /// </summary>
            Nothing = 0x00,
            /// <summary>
            /// Speed property speed need to be adjust e.g. GoLive sets to negative
            /// </summary>
            Speed = 0x01,
            /// <summary>
            /// Type of Seek property of requested frame
            /// </summary>
            SeekType = 0x02,
            /// <summary>
            /// time for adjust playback seek position
            /// </summary>
            Time = 0x04,
            /// <summary>
            /// control wether to notify or to wait until happens
            /// </summary>
            Blocking = 0x08,
            /// <summary>
            /// RequestMandatory has the same value as Time, so asking for the mandatory values asks
            /// only that Time was given.
            /// </summary>
            RequestMandatory = 0x04,
            /// <summary>
            /// ChangePosible holds the same bits as All.
            /// </summary>
            ChangePosible = Speed | SeekType | Time | Blocking,
            /// <summary>
            /// A wildcard that represent all the bits in use
            /// </summary>
            All = Speed | SeekType | Time | Blocking
        };

        /// <summary>
        /// Enumerator for list of valid sequence request types
        /// </summary>
        public enum SeekType
        {
            /// <summary>
            /// Nothing is 0 and has no Description, so it is the value left when no seek type was
            /// given.
            /// </summary>
            Nothing = 0,
            /// <summary>
            /// The Description text, not the member name, is what is written to and read from the
            /// command, so changing it changes the wire value.
            /// </summary>
            [Description("DbStart")]
            //database start
            DatabaseStart,
            [Description("DbEnd")]
            //database end
            DatabaseEnd,
            [Description("PrevSeq")]
            //(previous sequence)
            SequencePrevious,
            [Description("NextSeq")]
            //(next sequence)
            SequenceNext,
            [Description("PrevFrame")]
            //(previous frame)
            FramePrevious,
            [Description("NextFrame")]
            //(next frame)
            FrameNext,
            [Description("Time")]
            Time,
            [Description("TimeOrBefore")]
            TimeOrBefore,
            [Description("TimeOrAfter")]
            TimeOrAfter,
            [Description("TimeBefore")]
            TimeBefore,
            [Description("TimeAfter")]
            TimeAfter,
        }
    }
    #endregion
    #region Playback Params

    /// <summary>
    /// class for holding all the params for meta channel commands regarding playback
    /// Use for access to meta channel params
    /// </summary>
    /// 
    public class PlaybackParams : ICloneable, System.IComparable<PlaybackParams>, System.IComparable
    {
        #region local fields

        /// <summary>
        /// holds information which params are set
        /// </summary>
        /// <para>Note which meta channel commands uses the params: Setplayback</para>
        private uint _paramMask;
        /// <summary>
        /// speed property speed need to be adjust e.g. GoLive sets to negative
        /// </summary>
        /// <para>Note which meta channel commands uses the params: Setplayback</para>
        private double _speed;
        /// <summary>
        /// Type of Seek property of requested frame
        /// </summary>
        /// <para>Note which meta channel commands uses the params: Setplayback</para>
        private PlaybackParamsHelper.SeekType _seekType;
        /// <summary>
        /// time for adjust playback seek position
        /// </summary>
        /// <para>Note which meta channel commands uses the params: Setplayback</para>
        private System.DateTime _time;
        /// <summary>
        /// control wether to notify or to wait until happens
        /// </summary>
        /// <para>Note which meta channel commands uses the params: Setplayback</para>
        private bool _blocking;

        #endregion

        #region public properties
        /// <summary>
        /// speed property speed need to be adjust e.g. GoLive sets to negative
        /// a wrapper for _speed field with raise the bit in _paramMask
        /// </summary>
        /// <para>Note which meta channel commands uses the params: Setplayback</para>
        public double Speed
        {
            get
            {
                return _speed;
            }
            set
            {
                _speed = value;
                _paramMask |= (uint)PlaybackParamsHelper.ParamMask.Speed;
            }
        }

        /// <summary>
        /// Type of Seek property of requested frame
        /// a wrapper for _seekType field with raise the bit in _paramMask
        /// </summary>
        /// <para>Note which meta channel commands uses the params: Setplayback</para>
        public PlaybackParamsHelper.SeekType SeekType
        {
            get
            {
                return _seekType;
            }
            set
            {
                _seekType = value;
                _paramMask |= (uint)PlaybackParamsHelper.ParamMask.SeekType;
            }
        }

        /// <summary>
        /// time for adjust playback seek position
        /// a wrapper for _time field with raise the bit in _paramMask
        /// </summary>
        /// <para>Note which meta channel commands uses the params: Setplayback</para>
        public System.DateTime Time
        {
            get
            {
                return _time;
            }
            set
            {
                _time = value;
                _paramMask |= (uint)PlaybackParamsHelper.ParamMask.Time;
            }
        }

        /// <summary>
        /// control wether to notify or to wait until happens
        /// a wrapper for _blocking field with raise the bit in _paramMask
        /// </summary>
        /// <para>Note which meta channel commands uses the params: Setplayback</para>
        public bool Blocking
        {
            get
            {
                return _blocking;
            }
            set
            {
                _blocking = value;
                _paramMask |= (uint)PlaybackParamsHelper.ParamMask.Blocking;
            }
        }
        /// <summary>
        /// a wrapper for the internal _paramMask
        /// it's used for access to _paramMask field
        /// </summary>
        /// <returns>current value in _paramMask</returns>
        public uint ParamMask
        {
            get
            {
                return _paramMask;
            }
        }

        #endregion
        /// <summary>
        /// default constructor for PlaybackParams 
        /// </summary>
        public PlaybackParams()
        {
            InternalInit();
        }

        /// <summary>
        /// constructor uses command for filling all internal fields
        /// </summary>
        /// <param name="tCommand">command structure from message</param>
        /// <param name="unMaskToCheck">filter which parameters to take from command and which to ignore as available</param>
        public PlaybackParams(Command tCommand, uint unMaskToCheck = (uint)PlaybackParamsHelper.ParamMask.All)
        {
            InternalInit();
            InitFromCommand(tCommand, unMaskToCheck);
        }

        /// <summary>
        /// A helper function that initializes all internal fields to empty values 
        /// </summary>
        private void InternalInit()
        {
            _paramMask = (uint)PlaybackParamsHelper.ParamMask.Nothing;
            _speed = 0;
            _seekType = PlaybackParamsHelper.SeekType.Nothing;
            // DateTime.MinValue marks a time that was never given; _blocking is left at its
            // default false.
            _time = DateTime.MinValue;
        }

        #region inner method
        /// <summary>
        /// a helper function for  wrapping ParamsHelper.ConvertParameter
        /// it sets the _paramMask set parameter
        /// </summary>
        /// <typeparam name="T">type of the converted field</typeparam>
        /// <param name="dictInputParams">the dictionary converted after reading from config file</param>
        /// <param name="szKey">the name of the field member without underscore </param>
        /// <param name="tOutput">the field member</param>
        /// <param name="tSuccMask">field reference for field mask</param>
        /// <param name="convFunc">the conversion method</param>
        /// <param name="unMaskToCheck">the mask of fields set in command</param>
        /// <param name="bLog">if false nothing will be written into log</param>
        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput,
            PlaybackParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc,
            uint unMaskToCheck, bool bLog = true)
        {
            ParamsHelper.ConvertParameter<T>(dictInputParams, szKey,
                ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }

        /// <summary>
        /// Initialize all field members in the class from command data
        /// using ConvertParameter for each filed member
        /// </summary>
        /// <param name="tCommand">the command string read from drarivel message</param>
        /// <param name="unMaskToCheck">the mask of which field to read</param>
        /// <returns>this for building code</returns>
        public PlaybackParams InitFromCommand(Command tCommand, uint unMaskToCheck = (uint)PlaybackParamsHelper.ParamMask.All)
        {
            try
            {
                // The mask is cleared before reading, so earlier bits do not survive a new
                // command.
                _paramMask = (uint)PlaybackParamsHelper.ParamMask.Nothing;

                var dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                // Speed is read as a double; a negative value is allowed and is what going live
                // uses.
                ConvertParameter<double>(dictInputParams, "Speed", ref _speed,
                    PlaybackParamsHelper.ParamMask.Speed, ParamsHelper.DoubleConvertion, unMaskToCheck, false);
                ConvertParameter<PlaybackParamsHelper.SeekType>(dictInputParams, "SeekType", ref _seekType,
                    PlaybackParamsHelper.ParamMask.SeekType, EnumsHelper.EnumConverter<PlaybackParamsHelper.SeekType>, unMaskToCheck, false);
                ConvertParameter<DateTime>(dictInputParams, "Time", ref _time,
                    PlaybackParamsHelper.ParamMask.Time, TimeConverter.FromString, unMaskToCheck, false);
                ConvertParameter<bool>(dictInputParams, "Blocking", ref _blocking,
                    PlaybackParamsHelper.ParamMask.Blocking, ParamsHelper.BoolConvertion, unMaskToCheck, false);
            }
            catch (Exception ex)
            {
                // An exception is only logged, and the values read before it keep their bits.
                Log.Log.Error("PlaybackParams.InitFromCommand", ex.Message);
            }
            return this;
        }
        #endregion

        #region outer method
        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey, T input,
            PlaybackParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
        {
            ParamsHelper.ConvertParameterTo<T>(dictInputParams, szKey, input, (uint)eCheckMask, _paramMask, converter);
        }


        /// <summary>
        /// Special function for convert Seek type and value to a string 
        /// according to Sdk Meta Channel Document
        /// It's a special function thus doesn't fit to ConvertParameterTo function
        /// </summary>
        /// <param name="seek">the Seek enumerator type</param>
        /// <returns>a string in the format of sdk meta channel</returns>
        public static string SeekConvertorTo(PlaybackParamsHelper.SeekType seek)
        {
            return EnumsHelper.GetDescription(seek);
        }

        /// <summary>
        /// Fill the command object sets field dictionary from the class
        /// member fields according to the set parameters mask
        /// using ConvertParameterTo
        /// </summary>
        /// <param name="tCommand">the input-output of the command</param>
        /// <returns>this for building code</returns>
        public PlaybackParams ConvertToCommand(ref Command tCommand)
        {
            try
            {
                // The seek type is written as its Description text, for example "PrevSeq" for
                // SequencePrevious.
                ParamsHelper.ConvToString<PlaybackParamsHelper.SeekType> convSeekTo =
                    (x) => EnumsHelper.GetDescription(x);

                tCommand.ConvertToDictionary(Command.ParamsType.Input);
                var dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                ConvertParameterTo(dictInputParams, "Speed", _speed, PlaybackParamsHelper.ParamMask.Speed);

                ConvertParameterTo<PlaybackParamsHelper.SeekType>(dictInputParams, "SeekType", _seekType,
                                                                            PlaybackParamsHelper.ParamMask.SeekType, convSeekTo);
                ConvertParameterTo(dictInputParams, "Time", _time,
                                        PlaybackParamsHelper.ParamMask.Time, TimeConverter.ToMilisecString);
                // Blocking needs its own converter to string, while Speed uses the default one.
                ConvertParameterTo<bool>(dictInputParams, "Blocking", _blocking,
                                        PlaybackParamsHelper.ParamMask.Blocking, ParamsHelper.BoolConvertionTo);
                // The values set above reach the command only once the dictionary is written back.
                tCommand.ConvertFromDictionary(Command.ParamsType.Input);
            }
            catch (Exception ex)
            {
                Log.Log.Error("PlaybackParams.ConvertToCommand", ex.Message);
            }

            return this;
        }


        #endregion

        #region helper methods
        private void SetField<T>(ref T tToSet, ref T tField, PlaybackParamsHelper.ParamMask tCheckMask,
            ref uint tSetMask, ParamsHelper.CopyMethod<T> copyFunc = null)
        {
            // The check uses the mask of the object SetField is called on, which in
            // InitFromAnother is the source object.
            ParamsHelper.SetField<T>(ref tToSet, ref tField, ParamMask, (uint)tCheckMask,
                ref tSetMask, copyFunc);
        }
        /// <summary>
        /// Initialize all field members in the class from another PlaybackParams
        /// not overwriting fields that aren't marked
        /// using SetField for each filed member
        /// </summary>
        /// <param name="tAnother">the another params for copy</param>
        /// <returns>this for building code</returns>
        public PlaybackParams InitFromAnother(PlaybackParams tAnother)
        {
            // SetField is called on tAnother, so its mask decides which fields are copied; fields
            // not set there keep this object's values, and copied fields have their bits added to
            // this object's mask.
            tAnother.SetField(ref _speed, ref tAnother._speed, PlaybackParamsHelper.ParamMask.Speed, ref _paramMask);
            tAnother.SetField(ref _seekType, ref tAnother._seekType, PlaybackParamsHelper.ParamMask.SeekType, ref _paramMask);
            tAnother.SetField(ref _time, ref tAnother._time, PlaybackParamsHelper.ParamMask.Time, ref _paramMask);
            tAnother.SetField(ref _blocking, ref tAnother._blocking, PlaybackParamsHelper.ParamMask.Blocking, ref _paramMask);
            return this;
        }

        #region comparing methods

        /// <summary>
        /// Generic comparing wrapper supports a filter of the compare method
        /// </summary>
        /// <typeparam name="T">the field member type</typeparam>
        /// <param name="nResult">compare result, 0 for equals less than 0 for less and greater than 0 for greater</param>
        /// <param name="first">first operand from current class instance</param>
        /// <param name="second"> second object for compare method</param>
        /// <param name="func">a delegate to the compare method using this wrapper compare function must be a delegate of protptype ParamsHelper.CompareFunc</param>
        /// <param name="unMaskToCheck"> mask for filtering the compared attribute</param>
        /// <param name="tMask">specific member mask checked against unMaskToCheck</param>
        private void CompareCheck<T>(ref int nResult, T first, T second, ParamsHelper.CompareFunc<T> func,
             uint unMaskToCheck, PlaybackParamsHelper.ParamMask tMask)
        {
            ParamsHelper.CompareCheck<T>(ref nResult, first, second, func, unMaskToCheck, (uint)tMask);
        }

        /// <summary>
        /// functions for compare two enum object order check for less or greater
        /// byte value is compared using substraction to result target
        /// </summary>
        /// <param name="nResult">compare result, 0 for equals less than 0 for less and greater than 0 for greater</param>
        /// <param name="first">first operand</param>
        /// <param name="second">second operand</param>
        private static void CompareSeekE(ref int nResult, PlaybackParamsHelper.SeekType first,
            PlaybackParamsHelper.SeekType second)
        {
            // Seek types compare by their numeric order in the enum, so reordering the members
            // changes the result.
            Math.CompareE(ref nResult, (int)first, (int)second);
        }

        /// <summary>
        /// functions for compare two boolean object order check for less or great is assume that true is greater than false
        /// no matter if is true value is greater than one 
        /// </summary>
        /// <param name="nResult">compare result, 0 for equals less than 0 for less and greater than 0 for greater</param>
        /// <param name="first">first operand</param>
        /// <param name="second">second operand</param>
        private static void CompareBoolE(ref int nResult, bool first, bool second)
        {
            // true good false bad
            if (first == second)
            {
                nResult = 0;
                return;
            }

            // True is counted as smaller than false, so a blocking set sorts before a non-blocking
            // one.
            if (first == true)
            {
                nResult = -1;
            }
            else
            {
                nResult = 1;
            }
        }


        /// <summary>
        /// Generic compare method using ICompare interface implement
        /// </summary>
        /// <param name="other">another object to compare the current objet with</param>
        /// <param name="unMaskToCheck"> mask for filtering the compared attribute</param>
        /// <returns>0 for equals less than 0 for less and greater than 0 for greater</returns>
        public int CompareTo(PlaybackParams other, uint unMaskToCheck)
        {
            // A null other counts as smaller than this one, which also covers CompareTo(Object)
            // given an object of another type.
            if (other == null)
            {
                return 1;
            }

            //may be false negative due to number approximated calculation
            int nResult = 0;//equals status

            try
            {
                //hmmm.. is it readable? short hand for conversion
                ParamsHelper.CompareFunc<double> compareDoubleE = (ref int result, double first, double second) =>
                    Math.CompareE(ref result, first, second, 1e-1);//the accuracy for double is exaggerated


                // The order of these checks sets priority: the first field that differs gives the
                // result, and the later fields are not reached.
                CompareCheck(ref nResult, Speed, other.Speed, compareDoubleE, unMaskToCheck, PlaybackParamsHelper.ParamMask.Speed);
                CompareCheck<PlaybackParamsHelper.SeekType>(ref nResult, SeekType, other.SeekType, CompareSeekE, unMaskToCheck, PlaybackParamsHelper.ParamMask.SeekType);
                CompareCheck(ref nResult, Time, other.Time, Math.CompareE, unMaskToCheck, PlaybackParamsHelper.ParamMask.Time);
                CompareCheck(ref nResult, Blocking, other.Blocking, CompareBoolE, unMaskToCheck, PlaybackParamsHelper.ParamMask.Blocking);
            }
            // early out of comparation indicator
            catch (EndOfComparationException)
            {

            }

            return nResult;
        }

        /// <summary>
        /// Generic compare method using ICompare interface implement
        /// </summary>
        /// <param name="other">another object to compare the current objet with</param>
        /// <returns>0 for equals less than 0 for less and greater than 0 for greater</returns>
        public int CompareTo(PlaybackParams other)
        {
            return CompareTo(other, (uint)PlaybackParamsHelper.ParamMask.All);
        }

        /// <summary>
        /// Generic compare method using ICompare interface implement
        /// </summary>
        /// <param name="obj">another object to compare the current objet with</param>
        /// <returns>0 for equals less than 0 for less and greater than 0 for greater</returns>
        public int CompareTo(Object obj)
        {
            return CompareTo(obj as PlaybackParams);
        }
        #endregion

        /// <summary>
        /// copy this class
        /// </summary>
        /// <returns>new instanse of this class with the same parameters</returns>
        public Object Clone()
        {
            // MemberwiseClone copies every field and the mask; all fields here are value types, so
            // the copy shares no state with the original.
            PlaybackParams result = (PlaybackParams)MemberwiseClone();
            return result;
        }

        /// <summary>
        /// a wrapper for checking the paramMask
        /// </summary>
        /// <param name="tMask">the specific bit to check</param>
        /// <returns>true if value there in _paramMask</returns>
        public bool CheckForMask(PlaybackParamsHelper.ParamMask tMask)
        {
            // All bits in tMask must be set for this to return true.
            return (ParamMask & (uint)tMask) == (uint)tMask;
        }
        #endregion
    }
    #endregion
}
