/*
 * Holds the six values of an invitation (Slc, emails, server id, store link, app link and specific
 * culture) together with a uint mask that records which of them have been set. Each public setter
 * stores its value and ORs its flag into the mask. InitFromCommand clears the mask and reads
 * values from one of a Command's parameter dictionaries, and ConvertToCommand writes them back
 * under the same key names. Comparison, copying from another instance and parameter checks all
 * consult the mask. The per-field work is done by ParamsHelper, reached through small private
 * wrappers that cast the enum flag to uint.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using Math = VideoOS.Mobile.Portable.Utilities.Math;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    public class InvitationParams : ICloneable, IComparable, IComparable<InvitationParams>
    {
        private string _appLink;
        private string _emails;
        /// <summary>
        /// One InvitationParamsHelper.ParamMask bit per field; setters only add bits, and it is
        /// reset only by InternalInit and InitFromCommand.
        /// </summary>
        private uint _paramMask;
        private Guid _serverId;
        private string _slc;
        private string _storeLink;
        private string _specificCulture;


        public InvitationParams()
        {
            InternalInit();
        }

        /// <summary>
        /// Starts from the InternalInit defaults, then reads the command; the default 125 (0x7D,
        /// binary 1111101) is handed on as unMaskToCheck and covers every bit up to 0x40 except
        /// 0x2.
        /// </summary>
        public InvitationParams(Command tCommand, uint unMaskToCheck = 125u, Command.ParamsType paramsType = Command.ParamsType.Input)
        {
            InternalInit();
            InitFromCommand(tCommand, unMaskToCheck, paramsType);
        }

        public uint ParamMask
        {
            get { return _paramMask; }
        }

        public string AppLink
        {
            get { return _appLink; }
            // Any assignment, even of an empty string, turns the bit on, and no setter ever turns
            // a bit off.
            set
            {
                _appLink = value;
                _paramMask |= (uint)InvitationParamsHelper.ParamMask.AppLink;
            }
        }

        public string StoreLink
        {
            get { return _storeLink; }
            set
            {
                _storeLink = value;
                _paramMask |= (uint)InvitationParamsHelper.ParamMask.StoreLink;
            }
        }

        public string Emails
        {
            get { return _emails; }
            set
            {
                _emails = value;
                _paramMask |= (uint)InvitationParamsHelper.ParamMask.Emails;
            }
        }

        public string SpecificCulture
        {
            get { return _specificCulture; }
            set
            {
                _specificCulture = value;
                _paramMask |= (uint)InvitationParamsHelper.ParamMask.SpecificCulture;
            }
        }

        public string Slc
        {
            get { return _slc; }
            set
            {
                _slc = value;
                _paramMask |= (uint)InvitationParamsHelper.ParamMask.Slc;
            }
        }

        public Guid ServerId
        {
            get { return _serverId; }
            set
            {
                _serverId = value;
                _paramMask |= (uint)InvitationParamsHelper.ParamMask.ServerId;
            }
        }
        /// <summary>
        /// MemberwiseClone makes a shallow copy; the fields are strings, a Guid and a uint, so the
        /// copy shares no mutable state with the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
        /// <summary>
        /// An argument that is not an InvitationParams becomes null through the as cast and
        /// therefore compares as 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return CompareTo(obj as InvitationParams);
        }
        /// <summary>
        /// Uses the same 125 mask as the constructors' default.
        /// </summary>
        public int CompareTo(InvitationParams other)
        {
            return CompareTo(other, 125u);
        }
        /// <summary>
        /// Sets every string to String.Empty, the server id to Guid.Empty and the mask to Nothing;
        /// both constructors run this first.
        /// </summary>
        private void InternalInit()
        {
            _paramMask = (uint)InvitationParamsHelper.ParamMask.Nothing;
            _slc = String.Empty;
            _serverId = Guid.Empty;
            _emails = String.Empty;
            _appLink = String.Empty;
            _storeLink = String.Empty;
            _specificCulture = String.Empty;
        }

        public ErrorCodes CheckParams(uint tMaskToCheck)
        {
            return ParamsHelper.CheckParams(tMaskToCheck, _paramMask);
        }

        /// <summary>
        /// Passes this object's ParamMask as the mask to check. InitFromAnother calls it on the
        /// source, so the source's mask decides, while the destination field and destination mask
        /// are passed by reference.
        /// </summary>
        private void SetField<T>(ref T tToSet, ref T tField, InvitationParamsHelper.ParamMask tCheckMask, ref uint tSetMask, ParamsHelper.CopyMethod<T> copyFunc = null)
        {
            ParamsHelper.SetField(ref tToSet, ref tField, ParamMask, (uint)tCheckMask, ref tSetMask, copyFunc);
        }

        /// <summary>
        /// Copies each field from tAnother into this instance by calling tAnother.SetField, so
        /// ParamsHelper sees tAnother's mask, the field's bit and this object's mask by reference.
        /// A null tAnother throws NullReferenceException at the first call. Returns this for
        /// chaining.
        /// </summary>
        public InvitationParams InitFromAnother(InvitationParams tAnother)
        {
            tAnother.SetField(ref this._slc, ref tAnother._slc, InvitationParamsHelper.ParamMask.Slc, ref this._paramMask);
            tAnother.SetField(ref this._storeLink, ref tAnother._storeLink, InvitationParamsHelper.ParamMask.StoreLink, ref this._paramMask);
            tAnother.SetField(ref this._appLink, ref tAnother._appLink, InvitationParamsHelper.ParamMask.AppLink, ref this._paramMask);
            tAnother.SetField(ref this._emails, ref tAnother._emails, InvitationParamsHelper.ParamMask.Emails, ref this._paramMask);
            tAnother.SetField(ref this._serverId, ref tAnother._serverId, InvitationParamsHelper.ParamMask.ServerId, ref this._paramMask);
            tAnother.SetField(ref this._specificCulture, ref tAnother._specificCulture, InvitationParamsHelper.ParamMask.SpecificCulture, ref this._paramMask);
            return this;
        }
        private void CompareCheck<T>(ref int nResult, T first, T second, ParamsHelper.CompareFunc<T> func, uint unMaskToCheck, InvitationParamsHelper.ParamMask tMask)
        {
            ParamsHelper.CompareCheck(ref nResult, first, second, func, unMaskToCheck, (uint)tMask);
        }

        private static void CompareBoolE(ref int nResult, bool first, bool second)
        {
            Math.CompareE(ref nResult, first, second);
        }

        /// <summary>
        /// Returns 1 for a null other, and also 1 when the two masks differ within unMaskToCheck.
        /// For example, with 0x7D, masks 0x05 and 0x01 stay 0x05 and 0x01 and return 1 before any
        /// field is compared. Otherwise the fields are checked in the order Slc, StoreLink,
        /// AppLink, Emails, ServerId, SpecificCulture.
        /// </summary>
        public int CompareTo(InvitationParams other, uint unMaskToCheck)
        {
            if (other == null)
            {
                return 1;
            }
            if ((_paramMask & unMaskToCheck) != (other._paramMask & unMaskToCheck))
            {
                return 1;
            }
            // nRes is passed by reference to each CompareCheck, and the early returns stop at the
            // first field whose result is nonzero.
            int nRes = 0;
            CompareCheck(ref nRes, Slc, other.Slc, Math.CompareE, unMaskToCheck, InvitationParamsHelper.ParamMask.Slc);
            if (nRes != 0)
            {
                return nRes;
            }
            CompareCheck(ref nRes, StoreLink, other.StoreLink, Math.CompareE, unMaskToCheck, InvitationParamsHelper.ParamMask.StoreLink);
            if (nRes != 0)
            {
                return nRes;
            }
            CompareCheck(ref nRes, AppLink, other.AppLink, Math.CompareE, unMaskToCheck, InvitationParamsHelper.ParamMask.AppLink);
            if (nRes != 0)
            {
                return nRes;
            }
            CompareCheck(ref nRes, Emails, other.Emails, Math.CompareE, unMaskToCheck, InvitationParamsHelper.ParamMask.Emails);
            if (nRes != 0)
            {
                return nRes;
            }
            CompareCheck(ref nRes, ServerId, other.ServerId, Math.CompareE, unMaskToCheck, InvitationParamsHelper.ParamMask.ServerId);
            if (nRes != 0)
            {
                return nRes;
            }
            CompareCheck(ref nRes, SpecificCulture, other.SpecificCulture, Math.CompareE, unMaskToCheck, InvitationParamsHelper.ParamMask.SpecificCulture);
            return nRes;
        }

        /// <summary>
        /// True only when every bit of tMask is set. With a mask of 0x03 and a tMask of 0x06, 0x03
        /// &amp; 0x06 is 0x02, not 0x06, so the result is false. A zero tMask always yields true.
        /// </summary>
        public bool CheckForMask(InvitationParamsHelper.ParamMask tMask)
        {
            return (this.ParamMask & (uint)tMask) == (uint)tMask;
        }


        /// <summary>
        /// Same check as the uint overload; ParamMask simply returns _paramMask.
        /// </summary>
        public ErrorCodes CheckParams(InvitationParamsHelper.ParamMask tMaskToCheck)
        {
            return ParamsHelper.CheckParams((uint)tMaskToCheck, this.ParamMask);
        }

        /// <summary>
        /// Hands _paramMask to ParamsHelper by reference, so the helper can update the mask while
        /// reading szKey from the dictionary into tOutput.
        /// </summary>
        private void ConvertParameter<T>(Dictionary<string, string> dictInputParams, string szKey, ref T tOutput, InvitationParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc, uint unMaskToCheck, bool bLog = true)
        {
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }

        /// <summary>
        /// paramsType selects which of the command's dictionaries is read. The mask is zeroed
        /// first, but this method itself does not reset field values. Any exception is logged with
        /// its message and swallowed, fields converted before it keep their new values, and this is
        /// returned either way.
        /// </summary>
        public InvitationParams InitFromCommand(Command tCommand, uint unMaskToCheck = 125u, Command.ParamsType paramsType = Command.ParamsType.Input)
        {
            try
            {
                _paramMask = 0;
                var dictInputParams = tCommand.GetDictionary(paramsType);

                ConvertParameter(dictInputParams, "Slc", ref _slc, InvitationParamsHelper.ParamMask.Slc, ParamsHelper.StringConvertion, unMaskToCheck);
                ConvertParameter(dictInputParams, "Emails", ref _emails, InvitationParamsHelper.ParamMask.Emails, ParamsHelper.StringConvertion, unMaskToCheck);
                ConvertParameter(dictInputParams, "ServerId", ref _serverId, InvitationParamsHelper.ParamMask.ServerId, ParamsHelper.GuidConvertion, unMaskToCheck);
                ConvertParameter(dictInputParams, "StoreLink", ref _storeLink, InvitationParamsHelper.ParamMask.StoreLink, ParamsHelper.StringConvertion, unMaskToCheck);
                ConvertParameter(dictInputParams, "AppLink", ref _appLink, InvitationParamsHelper.ParamMask.AppLink, ParamsHelper.StringConvertion, unMaskToCheck);
                ConvertParameter(dictInputParams, "SpecificCulture", ref _specificCulture, InvitationParamsHelper.ParamMask.SpecificCulture, ParamsHelper.StringConvertion, unMaskToCheck);
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "InvitationParams.InitFromCommand", ex.Message);
            }
            return this;
        }

        /// <summary>
        /// Passes the field's bit and this object's current mask to the helper; converter stays
        /// null unless a caller supplies one.
        /// </summary>
        private void ConvertParameterTo<T>(Dictionary<string, string> dictInputParams, string szKey, T input, InvitationParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
        {
            ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)eCheckMask, this.ParamMask, converter);
        }

        /// <summary>
        /// Fills the paramsType dictionary of tCommand with the six fields under the same keys
        /// InitFromCommand reads. ConvertFromDictionary runs only after all keys are written.
        /// Errors are logged and swallowed, and this is returned.
        /// </summary>
        public InvitationParams ConvertToCommand(ref Command tCommand, Command.ParamsType paramsType = Command.ParamsType.Input)
        {
            try
            {
                tCommand.ConvertToDictionary(paramsType);

                var dictInputParams = tCommand.GetDictionary(paramsType);
                ConvertParameterTo(dictInputParams, "Slc", _slc, InvitationParamsHelper.ParamMask.Slc);
                ConvertParameterTo(dictInputParams, "Emails", _emails, InvitationParamsHelper.ParamMask.Emails);
                ConvertParameterTo(dictInputParams, "ServerId", _serverId, InvitationParamsHelper.ParamMask.ServerId);
                ConvertParameterTo(dictInputParams, "StoreLink", _storeLink, InvitationParamsHelper.ParamMask.StoreLink);
                ConvertParameterTo(dictInputParams, "AppLink", _appLink, InvitationParamsHelper.ParamMask.AppLink);
                ConvertParameterTo(dictInputParams, "SpecificCulture", _specificCulture, InvitationParamsHelper.ParamMask.SpecificCulture);

                tCommand.ConvertFromDictionary(paramsType);
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "InvitationParams.ConvertToCommand", ex.Message);
            }

            return this;
        }
    }
}
