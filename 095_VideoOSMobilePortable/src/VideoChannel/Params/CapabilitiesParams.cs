/*
 * Carries the item addressed by a capabilities request: one Guid reachable as both ItemId and
 * CameraId, an ItemKind string, and a bit mask of which of them were supplied. The constructor
 * that takes a Command reads these values from its input dictionary. ConvertToCommand writes them
 * back, and CheckCapabilitiesParams passes a required mask together with the current mask to
 * ParamsHelper.CheckParams to get an ErrorCodes result. CapabilitiesParamsHelper.ParamMask defines
 * the three bits.
 */
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using System;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
    {
    public class CapabilitiesParamsHelper
        {
        #region Declarations

        public enum ParamMask : uint
            {
            Nothing = 0x00,
            CameraId = 1 << 0,
            ItemId = 1 << 1,
            ItemKind = 1 << 2,
            /// <summary>
            /// Has the same value as ItemId, so checking against RequestMandatory tests only the
            /// ItemId bit.
            /// </summary>
            RequestMandatory = ItemId,
            /// <summary>
            /// Equals 1 | 2 | 4 = 7, covering all three fields.
            /// </summary>
            All = CameraId | ItemId | ItemKind
            }

        #endregion
        }
    public class CapabilitiesParams : IDefineKind
        {
        private string _itemKind;
        private uint _paramMask;
        private Guid _itemId = Guid.Empty;
        public CapabilitiesParams(Command command, uint unMask = (uint)CapabilitiesParamsHelper.ParamMask.All)
            {
            InternalInit();

            InitFromCommand(command, unMask);
            }

        public CapabilitiesParams()
            {
            InternalInit();
            }

        private void InternalInit()
            {
            _paramMask = 0;
            }
        /// <summary>
        /// Setting the id marks both the ItemId and the CameraId bits, so ConvertToCommand later
        /// writes the value under both keys.
        /// </summary>
        public Guid ItemId
            {
            get
                {
                return _itemId;
                }
            set
                {
                _itemId = value;
                _paramMask |= (uint)CapabilitiesParamsHelper.ParamMask.ItemId;
                _paramMask |= (uint)CapabilitiesParamsHelper.ParamMask.CameraId;
                }
            }

        /// <summary>
        /// An alias with no storage of its own: reads and writes go through ItemId, and setting it
        /// also marks both bits.
        /// </summary>
        public Guid CameraId
            {
            get
                {
                return ItemId;
                }

            set
                {
                ItemId = value;
                }
            }


        public string ItemKind
            {
            get
                {
                return _itemKind;
                }
            set
                {
                _itemKind = value;
                _paramMask |= (uint)CapabilitiesParamsHelper.ParamMask.ItemKind;
                }
            }

        /// <summary>
        /// Private and called only from the Command constructor after InternalInit. It clears the
        /// mask and then fills the fields from the input dictionary.
        /// </summary>
        private void InitFromCommand(Command command, uint unMask = (uint)CapabilitiesParamsHelper.ParamMask.All)
            {
            try
                {
                _paramMask = 0;
                var dictInputParams = command.GetDictionary(Command.ParamsType.Input);

                // The "CameraId" key is read first, into the shared id field, with the combined
                // CameraId | ItemId bits and logging turned off.
                ParamsHelper.ConvertParameter(dictInputParams, "CameraId", ref _itemId, (uint)(CapabilitiesParamsHelper.ParamMask.CameraId | CapabilitiesParamsHelper.ParamMask.ItemId), ParamsHelper.GuidConvertion, unMask, ref _paramMask, false);
                // The "ItemId" key is read second into the same field, so when both keys are
                // present and accepted, the ItemId value is the one kept.
                ParamsHelper.ConvertParameter(dictInputParams, "ItemId", ref _itemId, (uint)CapabilitiesParamsHelper.ParamMask.ItemId, ParamsHelper.GuidConvertion, unMask, ref _paramMask);

                ParamsHelper.ConvertParameter(dictInputParams, "ItemKind", ref _itemKind, (uint)CapabilitiesParamsHelper.ParamMask.ItemKind, ParamsHelper.StringConvertion, unMask, ref _paramMask);
                }
            catch (Exception ex)
                {
                Logger.Instance.Log(LogContent.Error, "CapabilitiesParams.InitFromCommand", ex.Message);
                }
            }
        public CapabilitiesParams ConvertToCommand(ref Command tCommand)
            {
            try
                {
                tCommand.ConvertToDictionary(Command.ParamsType.Input);
                var dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                // Both keys come from the single _itemId field, each gated by its own bit. After
                // ItemId = g, both "CameraId" and "ItemId" are passed with g.
                ParamsHelper.ConvertParameterTo(dictInputParams, "CameraId", _itemId, (uint)CapabilitiesParamsHelper.ParamMask.CameraId, _paramMask);
                ParamsHelper.ConvertParameterTo(dictInputParams, "ItemId", _itemId, (uint)CapabilitiesParamsHelper.ParamMask.ItemId, _paramMask);
                ParamsHelper.ConvertParameterTo(dictInputParams, "ItemKind", _itemKind, (uint)CapabilitiesParamsHelper.ParamMask.ItemKind, _paramMask);

                tCommand.ConvertFromDictionary(Command.ParamsType.Input);
                }
            catch (Exception ex)
                {
                Logger.Instance.Log(LogContent.Error, "PtzParams.ConvertToCommand", ex.Message);
                }
            return this;
            }

        /// <summary>
        /// For example, passing (uint)RequestMandatory asks ParamsHelper.CheckParams about the
        /// ItemId bit alone, and the result comes back as an ErrorCodes value.
        /// </summary>
        public MetaChannel.ErrorCodes CheckCapabilitiesParams(uint tMaskToCheck)
            {
            return ParamsHelper.CheckParams(tMaskToCheck, _paramMask);
            }
        }
    }
