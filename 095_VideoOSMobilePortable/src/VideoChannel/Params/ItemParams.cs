/*
 * Carries the item kind, the hierarchy and an include-related-devices flag for an item request,
 * plus a mask with one bit for each value that has been set. Setters add their bit.
 * InitFromCommand clears the mask and reads all three values from a Command's dictionary, and
 * ConvertToCommand writes them back as enum descriptions and a converted boolean under the same
 * keys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    public class ItemParams
    {
        /// <summary>
        /// ItemParamsHelper.ParamMask bits for the three properties; only InternalInit and
        /// InitFromCommand clear it.
        /// </summary>
        private uint      _paramMask;

        private ItemKind _itemKind;
        private Hierarchy _hierarchy;
        private bool _includeRelatedDevices;

        public ItemKind Kind
        {
            get { return _itemKind; }
            set
            {
                _itemKind = value;
                _paramMask |= (uint)ItemParamsHelper.ParamMask.ItemKind;
            }
        }

        public Hierarchy Hierarchy
        {
            get { return _hierarchy; }
            set
            {
                _hierarchy = value;
                _paramMask |= (uint)ItemParamsHelper.ParamMask.Hierarchy;
            }
        }

        public bool IncludeRelated
        {
            get { return _includeRelatedDevices; }
            set
            {
                _includeRelatedDevices = value;
                _paramMask |= (uint)ItemParamsHelper.ParamMask.IncludeRelatedDevices;
            }
        }
        public uint ParamMask
        {
            get { return _paramMask; }
        }


        public ItemParams()
        {
            InternalInit();
        }
        /// <summary>
        /// Chains to the parameterless constructor so the InternalInit defaults are in place before
        /// reading; the default 7 covers the lowest three bits.
        /// </summary>
        public ItemParams(Command tCommand, uint unMaskToCheck = 7u)
            : this()
        {
            InitFromCommand(tCommand, unMaskToCheck);
        }

        /// <summary>
        /// Defaults are both enums Unknown, IncludeRelated false and mask Nothing.
        /// </summary>
        private void InternalInit()
        {
            _paramMask = (uint)ItemParamsHelper.ParamMask.Nothing;
            _itemKind = ItemKind.Unknown;
            _hierarchy = Hierarchy.Unknown;
            _includeRelatedDevices = false;
        }

        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, ItemParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }

        /// <summary>
        /// Reads the command's default dictionary, while ConvertToCommand names the Input
        /// dictionary explicitly. Logging is switched off (false) for all three conversions. The
        /// mask is zeroed first; exceptions are logged and swallowed, and this is returned.
        /// </summary>
        public ItemParams InitFromCommand(Command tCommand, uint unMaskToCheck = 7u)
        {
            try
            {
                _paramMask = 0;
                var dictInputParams = tCommand.GetDictionary();

                ConvertParameter(dictInputParams, "ItemKind", ref _itemKind, ItemParamsHelper.ParamMask.ItemKind, EnumsHelper.EnumConverter<ItemKind>, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "Hierarchy", ref _hierarchy, ItemParamsHelper.ParamMask.Hierarchy, EnumsHelper.EnumConverter<Hierarchy>, unMaskToCheck, false);
                ConvertParameter(dictInputParams, "IncludeRelatedDevices", ref _includeRelatedDevices, ItemParamsHelper.ParamMask.IncludeRelatedDevices, ParamsHelper.BoolConvertion, unMaskToCheck, false);
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "ItemParams.InitFromCommand", ex.Message);
            }
            return this;
        }

        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey, T input, ItemParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
        {
            ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)eCheckMask, this.ParamMask, converter);
        }

        /// <summary>
        /// Enums are written as their EnumsHelper.GetDescription text, and the lambdas box each
        /// value to Enum first. The boolean goes through BoolConvertionTo. The dictionary is filled
        /// between ConvertToDictionary and ConvertFromDictionary.
        /// </summary>
        public ItemParams ConvertToCommand(ref Command tCommand)
        {
            try
            {
                tCommand.ConvertToDictionary(Command.ParamsType.Input);

                var dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);
                ConvertParameterTo(dictInputParams, "ItemKind", _itemKind, ItemParamsHelper.ParamMask.ItemKind, (x) => EnumsHelper.GetDescription((Enum)x));
                ConvertParameterTo(dictInputParams, "Hierarchy", _hierarchy, ItemParamsHelper.ParamMask.Hierarchy, (x) => EnumsHelper.GetDescription((Enum)x));
                ConvertParameterTo(dictInputParams, "IncludeRelatedDevices", _includeRelatedDevices, ItemParamsHelper.ParamMask.IncludeRelatedDevices, (x) => ParamsHelper.BoolConvertionTo(x));

                tCommand.ConvertFromDictionary(Command.ParamsType.Input);
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "ItemParams.ConvertToCommand", ex.Message);
            }

            return this;
        }

        /// <summary>
        /// True only if every bit of tMask is on: for a mask of 0x01 and a tMask of 0x03, 0x01
        /// &amp; 0x03 is 0x01, not 0x03, so the result is false.
        /// </summary>
        public bool CheckForMask(ItemParamsHelper.ParamMask tMask)
        {
            return (this.ParamMask & (uint)tMask) == (uint)tMask;
        }
    }
}
