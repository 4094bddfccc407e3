/*
 * Carries a single map identifier between a Command's input parameters and a Guid field, and
 * tracks in _paramMask whether it was supplied. It follows the LoginParams pattern: the setter and
 * InitFromCommand feed the mask, and ConvertToCommand writes through ParamsHelper with that mask.
 * Unlike LoginParams, the mask is tested locally by CheckForMask.
 */
using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using System;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    public class MapParamsHelper
    {
        /// <summary>
        /// MapId and GetMapItemParams share bit 0, so testing either one tests the other. All is
        /// just that bit, value 1.
        /// </summary>
        public enum ParamMask : uint
        {
            Nothing = 0,

            MapId = 1 << 0,

            GetMapItemParams = 1 << 0,

            All = MapId,
        }
    }

    public class MapParams
    {
        private uint _paramMask;
        /// <summary>
        /// Defaults to Guid.Empty, and because the mask starts at Nothing, that default is not
        /// treated as supplied.
        /// </summary>
        private Guid _mapId;

        public uint ParamMask => _paramMask;

        public Guid MapId { get { return _mapId; } set { _mapId = value; _paramMask |= (uint)MapParamsHelper.ParamMask.MapId; } }

        public MapParams()
        {
            InternalInit();
        }

        /// <summary>
        /// Unlike LoginParams, this constructor lets the caller choose the read mask, which
        /// defaults to All.
        /// </summary>
        public MapParams(Command tCommand, uint unMaskToCheck = (uint)MapParamsHelper.ParamMask.All)
        {
            InternalInit();
            InitFromCommand(tCommand, unMaskToCheck);
        }

        private void InternalInit()
        {
            _paramMask = (uint)MapParamsHelper.ParamMask.Nothing;
            _mapId = Guid.Empty;
        }

        private void ConvertParameter<T>(System.Collections.Generic.Dictionary<string, string> dictInputParams,
            string szKey, ref T tOutput,
            MapParamsHelper.ParamMask tSuccMask,
            ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            ParamsHelper.ConvertParameter<T>(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck,
                ref _paramMask, bLog);
        }

        public MapParams InitFromCommand(Command tCommand, uint unMaskToCheck = (uint)MapParamsHelper.ParamMask.All)
        {
            try
            {
                // Clearing the mask first drops any bit from an earlier setter or call, but _mapId
                // itself is not reset.
                _paramMask = (uint)MapParamsHelper.ParamMask.Nothing;

                var dictGetMapParams = tCommand.GetDictionary(Command.ParamsType.Input);

                // The final false turns logging off for this key in the helper call. No converter
                // is needed, since the Guid uses GuidConvertion.
                ConvertParameter<Guid>(dictGetMapParams,
                    "MapId",
                    ref _mapId, MapParamsHelper.ParamMask.MapId,
                    ParamsHelper.GuidConvertion, unMaskToCheck, false);

            }
            catch (System.Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "MapParams.InitFromCommand", ex.Message, null);
            }

            return this;
        }

        private void ConvertParameterTo<T>(System.Collections.Generic.Dictionary<string, string> dictInputParams, string szKey,
            T input, MapParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
        {
            ParamsHelper.ConvertParameterTo<T>(dictInputParams, szKey, input, (uint)eCheckMask, _paramMask, converter);
        }

        public MapParams ConvertToCommand(ref Command tCommand)
        {
            try
            {
                tCommand.ConvertToDictionary(Command.ParamsType.Input);

                var dictGetMapParams = tCommand.GetDictionary(Command.ParamsType.Input);

                // No converter is passed, so the null default goes to ParamsHelper.
                // ConvertFromDictionary below is skipped if this call throws.
                ConvertParameterTo<Guid>(dictGetMapParams,
                "MapId",
                _mapId, MapParamsHelper.ParamMask.MapId);

                tCommand.ConvertFromDictionary(Command.ParamsType.Input);
            }
            catch (System.Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "MapParams.ConvertToCommand", ex.Message, null);
            }

            return this;
        }

        /// <summary>
        /// Returns true only when every bit of tMask is set. For example, with mask 1 and tMask
        /// MapId (1), 1 &amp; 1 == 1 gives true, and tMask Nothing (0) always gives true.
        /// </summary>
        public bool CheckForMask(MapParamsHelper.ParamMask tMask)
        {
            return ((ParamMask & (uint)tMask) == (uint)tMask);
        }
    }
}
