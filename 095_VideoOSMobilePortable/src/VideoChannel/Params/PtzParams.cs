/*
 * Holds the parameters of a PTZ request and moves them between a Command's input dictionary, other
 * instances and comparisons. A bit mask records which fields carry a value: each property setter
 * ORs in its bit, and the conversion helpers receive the mask by ref. InitFromCommand clears the
 * mask before reading, and ConvertToCommand and InitFromAnother pass it along when writing or
 * copying. CompareTo walks the fields in a fixed order. The mask, rather than the field values, is
 * what marks a field as set.
 */
using System;
using VideoOS.Mobile.Portable.MetaChannel;

using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using static VideoOS.Mobile.Portable.Utilities.ParamsHelper;
using static VideoOS.Mobile.Portable.Utilities.EnumsHelper;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    public class PtzParams : ICloneable, IComparable<PtzParams>, IComparable
    {
        /// <summary>
        /// Flags naming the fields that were assigned. Setters only OR bits in, and within this
        /// class the mask is reset only by InternalInit and InitFromCommand.
        /// </summary>
        uint _paramMask;
        PtzParamsHelper.PtzMoveTypes _ptzMoveType;
        PtzParamsHelper.PtzMoves _ptzMove;
        /// <summary>
        /// Null until set, and Clone shares this reference with the copy instead of duplicating the
        /// gesture.
        /// </summary>
        PtzParamsHelper.PtzGestureMove _ptzGestureMove = null;
        string _ptzPreset;
        Guid _cameraId;

        public PtzParamsHelper.PtzMoveTypes PtzMoveType
        {
            get { return _ptzMoveType; }
            // Assigning marks the field as set even when the value equals the default, so
            // CheckForMask reports it from then on.
            set { _ptzMoveType = value; _paramMask |= (uint)PtzParamsHelper.ParamMask.PtzMoveType; }
        }
        public PtzParamsHelper.PtzMoves PtzMove
        {
            get { return _ptzMove; }
            set { _ptzMove = value; _paramMask |= (uint)PtzParamsHelper.ParamMask.PtzMove; }
        }
        public PtzParamsHelper.PtzGestureMove PtzGestureMove
        {
            get { return _ptzGestureMove; }
            set{ _ptzGestureMove = value; _paramMask |= (uint)PtzParamsHelper.ParamMask.PtzGestureMove; }
        }
        public string PtzPreset
        {
            get { return _ptzPreset; }
            set { _ptzPreset = value; _paramMask |= (uint)PtzParamsHelper.ParamMask.PtzPreset; }
        }
        public Guid CameraId
        {
            get { return _cameraId; }
            set { _cameraId = value; _paramMask |= (uint)PtzParamsHelper.ParamMask.CameraId; }
        }
        /// <summary>
        /// Read-only from outside; callers change it only by assigning properties or through the
        /// Init methods.
        /// </summary>
        public uint ParamMask
        {
            get { return _paramMask; }
        }
        public PtzParams()
        {
            InternalInit();
        }
        /// <summary>
        /// Defaults are applied first, so every field holds a defined value before the command is
        /// converted.
        /// </summary>
        public PtzParams(Command tCommand, uint unMaskToCheck = 31u)
        {
            InternalInit();
            InitFromCommand(tCommand, unMaskToCheck);
        }
		/// <summary>
		/// Resets the mask to empty, the move type to Step, the move to Unknown and the gesture to
		/// null; the preset and camera id are left untouched here.
		/// </summary>
		private void InternalInit()
		{
			_paramMask = (uint)PtzParamsHelper.ParamMask.Nothing;
            _ptzMoveType = PtzParamsHelper.PtzMoveTypes.Step;
            _ptzMove = PtzParamsHelper.PtzMoves.Unknown;
            _ptzGestureMove = null;

        }
        
        /// <summary>
        /// Thin wrapper that passes this instance's mask by ref to the shared helper, together with
        /// the bit that belongs to this key.
        /// </summary>
        private void ConvertParameter<T>(System.Collections.Generic.Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, PtzParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog=true)
        {
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }
        /// <summary>
        /// Multi-key variant: the required and optional key lists go to the helper for values built
        /// from several dictionary entries, such as the gesture move.
        /// </summary>
        private void ConvertParameter<T>(System.Collections.Generic.Dictionary<string, string> dictInputParams, string[] requiredSzKeys, string[] optionalSzKeys, ref T tOutput, PtzParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertions<T> convFunc, uint unMaskToCheck, bool bLog=true)
        {
            ParamsHelper.ConvertParameter(dictInputParams, requiredSzKeys, optionalSzKeys, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }

        /// <summary>
        /// Returns PTZ parameters from give command.
        /// </summary>
        /// <param name="tCommand">Command to translate</param>
        public PtzParams InitFromCommand(Command tCommand, uint unMaskToCheck = 31u)
        {
            try
            {
                ParamsHelper.Convertion<string> convString = (x) => { return x; };


                // Only the mask is cleared; field values from earlier calls stay in place but are
                // no longer marked as set.
                _paramMask = (uint)PtzParamsHelper.ParamMask.Nothing;
                System.Collections.Generic.Dictionary<string, string> dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);
                // Logging is off for every key, and both the move type and the gesture move read
                // the same "Type" entry.
                ConvertParameter(dictInputParams, "Type", ref _ptzMoveType, PtzParamsHelper.ParamMask.PtzMoveType, EnumsHelper.EnumConverter<PtzParamsHelper.PtzMoveTypes>, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "PtzMove", ref _ptzMove, PtzParamsHelper.ParamMask.PtzMove, EnumsHelper.EnumConverter<PtzParamsHelper.PtzMoves>, unMaskToCheck, false);
                ConvertParameter(dictInputParams, new string[]
                     {"Type", "GestureXPercent", "GestureYPercent"}, new string[]{"GestureDuration", "GestureTimeout"}, ref _ptzGestureMove, PtzParamsHelper.ParamMask.PtzGestureMove, PtzParamsHelper.PtzGestureMove.Converter<PtzParamsHelper.PtzGestureMove>, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "PtzPreset", ref _ptzPreset, PtzParamsHelper.ParamMask.PtzPreset, convString, unMaskToCheck, false);
                // An exception from any step jumps to the catch below, so parameters already
                // converted keep their values and later ones are skipped.
                ConvertParameter(dictInputParams, "CameraId", ref _cameraId, PtzParamsHelper.ParamMask.CameraId, GuidConvertion, unMaskToCheck, false);
            }
            catch (Exception x)
            {
                VideoOS.Mobile.Portable.Log.Logger.Instance.Log(VideoOS.Mobile.Portable.Log.LogContent.Error, "PtzParams.InitFromCommand", x.Message);
            }
            // Returns this in every case, including after a logged error, so calls can be chained.
            return this;
        }

		/// <summary>
		/// Passes the current mask so the helper can decide per key whether to write the field.
		/// </summary>
		private void ConvertParameterTo<T>(System.Collections.Generic.Dictionary<string, string> dictInputParams, string szKey, T input, PtzParamsHelper.ParamMask eCheckMask, ConvToString<T> converter = null)
		{
            ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)eCheckMask, _paramMask, converter);
		}

		private void ConvertParameterTo<T>(System.Collections.Generic.Dictionary<string, string> dictInputParams, string[] szKeys, T input, PtzParamsHelper.ParamMask eCheckMask, ConvToStrings<T> converter)
		{
            ParamsHelper.ConvertParameterTo(dictInputParams, szKeys, input, (uint)eCheckMask, _paramMask, converter);
		}

		public PtzParams ConvertToCommand(ref Command tCommand)
        {
            try
            {
                // Enums are written as their description strings rather than their numeric values.
                ConvToString<PtzParamsHelper.PtzMoves> convToMove = (x) => { return EnumsHelper.GetDescription(x); };
                ConvToString<PtzParamsHelper.PtzMoveTypes> convToMoveType = (x) => { return EnumsHelper.GetDescription(x); };
                // The command's dictionary is prepared before it is read, and
                // ConvertFromDictionary is called only after every key has been filled.
                tCommand.ConvertToDictionary(Command.ParamsType.Input);
                System.Collections.Generic.Dictionary<string, string> dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);
                // The move type is written whenever its field is marked as set in the mask.
                if (CheckForMask(PtzParamsHelper.ParamMask.PtzMoveType))
                    ConvertParameterTo(dictInputParams, "Type", _ptzMoveType, PtzParamsHelper.ParamMask.PtzMoveType, convToMoveType);
                // Unlike the move type, the remaining fields have no CheckForMask guard here and
                // rely on the helper receiving _paramMask.
                ConvertParameterTo(dictInputParams, "PtzMove", _ptzMove, PtzParamsHelper.ParamMask.PtzMove, convToMove);
                // The gesture move also writes the "Type" key, and it does so after the move type
                // has been written.
                ConvertParameterTo(dictInputParams,
                     new string[] { "Type", "GestureXPercent", "GestureYPercent", "GestureDuration", "GestureTimeout" },  _ptzGestureMove, PtzParamsHelper.ParamMask.PtzGestureMove , PtzParamsHelper.PtzGestureMove.Converter<PtzParamsHelper.PtzGestureMove>);
                ConvertParameterTo(dictInputParams, "PtzPreset", _ptzPreset, PtzParamsHelper.ParamMask.PtzPreset);
                ConvertParameterTo(dictInputParams, "CameraId", _cameraId, PtzParamsHelper.ParamMask.CameraId);
                tCommand.ConvertFromDictionary(Command.ParamsType.Input);
            }
            catch (Exception x)
            {
                VideoOS.Mobile.Portable.Log.Logger.Instance.Log(VideoOS.Mobile.Portable.Log.LogContent.Error, "PtzParams.ConvertToCommand", x.Message);
            }
            return this;
        }
		/// <summary>
		/// Runs on the source object, so the ParamMask used inside is the source's mask, while
		/// tSetMask is the target's.
		/// </summary>
		private void SetField<T>(ref T tToSet, ref T tField, PtzParamsHelper.ParamMask tCheckMask, ref uint tSetMask, CopyMethod<T> copyFunc = null)
		{
            ParamsHelper.SetField(ref tToSet, ref tField, ParamMask, (uint)tCheckMask, ref tSetMask, copyFunc);
		}

		/// <summary>
		/// Transfers values from another object
		/// </summary>
		/// <param name="tAnother">Another object to copy from</param>
		public PtzParams InitFromAnother(PtzParams tAnother)
        {
            // Called on tAnother, so tAnother's mask decides which fields are copied, and this
            // instance's mask is passed in to be updated.
            tAnother.SetField(ref _cameraId, ref tAnother._cameraId, PtzParamsHelper.ParamMask.CameraId, ref _paramMask);
            tAnother.SetField(ref _ptzMoveType, ref tAnother._ptzMoveType, PtzParamsHelper.ParamMask.PtzMoveType, ref _paramMask);
            tAnother.SetField(ref _ptzMove, ref tAnother._ptzMove, PtzParamsHelper.ParamMask.PtzMove, ref _paramMask);
            tAnother.SetField(ref _ptzGestureMove, ref tAnother._ptzGestureMove, PtzParamsHelper.ParamMask.PtzGestureMove, ref _paramMask);
            tAnother.SetField(ref _ptzPreset, ref tAnother._ptzPreset, PtzParamsHelper.ParamMask.PtzPreset, ref _paramMask);
            return this;
        }

		private void CompareCheck<T>(ref int nResult, T first, T second, ParamsHelper.CompareFunc<T> func, uint unMaskToCheck, PtzParamsHelper.ParamMask tMask)
		{
			ParamsHelper.CompareCheck(ref nResult, first, second, func, unMaskToCheck, (uint)tMask);
		}

		/// <summary>
		/// Compares fields in a fixed priority: camera id, move type, move, gesture, then preset,
		/// and the first nonzero result is returned. For example, with equal camera ids but move
		/// types Step and another value, the move type comparison decides and later fields are not
		/// examined.
		/// </summary>
		public int CompareTo(PtzParams other, uint unMaskToCheck)
        {
            // A null other always yields 1.
            if (other == null)
                return 1;
            int nRes = 0;
            CompareCheck(ref nRes, CameraId, other.CameraId, Utilities.Math.CompareE,  unMaskToCheck, PtzParamsHelper.ParamMask.CameraId);
            if (nRes != 0)
                return nRes;
            // Enums are cast to int so that their numeric values are compared.
            CompareCheck(ref nRes, (int)this.PtzMoveType, (int)other.PtzMoveType, Utilities.Math.CompareE,  unMaskToCheck, PtzParamsHelper.ParamMask.PtzMoveType);
            if (nRes != 0)
                return nRes;
            CompareCheck(ref nRes, (int)this.PtzMove, (int)other.PtzMove, Utilities.Math.CompareE, unMaskToCheck, PtzParamsHelper.ParamMask.PtzMove);
            if (nRes != 0)
                return nRes;
            CompareCheck(ref nRes, this.PtzGestureMove, other.PtzGestureMove, PtzParamsHelper.PtzGestureMove.Compare, unMaskToCheck, PtzParamsHelper.ParamMask.PtzGestureMove);
            if (nRes != 0)
                return nRes;
            CompareCheck(ref nRes, this.PtzPreset, other.PtzPreset, Utilities.Math.CompareE, unMaskToCheck, PtzParamsHelper.ParamMask.PtzPreset);
            return nRes;
        }
        /// <summary>
        /// Checks for a parameter mask if given parameter is set
        /// </summary>
        /// <param name="tMask">Parameter mask</param>
        /// <returns>True if set</returns>
        public bool CheckForMask(PtzParamsHelper.ParamMask tMask)
        {
            // Every bit of tMask must be set: with ParamMask 0b001 and tMask 0b011 the result is
            // false, and a zero tMask always gives true.
            return (ParamMask & (uint)tMask) == (uint)tMask;
        }
        public object Clone()
        {
            // Shallow copy: value fields and the mask are duplicated, while the preset string and
            // the gesture move object are shared with the clone.
            return this.MemberwiseClone();
        }
        public int CompareTo(PtzParams other)
        {
            // Uses the same default mask, 31u, as the constructor and InitFromCommand.
            return CompareTo(other, 31u);
        }
        public int CompareTo(object obj)
        {
            // Any object that is not a PtzParams becomes null through the as cast and therefore
            // compares as 1.
            return CompareTo(obj as PtzParams);
        }
    }
}
