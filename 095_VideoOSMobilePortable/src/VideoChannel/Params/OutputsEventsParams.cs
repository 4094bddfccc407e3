using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using Logger = VideoOS.Mobile.Portable.Log.Logger;
using LogContent = VideoOS.Mobile.Portable.Log.LogContent;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// Class to extract and compose outputs and events parameters.
    /// </summary>
    public class OutputsEventsParamsHelper
    {
        /// <summary>
        /// Marks which parameters has been set.
        /// </summary>
        public enum ParamMask : uint
        {
            /// <summary>Flags is set when CameraId property has been set</summary>
            [Description("CameraId")] CameraId = 0x0001,

            /// <summary>No property has been set</summary>
            Nothing = 0,

            /// <summary>Combination of all properties explicitly set</summary>
            All = CameraId,
        }
    }

    /// <summary>
    /// Class to extract and compose outputs and events parameters.
    /// </summary>
    public class OutputsEventsParams
    {
        private Guid _cameraId;
        /// <summary>
        /// Holds OutputsEventsParamsHelper.ParamMask bits; CameraId is the only bit defined.
        /// </summary>
        private uint _paramMask;

        /// <summary>
        /// SourceId - camera id, for the events are requested
        /// </summary>
        public Guid CameraId { get { return _cameraId; } set { _cameraId = value; _paramMask |= (uint)OutputsEventsParamsHelper.ParamMask.CameraId; } }

        /// <summary>
        /// Constructor without initialization of parameters
        /// </summary>
        public OutputsEventsParams()
        {
            InternalInit();
        }
        /// <summary>
        /// Constructor with Initialization of parameters using command
        /// </summary>
        /// <param name="tCommand"></param>
        /// <param name="unMaskToCheck"></param>
        public OutputsEventsParams(Command tCommand, uint unMaskToCheck = (uint)OutputsEventsParamsHelper.ParamMask.CameraId)
        {
            // Errors while parsing are logged inside InitFromCommand and are not thrown, so use
            // CheckOutputsAndEventsParams to confirm CameraId was read.
            InternalInit();
            InitFromCommand(tCommand, unMaskToCheck);
        }

        private void InternalInit()
        {
            _paramMask = 0;
            // The CameraId backing field is assigned directly, so the field starts empty without
            // setting its present bit.
            _cameraId = Guid.Empty;
        }

        /// <summary>
        /// Should obsolete content of this class and fill it with content of given <paramref name="tCommand"/>
        /// </summary>
        /// <param name="tCommand"></param>
        /// <param name="unMaskToCheck"></param>
        public OutputsEventsParams InitFromCommand(Command tCommand, uint unMaskToCheck = 1)
        {
            try
            {
                // An empty value maps to Guid.Empty; malformed text throws and is logged by the
                // catch below.
                ParamsHelper.Convertion<Guid> guidConvertor = (x) =>
                {
                    if (x != string.Empty)
                        return new Guid(x);
                    return Guid.Empty;
                };
                // The mask is reset so that a reused instance reports only what this command
                // contains; the old _cameraId value is left as it was.
                _paramMask = 0;

                var inputParams = tCommand.GetDictionary(Command.ParamsType.Input);
                // Convert CameraId Parameter
                ConvertParameter(inputParams, "CameraId", ref _cameraId, OutputsEventsParamsHelper.ParamMask.CameraId, guidConvertor, unMaskToCheck, false);
            }
            catch (Exception exc)
            {
                Logger.Instance.Log(LogContent.Error, "OutputsEventsParams.InitFromCommand", exc.Message);
            }
            return this;
        }

        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, OutputsEventsParamsHelper.ParamMask tSuccMask,
                                            ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }

        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey, T input,
                                            OutputsEventsParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
        {
            ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)eCheckMask, _paramMask, converter);
        }
        /// <summary>
        /// Should convert any valid param from set class into given <paramref name="tCommand"/>
        /// </summary>
        /// <param name="tCommand"></param>
        public OutputsEventsParams ConvertToCommand(ref Command tCommand)
        {
            try
            {
                // The dictionary must be built before it is filled, and written back afterwards,
                // or the command keeps its previous parameters.
                tCommand.ConvertToDictionary(Command.ParamsType.Input);
                var inputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                // CameraId is written only when its bit is set in _paramMask.
                ConvertParameterTo(inputParams, "CameraId", _cameraId, OutputsEventsParamsHelper.ParamMask.CameraId);

                tCommand.ConvertFromDictionary(Command.ParamsType.Input);
            }
            catch (Exception exc)
            {
                Logger.Instance.Log(LogContent.Error, "OutputsEventsParams.ConvertToCommand", exc.Message);
            }
            return this;
        }
        /// <summary>
        /// Validate all parameters according given mask are presented
        /// (mask is OR'ing bits of the parameters to check)
        /// </summary>
        /// <param name="tMaskToCheck"></param>
        /// <returns></returns>
        public ErrorCodes CheckOutputsAndEventsParams(uint tMaskToCheck)
        {
            // For example, a mask of 1 checks CameraId against the bits that are set.
            return ParamsHelper.CheckParams(tMaskToCheck, _paramMask);
        }
    }
}
