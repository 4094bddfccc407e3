/*
 * Carries a view identifier and an IncludeEmptyItems flag for a channel command, with a private
 * mask of ViewParamsHelper.ParamMask bits recording which of the two have been given. Setters and
 * parsing set the bits. InitFromCommand clears the mask before reading the keys "ViewId" and
 * "IncludeEmptyItems", and ConvertToCommand writes the same keys back, handing the mask to the
 * helper. Both return this, so calls can be chained, as in new ViewParams().InitFromCommand(cmd).
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// One of possible parameters that channel requests could got
    /// Will propelry help in command creation and parsing
    /// </summary>
    public class ViewParams
    {
        /// <summary>
        /// Internal fields -- will be checked before usage
        /// </summary>
        private UInt32 _paramMask;
        private Guid _viewId;
        private bool _includeEmptyItems;

        public Guid ViewId 
        {
            get { return _viewId; }
            set 
            { 
                _viewId = value;
                _paramMask |= (uint)ViewParamsHelper.ParamMask.ViewId;
            }
        }
        public bool IncludeEmptyItems
        {
            get { return _includeEmptyItems; }
            set
            {
                _includeEmptyItems = value;
                _paramMask |= (uint)ViewParamsHelper.ParamMask.IncludeEmptyItems;
            }
        }

        public uint ParamMask
        {
            get { return _paramMask; }
        }
        public ViewParams()
        {
            InternalInit();
        }

        /// <summary>
        /// this() runs InternalInit first, so the mask and the flag are at their defaults before
        /// the command is read.
        /// </summary>
        public ViewParams(Command tCommand, uint unMaskToCheck = (uint)ViewParamsHelper.ParamMask.All)
            : this()
        {
            InitFromCommand(tCommand, unMaskToCheck);
        }

        /// <summary>
        /// _viewId is not set here. Until a setter or InitFromCommand gives it a value, the ViewId
        /// bit stays clear, and CheckForMask(ViewId) is how to tell.
        /// </summary>
        private void InternalInit()
        {
            _paramMask = (uint)ViewParamsHelper.ParamMask.Nothing;
            _includeEmptyItems = false;       // default value is false (it dropped by devices with 0f no interest)
        }

        /// <summary>
        /// Turns the enum bit into a uint and passes _paramMask by ref, so the shared helper can
        /// record the key's bit in this object's mask. The last argument is named bLog here, and
        /// both callers pass false.
        /// </summary>
        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams,
                                          string szKey,
                                          ref T tOutput,
                                          ViewParamsHelper.ParamMask tSuccMask,
                                          ParamsHelper.Convertion<T> convFunc,
                                          uint unMaskToCheck,
                                          bool bLog = true)
        {
            ParamsHelper.ConvertParameter(dictInputParams,
                                                  szKey,
                                                  ref tOutput,
                                                  (uint)tSuccMask,
                                                  convFunc,
                                                  unMaskToCheck,
                                                  ref _paramMask,
                                                  bLog);
        }

        /// <summary>
        /// Only the mask is reset, not the fields, so afterwards the bits tell which values came
        /// from this command. An exception is logged and the partly filled object is still
        /// returned.
        /// </summary>
        public ViewParams InitFromCommand(Command tCommand, uint unMaskToCheck = (uint)ViewParamsHelper.ParamMask.All)
        {
            try
            {
                /// parameters from command (frontpart )
                _paramMask = 0;
                Dictionary<String, String> dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);
                ConvertParameter(dictInputParams,
                                  "ViewId",
                                  ref _viewId,
                                  ViewParamsHelper.ParamMask.ViewId,
                                  ParamsHelper.GuidConvertion,
                                  unMaskToCheck,
                                  false);
                ConvertParameter(dictInputParams,
                                  "IncludeEmptyItems",
                                  ref _includeEmptyItems,
                                  ViewParamsHelper.ParamMask.IncludeEmptyItems,
                                  ParamsHelper.BoolConvertion,
                                  unMaskToCheck,
                                  false);
            }
            catch (Exception except)
            {
                Logger.Instance.Log(LogContent.Error, "ViewParams.InitFromCommand", except.Message);
            }

            return this;
        }

        /// <summary>
        /// Unlike ConvertParameter, this passes _paramMask by value: the helper sees the current
        /// bits but cannot change them.
        /// </summary>
        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams,
                                                string szKey,
                                                T input,
                                                ViewParamsHelper.ParamMask eCheckMask,
                                                ParamsHelper.ConvToString<T> converter = null)
        {
            ParamsHelper.ConvertParameterTo(dictInputParams,
                                                szKey,
                                                input,
                                                (uint)eCheckMask,
                                                _paramMask,
                                                converter);
        }

        /// <summary>
        /// Nothing is read back from the command. The two values are written into its input
        /// dictionary between ConvertToDictionary and ConvertFromDictionary, and errors are logged,
        /// not thrown.
        /// </summary>
        public ViewParams ConvertToCommand(ref Command tCommand)
        {
            try
            {
                tCommand.ConvertToDictionary(Command.ParamsType.Input);
                Dictionary<String, String> dictInputParams = tCommand.GetDictionary(Command.ParamsType.Input);

                ConvertParameterTo(dictInputParams,
                                        "ViewId",
                                        _viewId,
                                        ViewParamsHelper.ParamMask.ViewId);

                // BoolConvertionTo here pairs with BoolConvertion in InitFromCommand; ViewId
                // passes no converter.
                ConvertParameterTo(dictInputParams,
                                        "IncludeEmptyItems",
                                        _includeEmptyItems,
                                        ViewParamsHelper.ParamMask.IncludeEmptyItems,
                                        ParamsHelper.BoolConvertionTo);

                tCommand.ConvertFromDictionary(Command.ParamsType.Input);
            }
            catch (Exception except)
            {
                Logger.Instance.Log(LogContent.Error, "ViewParams.ConvertToCommand", except.Message);
            }
            return this;
        }

        public bool CheckForMask(ViewParamsHelper.ParamMask tMask)
        {
            // Every bit of tMask must be set in _paramMask, not just one of them.
            return ((_paramMask & (uint)tMask) == (uint)tMask);
        }
    }
}
