/*
 * Carries a PTZ move direction and a preset name with a bit mask of which were supplied, and
 * converts them both ways against a Command's input parameters. InitFromCommand clears the mask
 * and parses each key through ParamsHelper; ConvertToCommand writes the fields back, the move as
 * its Description text. CheckForMask tests the collected mask, and every conversion failure goes
 * to the environment's exception handler while the instance is still returned.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Mobile.Common;
using VideoOS.Platform.Mobile.Utilities;
using VideoOS.Platform.Mobile.MetaChannel;
using VideoOS.Platform.Mobile.VideoChannel.Responses;

namespace VideoOS.Platform.Mobile.VideoChannel.Params
{
    public class PtzParamsHelper
    {
        public enum PtzMoves
        {
            Unknown = 0,
            [Description("Up")] Up = 1,
            [Description("Down")] Down = 2,
            [Description("Left")] Left = 3,
            [Description("Right")] Right = 4,
            [Description("UpLeft")] UpLeft = 5,
            [Description("UpRight")] UpRight = 6,
            [Description("DownLeft")] DownLeft = 7,
            [Description("DownRight")] DownRight = 8,
            [Description("ZoomIn")] ZoomIn = 9,
            [Description("ZoomOut")] ZoomOut = 10,
            [Description("Home")] Home = 11,
        }

        public enum ParamMask : uint
        {
            Nothing = 0x00,
            PtzMove = 0x01,
            PtzPreset = 0x02,
            All = PtzMove | PtzPreset,
        }

    }

    public class PtzParams
    {
        private uint _paramMask;

        private PtzParamsHelper.PtzMoves _ptzMove;
        public PtzParamsHelper.PtzMoves PtzMove
        {
            get { return _ptzMove; }
            // The setters set their mask bit even when the assigned value equals the current one.
            set { _ptzMove = value; _paramMask |= (uint)PtzParamsHelper.ParamMask.PtzMove; }
        }

        /// <summary>
        /// Not set by InternalInit, so it stays null until assigned or parsed.
        /// </summary>
        private string _ptzPreset;
        public string PtzPreset
        {
            get { return _ptzPreset; }
            set { _ptzPreset = value; _paramMask |= (uint)PtzParamsHelper.ParamMask.PtzPreset; }
        }
        
        public uint ParamMask
        {
            get { return _paramMask; }
        }


        public PtzParams()
        {
            InternalInit();
        }

        /// <summary>
        /// Unlike the other parameter classes, the default check mask here covers both fields.
        /// </summary>
        public PtzParams(Command tCommand, uint unMaskToCheck = (uint)PtzParamsHelper.ParamMask.All)
        {
            InternalInit();
            InitFromCommand(tCommand, unMaskToCheck);
        }

        private void InternalInit()
        {
            _paramMask = (uint)PtzParamsHelper.ParamMask.Nothing;
            _ptzMove = PtzParamsHelper.PtzMoves.Unknown;
        }

        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, PtzParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck,
                                          ref _paramMask, bLog);
        }

        public PtzParams InitFromCommand(Command tCommand, uint unMaskToCheck = (uint)PtzParamsHelper.ParamMask.All)
        {
            try
            {
                // Identity conversion: the preset text is stored as given.
                ParamsHelper.Convertion<string> StringToString = (string x) => x;

                // Only the mask is cleared; the previous move and preset remain until a conversion
                // writes them.
                _paramMask = (uint)PtzParamsHelper.ParamMask.Nothing;
                Dictionary<string, string> dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                ConvertParameter(dictInputParams, "PtzMove", ref _ptzMove, PtzParamsHelper.ParamMask.PtzMove,
                                 EnumsHelper.EnumConverter<PtzParamsHelper.PtzMoves>, unMaskToCheck, false);

                ConvertParameter(dictInputParams, "PtzPreset", ref _ptzPreset, PtzParamsHelper.ParamMask.PtzPreset,
                                 StringToString, unMaskToCheck, false);
            }
            catch (Exception exp)
            {
                EnvironmentManager.Instance.ExceptionHandler("PtzParams.InitFromCommand", exp);
            }
            return this;
        }

        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey, T input, PtzParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
        {
            // The current mask is passed by value, so the helper reads it but cannot change it.
            ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)eCheckMask, _paramMask, converter);
        }

        public PtzParams ConvertToCommand(ref Command tCommand)
        {
            try
            {
                // Writes the move as its Description text, e.g. ZoomIn as "ZoomIn", not as the
                // number 9.
                ParamsHelper.ConvToString<PtzParamsHelper.PtzMoves> ptzMoveConv =
                    x => EnumsHelper.GetDescription(x);

                // The input parameters are moved into dictionary form before the writes and
                // converted back afterwards, so both entries land in the command together.
                tCommand.ConvertToDictionary(Command.ParamsType.Input);
                Dictionary<string, string> dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                ConvertParameterTo(dictInputParams, "PtzMove", _ptzMove, PtzParamsHelper.ParamMask.PtzMove, ptzMoveConv);
                // No converter is given, so the helper receives null for the preset.
                ConvertParameterTo(dictInputParams, "PtzPreset", _ptzPreset, PtzParamsHelper.ParamMask.PtzPreset);

                tCommand.ConvertFromDictionary(Command.ParamsType.Input);
            }
            catch (Exception exp)
            {
                EnvironmentManager.Instance.ExceptionHandler("PtzParams.ConvertToCommand", exp);
            }
            return this;
        }

        public bool CheckForMask(PtzParamsHelper.ParamMask tMask)
        {
            // True only when every bit of tMask is set: mask 0x01 with All (0x03) gives 0x01,
            // which differs from 0x03, so false; Nothing always gives true.
            return ((ParamMask & (uint)tMask) == (uint)tMask);

        }

    }
}
