/*
 * Holds the camera id for an outputs-and-events request and records in a bit mask whether it was
 * supplied. The id comes from the CameraId setter, which sets its bit, or from a Command's input
 * dictionary via InitFromCommand and ParamsHelper. CheckOutputsAndEventsParams compares a required
 * mask with the collected one and returns an ErrorCodes value.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Mobile.Common;
using VideoOS.Platform.Mobile.MetaChannel;
using VideoOS.Platform.Mobile.Utilities;

namespace VideoOS.Platform.Mobile.VideoChannel.Params
{
    public class OutputsEventsParamsHelper
    {
        public enum ParamMask : uint
        {
            Nothing = 0x00,
            [Description("CameraId")] CameraId = 0x01,

            All = CameraId
        }
    }

    public class OutputsEventsParams
    {
        private Guid _cameraId;

        /// <summary>
        /// Holds the CameraId bit once the id is set or parsed.
        /// </summary>
        private uint _paramMask;

        public Guid CameraId
        {
            get { return _cameraId; }
            set { _cameraId = value; _paramMask |= (uint)OutputsEventsParamsHelper.ParamMask.CameraId; }
        }

        public OutputsEventsParams()
        {
            InternalInit();
        }

        public OutputsEventsParams(Command tCommand, uint unMaskToCheck = (uint)OutputsEventsParamsHelper.ParamMask.CameraId)
        {
            InternalInit();
            InitFromCommand(tCommand, unMaskToCheck);
        }

        private void InternalInit()
        {
            _paramMask = (uint)OutputsEventsParamsHelper.ParamMask.Nothing;
            _cameraId = Guid.Empty;
        }

        public OutputsEventsParams InitFromCommand(Command tCommand, uint unMaskToCheck = (uint)OutputsEventsParamsHelper.ParamMask.CameraId)
        {
            try
            {
                // Empty text maps to Guid.Empty; other text goes to new Guid, which throws on a
                // malformed value.
                ParamsHelper.Convertion<Guid> StringToGuid = (string x) => x != string.Empty ? new Guid(x) : Guid.Empty;

                // The mask is cleared before parsing, but _cameraId keeps its previous value until
                // a conversion writes it.
                _paramMask = (uint)OutputsEventsParamsHelper.ParamMask.Nothing;
                Dictionary<string, string> dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                ConvertParameter(dictInputParams, "CameraId", ref _cameraId, OutputsEventsParamsHelper.ParamMask.CameraId,
                                 StringToGuid, unMaskToCheck, false);

            }
            catch (Exception exp)
            {
                // Exceptions are reported under this tag rather than propagated, and the instance
                // is returned as it stands.
                EnvironmentManager.Instance.ExceptionHandler("OutputsParams.InitFromCommand", exp);
            }
            return this;
        }

        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, OutputsEventsParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            // The mask goes by ref so the helper can update this instance's mask.
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck,
                                          ref _paramMask, bLog);
        }

        public ErrorCodes CheckOutputsAndEventsParams(uint tMaskToCheck)
        {
            // Maps a mask bit to its Description text for the checker.
            ParamsHelper.GetDescripton getDescFunc =
                (x) => EnumsHelper.GetDescription((OutputsEventsParamsHelper.ParamMask)x);

            return ParamsHelper.CheckParams(tMaskToCheck, _paramMask, getDescFunc);
        }
    }
}
