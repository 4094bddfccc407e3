/*
 * Holds the parameters of a pan-tilt-zoom request, a move and a preset name, and moves them
 * between typed fields and a Command's input dictionary. A bitmask records which fields hold a
 * value. Each property setter ORs in the field's bit, and InitFromCommand clears the mask before
 * handing it by reference to ParamsHelper for each key it reads. ConvertToCommand passes the
 * current mask to ParamsHelper with each field, and CheckForMask tests it.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Enums;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.VideoChannel
{
    public class PtzParams
    {
        /// <summary>
        /// Bits of PtzParamsHelper.ParamMask for fields that have been set. Setters only add bits,
        /// so the mask is cleared only by InternalInit and InitFromCommand.
        /// </summary>
        private UInt32 _paramMask;
        private PtzParamsHelper.PtzMoves _ptzMove;
        private string _ptzPreset;

        public PtzParamsHelper.PtzMoves PtzMove
        {
            get { return _ptzMove; }
            set
            {
                _ptzMove = value;

                _paramMask |= (uint)PtzParamsHelper.ParamMask.PtzMove;
            }
        }
        public string PtzPreset
        {
            get { return _ptzPreset; }
            set
            {
                _ptzPreset = value;

                _paramMask |= (uint)PtzParamsHelper.ParamMask.PtzPreset;
            }
        }

        public UInt32 ParamMask
        {
            get { return _paramMask; }
        }

        public PtzParams()
        {
            InternalInit();
        }
        /// <summary>
        /// Builds the default state first, then fills it from tCommand, passing the default
        /// unMaskToCheck on unchanged.
        /// </summary>
        public PtzParams(Command tCommand, UInt32 unMaskToCheck = 3u)
        {
            InternalInit();

            InitFromCommand(tCommand, unMaskToCheck);
        }

        #region Private Methods
        /// <summary>
        /// Leaves _ptzPreset at null, so an unset preset has neither a value nor a mask bit.
        /// </summary>
        private void InternalInit()
        {
            _paramMask = (uint)PtzParamsHelper.ParamMask.Nothing;
            _ptzMove = PtzParamsHelper.PtzMoves.Unknown;
        }

        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, PtzParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc, UInt32 unMaskToCheck, bool bLog = true)
        {
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (UInt32)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }
        #endregion
        #region Convert TO/FROM Map

        /// <summary>
        /// Reading starts from an empty mask, so values from an earlier call stay in the fields but
        /// lose their bits. Both keys are read with logging turned off. If an exception reaches the
        /// catch, its message is logged, any key not yet read is skipped, and the instance is still
        /// returned for chaining.
        /// </summary>
        public PtzParams InitFromCommand(Command tCommand, UInt32 unMaskToCheck = 3u)
        {
            try
            {
                // Identity conversion that keeps the preset as the raw dictionary string.
                ParamsHelper.Convertion<string> conversionMethod = (string x) => x as string;

                _paramMask = (uint)PtzParamsHelper.ParamMask.Nothing;

                Dictionary<string, string> inputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                ConvertParameter(inputParams, "PtzMove", ref _ptzMove, PtzParamsHelper.ParamMask.PtzMove, EnumsHelper.EnumConverter<PtzParamsHelper.PtzMoves>, unMaskToCheck, (false));

                ConvertParameter(inputParams, "PtzPreset", ref _ptzPreset, PtzParamsHelper.ParamMask.PtzPreset, conversionMethod, unMaskToCheck, (false));

            }
            catch (Exception ex)
            {
                Log.Log.Error("PtzParams.InitFromCommand", ex.Message);
            }

            return this;
        }


        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey, T input, PtzParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
        {
            ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (UInt32)eCheckMask, _paramMask, converter);
        }

        /// <summary>
        /// The Command is asked to build its input dictionary before it is fetched and filled, and
        /// to convert back from it afterwards. The move is written as its enum description text,
        /// and the preset is written with no converter.
        /// </summary>
        public PtzParams ConvertToCommand(ref Command tCommand)
        {
            try
            {
                ParamsHelper.ConvToString<PtzParamsHelper.PtzMoves> strConv = x => EnumsHelper.GetDescription(x);

                tCommand.ConvertToDictionary(Command.ParamsType.Input);

                Dictionary<string, string> inputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                ConvertParameterTo(inputParams, "PtzMove", _ptzMove, PtzParamsHelper.ParamMask.PtzMove, strConv);

                ConvertParameterTo(inputParams, "PtzPreset", _ptzPreset, PtzParamsHelper.ParamMask.PtzPreset);

                tCommand.ConvertFromDictionary(Command.ParamsType.Input);

            }
            catch (Exception ex)
            {
                Log.Log.Error("PtzParams.ConvertToCommand", ex.Message);
            }
            return this;
        }
        #endregion
        #region General Functions

        /// <summary>
        /// Returns true only when every bit of tMask is set, so a mask holding just the move bit
        /// fails a test for move and preset together.
        /// </summary>
        public bool CheckForMask(PtzParamsHelper.ParamMask tMask)
        {
            return (ParamMask & (UInt32)tMask) == (UInt32)tMask;
        }

        #endregion
    }

}
