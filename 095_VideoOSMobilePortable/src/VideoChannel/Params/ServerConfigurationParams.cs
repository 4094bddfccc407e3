/*
 * Holds one server's configuration (identifiers, names, local address, liveness, bandwidth flag,
 * timeout, timestamp and endpoint list) and tracks in a bit mask which of these fields have been
 * set. Values arrive from a Command's parameter dictionary through InitFromCommand, from another
 * instance through InitFromAnother, or through the property setters, and each path sets the
 * matching mask bit. ConvertToCommand writes the masked fields back into a Command's dictionary
 * and items. CompareTo compares two instances, field by field, only over the bits chosen by a
 * mask. The shared ParamsHelper routines do the per-field conversion, copying and comparison
 * against that mask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;
using Math = VideoOS.Mobile.Portable.Utilities.Math;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// The 0x7ff used as a default below sets the low eleven bits, and eleven setters in this class
    /// each OR in a ParamMask flag.
    /// </summary>
    public class ServerConfigurationParams : ICloneable, IComparable, IComparable<ServerConfigurationParams>
    {
        /// <summary>
        /// Host token
        /// </summary>
        public const string HostToken = "*HostName*";

        /// <summary>
        /// Bit set recording which fields hold explicitly supplied values. The setters,
        /// InitFromCommand and InitFromAnother update it, so a default field value with a clear bit
        /// counts as absent rather than as set.
        /// </summary>
        private uint _paramMask;
        public uint ParamMask { get { return _paramMask; } }

        private Guid _serverId;
        private Guid _siteId;
        private String _slc;
        private String _deviceId;

        private bool _isAlive;
        private bool _isAbsEnabled;
        private int _timeout;

        private List<ServerEndpoint> _endpointList;

        private DateTime _timeStamp;

        private String _localIp;

        private String _serverName;

        public ServerConfigurationParams()
        {
            InternalInit();
        }

        /// <summary>
        /// InternalInit runs first so every field has its default and the mask is zero before
        /// parsing. Fields whose keys are missing from the command therefore keep those defaults.
        /// </summary>
        public ServerConfigurationParams(Command tCommand, uint unMaskToCheck = 0x7ff, Command.ParamsType paramsType = Command.ParamsType.Input)
        {
            InternalInit();
            InitFromCommand(tCommand, unMaskToCheck, paramsType);
        }


        public string DeviceId
        {
            get { return _deviceId; }
            // Every setter follows this pattern: it stores the value and ORs in its flag, so a bit
            // is never cleared here. Assigning the default value still marks the field as present.
            set { _deviceId = value; _paramMask |= (uint)ServerConfigurationParamsHelper.ParamMask.DeviceId; }
        }

        public string ServerName
        {
            get { return _serverName; }
            set { _serverName = value; _paramMask |= (uint)ServerConfigurationParamsHelper.ParamMask.ServerName; }
        }


        public string LocalIp
        {
            get { return _localIp; }
            set { _localIp = value; _paramMask |= (uint)ServerConfigurationParamsHelper.ParamMask.LocalIp; }
        }

        public string Slc
        {
            get { return _slc; }
            set { _slc = value; _paramMask |= (uint)ServerConfigurationParamsHelper.ParamMask.Slc; }
        }

        public Guid SiteId
        {
            get { return _siteId; }
            set { _siteId = value; _paramMask |= (uint)ServerConfigurationParamsHelper.ParamMask.SiteId; }
        }
        public Guid ServerId
        {
            get { return _serverId; }
            set { _serverId = value; _paramMask |= (uint)ServerConfigurationParamsHelper.ParamMask.ServerId; }
        }

        public bool IsAlive
        {
            get { return _isAlive; }
            set { _isAlive = value; _paramMask |= (uint)ServerConfigurationParamsHelper.ParamMask.IsAlive; }
        }
        /// <summary>
        /// Is Advanced Bandwidth Manager (ABS) enabled?
        /// </summary>
        public bool AbsEnabled
        {
            get { return _isAbsEnabled; }
            set { _isAbsEnabled = value; _paramMask |= (uint)ServerConfigurationParamsHelper.ParamMask.AbsEnabled; }
        }

        /// <summary>
        /// connection timeout in miliseconds
        /// </summary>
        public int Timeout
        {
            get { return _timeout; }
            set { _timeout = value; _paramMask |= (uint)ServerConfigurationParamsHelper.ParamMask.Timeout; }
        }

        /// <summary>
        /// Timestamp of configuration file
        /// </summary>
        public DateTime TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; _paramMask |= (uint)ServerConfigurationParamsHelper.ParamMask.DateTimeStamp; }
        }

        /// <summary>
        /// Server endpoint Description
        /// </summary>
        public List<ServerEndpoint> ServerAccesses
        {
            get { return _endpointList; }
            // The list reference is stored as given, and the Endpoints bit is set even when the
            // value is null or empty.
            set { _endpointList = value; _paramMask |= (uint)ServerConfigurationParamsHelper.ParamMask.Endpoints; }
        }


        /// <summary>
        /// Sets the defaults shared by both constructors. AbsEnabled starts as true, but its mask
        /// bit stays clear, so CheckForMask reports it as unset until a value is assigned or
        /// parsed.
        /// </summary>
        private void InternalInit()
        {
            _paramMask = 0;
            _slc = string.Empty;
            _siteId = Guid.Empty;
            _serverId = Guid.Empty;
            _isAlive = false;
            _isAbsEnabled = true;
            _timeout = 0;
            _endpointList = new List<ServerEndpoint>();
            _timeStamp = DateTime.MinValue;
            _deviceId = string.Empty;
            _localIp = string.Empty;
            _serverName = string.Empty;
        }

        /// <summary>
        /// Checks if all masks in tMaskToCheck are present in paramMask
        /// </summary>
        /// <param name="tMaskToCheck">Masks that must be present</param>
        public ErrorCodes CheckParams(uint tMaskToCheck)
        {
            // Returns an ErrorCodes result from the helper instead of a bool, so callers can
            // report which required parameters are missing.
            return ParamsHelper.CheckParams(tMaskToCheck, _paramMask);
        }


        /// <summary>
        /// Thin wrapper that casts the enum flag to uint and passes this instance's _paramMask by
        /// reference, so the shared helper can record a successful conversion in the mask.
        /// </summary>
        private void ConvertParameter<T>(Dictionary<String, String> dictInputParams, String szKey,
                                             ref T tOutput, ServerConfigurationParamsHelper.ParamMask tSuccMask, ParamsHelper.Convertion<T> convFunc,
                                             uint unMaskToCheck, bool bLog = true)
        {
            ParamsHelper.ConvertParameter(dictInputParams, szKey, ref tOutput, (uint)tSuccMask, convFunc, unMaskToCheck, ref _paramMask, bLog);
        }
        /// <summary>
        ///  Method fills the members of the current class with params that are find in the given command
        ///  in function of mask given and available params
        /// </summary>
        public ServerConfigurationParams InitFromCommand(Command tCommand, uint unMaskToCheck = 0x7ff, Command.ParamsType paramsType = Command.ParamsType.Input)
        {
            // Any exception is caught and logged, and the method still returns this. A failure
            // partway leaves earlier fields and mask bits updated and later ones untouched.
            try
            {
                // Only the mask is reset here; field values are not. On a reused instance, fields
                // whose keys are absent keep their old values, but their bits stay clear.
                _paramMask = 0;

                var dictInput = tCommand.GetDictionary(paramsType);

                // Each call pairs a dictionary key with a field, its mask flag and a
                // string-to-type converter; unMaskToCheck is forwarded so the helper can decide
                // per flag whether the key is required or converted.
                ConvertParameter(dictInput, "Slc", ref _slc, ServerConfigurationParamsHelper.ParamMask.Slc, ParamsHelper.StringConvertion,
                    unMaskToCheck);

                ConvertParameter(dictInput, "DeviceId", ref _deviceId, ServerConfigurationParamsHelper.ParamMask.DeviceId, ParamsHelper.StringConvertion,
                    unMaskToCheck);

                ConvertParameter(dictInput, "ServerName", ref _serverName, ServerConfigurationParamsHelper.ParamMask.ServerName, ParamsHelper.StringConvertion,
                    unMaskToCheck);

                ConvertParameter(dictInput, "LocalIp", ref _localIp, ServerConfigurationParamsHelper.ParamMask.LocalIp, ParamsHelper.StringConvertion,
                    unMaskToCheck);

                ConvertParameter(dictInput, "SiteId", ref _siteId, ServerConfigurationParamsHelper.ParamMask.SiteId, ParamsHelper.GuidConvertion,
                    unMaskToCheck);

                ConvertParameter(dictInput, "ServerId", ref _serverId, ServerConfigurationParamsHelper.ParamMask.ServerId, ParamsHelper.GuidConvertion,
                    unMaskToCheck);

                ConvertParameter(dictInput, "Timeout", ref _timeout, ServerConfigurationParamsHelper.ParamMask.Timeout, Convert.ToInt32,
                    unMaskToCheck);

                ConvertParameter(dictInput, "IsAlive", ref _isAlive, ServerConfigurationParamsHelper.ParamMask.IsAlive, ParamsHelper.BoolConvertion,
                    unMaskToCheck);

                // The wire key "SmartConnectEnabled" fills the AbsEnabled field, so the key and
                // property names differ on purpose and must stay paired with ConvertToCommand.
                ConvertParameter(dictInput, "SmartConnectEnabled", ref _isAbsEnabled, ServerConfigurationParamsHelper.ParamMask.AbsEnabled, ParamsHelper.BoolConvertion,
                    unMaskToCheck);

                ConvertParameter(dictInput, "Timestamp", ref _timeStamp, ServerConfigurationParamsHelper.ParamMask.DateTimeStamp, TimeConverter.FromString,
                    unMaskToCheck);

                // Endpoints come from tCommand.Items, not from the dictionary, and are read only
                // when the Endpoints bit is requested. The bit is then set whatever the list
                // contains, including an empty list.
                if ((unMaskToCheck & (uint)ServerConfigurationParamsHelper.ParamMask.Endpoints) == (uint)ServerConfigurationParamsHelper.ParamMask.Endpoints)
                {
                    _endpointList = SerializableServerEndpoint.GetServerEndPoints(tCommand.Items);
                    _paramMask |= (uint)ServerConfigurationParamsHelper.ParamMask.Endpoints;
                }
            }
            catch (System.Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "ServerConfigurationParams.InitFromCommand", ex.Message);
            }
            return this;
        }

        /// <summary>
        /// Passes _paramMask by value, so serializing never alters the mask. A null converter
        /// leaves the value-to-string step to the helper's default.
        /// </summary>
        private void ConvertParameterTo<T>(Dictionary<String, String> dictInputParams, String szKey,
                                         T input, ServerConfigurationParamsHelper.ParamMask eCheckMask, ParamsHelper.ConvToString<T> converter = null)
        {
            ParamsHelper.ConvertParameterTo(dictInputParams, szKey, input, (uint)eCheckMask, _paramMask, converter);
        }

        /// <summary>
        /// Method serializes members of current class into the given command in function of paramMask
        /// </summary>
        public ServerConfigurationParams ConvertToCommand(ref Command tCommand, Command.ParamsType paramsType = Command.ParamsType.Input)
        {
            try
            {
                // Order matters: the command is converted to dictionary form before the dictionary
                // is fetched, and ConvertFromDictionary runs after all writes so that they reach
                // the command.
                tCommand.ConvertToDictionary(paramsType);

                var dictInputParams = tCommand.GetDictionary(paramsType);

                ConvertParameterTo(dictInputParams, "Slc", _slc, ServerConfigurationParamsHelper.ParamMask.Slc);
                ConvertParameterTo(dictInputParams, "DeviceId", _deviceId, ServerConfigurationParamsHelper.ParamMask.DeviceId);
                ConvertParameterTo(dictInputParams, "ServerName", _serverName, ServerConfigurationParamsHelper.ParamMask.ServerName);
                ConvertParameterTo(dictInputParams, "LocalIp", _localIp, ServerConfigurationParamsHelper.ParamMask.LocalIp);
                ConvertParameterTo(dictInputParams, "SiteId", _siteId, ServerConfigurationParamsHelper.ParamMask.SiteId);
                ConvertParameterTo(dictInputParams, "ServerId", _serverId, ServerConfigurationParamsHelper.ParamMask.ServerId);
                ConvertParameterTo(dictInputParams, "Timeout", _timeout, ServerConfigurationParamsHelper.ParamMask.Timeout);
                // Bools and the timestamp use explicit string converters; the timestamp goes
                // through TimeConverter.ToMilisecString, the counterpart of the FromString used
                // when parsing.
                ConvertParameterTo(dictInputParams, "IsAlive", _isAlive, ServerConfigurationParamsHelper.ParamMask.IsAlive, ParamsHelper.BoolConvertionTo);
                ConvertParameterTo(dictInputParams, "SmartConnectEnabled", _isAbsEnabled, ServerConfigurationParamsHelper.ParamMask.AbsEnabled, ParamsHelper.BoolConvertionTo);
                ConvertParameterTo(dictInputParams, "Timestamp", _timeStamp, ServerConfigurationParamsHelper.ParamMask.DateTimeStamp, TimeConverter.ToMilisecString);
                tCommand.ConvertFromDictionary(paramsType);

                // Items are replaced on every call, without checking the Endpoints mask bit, so
                // any existing items in the command are overwritten.
                tCommand.Items = SerializableServerEndpoint.GetItems(_endpointList);
            }
            catch (System.Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "ServerConfigurationParams.ConvertToCommand", ex.Message);
            }
            return this;
        }


        /// <summary>
        /// The helper receives this instance's ParamMask as the check mask and the caller's mask by
        /// reference. Invoked on the source instance, the source's bits govern the copy and the
        /// target's mask is updated.
        /// </summary>
        private void SetField<T>(ref T tToSet, ref T tField, ServerConfigurationParamsHelper.ParamMask tCheckMask, ref uint tSetMask, ParamsHelper.CopyMethod<T> copyFunc = null)
        {
            ParamsHelper.SetField(ref tToSet, ref tField, ParamMask, (uint)tCheckMask, ref tSetMask, copyFunc);
        }

        /// <summary>
        /// Method fills local class using another instance
        /// </summary>
        public ServerConfigurationParams InitFromAnother(ServerConfigurationParams tAnother)
        {
            // Each call runs on tAnother, so tAnother's ParamMask decides which fields are copied
            // into this instance and its bits are recorded in _paramMask. The existing bits are
            // not reset first, so fields set earlier and absent in tAnother keep their values and
            // bits. A null tAnother throws on this first call.
            tAnother.SetField(ref _slc, ref tAnother._slc, ServerConfigurationParamsHelper.ParamMask.Slc, ref _paramMask);
            tAnother.SetField(ref _deviceId, ref tAnother._deviceId, ServerConfigurationParamsHelper.ParamMask.DeviceId, ref _paramMask);
            tAnother.SetField(ref _serverName, ref tAnother._serverName, ServerConfigurationParamsHelper.ParamMask.ServerName, ref _paramMask);
            tAnother.SetField(ref _localIp, ref tAnother._localIp, ServerConfigurationParamsHelper.ParamMask.LocalIp, ref _paramMask);
            tAnother.SetField(ref _siteId, ref tAnother._siteId, ServerConfigurationParamsHelper.ParamMask.SiteId, ref _paramMask);
            tAnother.SetField(ref _serverId, ref tAnother._serverId, ServerConfigurationParamsHelper.ParamMask.ServerId, ref _paramMask);
            tAnother.SetField(ref _isAlive, ref tAnother._isAlive, ServerConfigurationParamsHelper.ParamMask.IsAlive, ref _paramMask);
            tAnother.SetField(ref _isAbsEnabled, ref tAnother._isAbsEnabled, ServerConfigurationParamsHelper.ParamMask.AbsEnabled, ref _paramMask);
            tAnother.SetField(ref _timeout, ref tAnother._timeout, ServerConfigurationParamsHelper.ParamMask.Timeout, ref _paramMask);
            tAnother.SetField(ref _timeStamp, ref tAnother._timeStamp, ServerConfigurationParamsHelper.ParamMask.DateTimeStamp, ref _paramMask);
            // No copy function is passed for the list, unlike Clone, which builds a new list.
            tAnother.SetField(ref _endpointList, ref tAnother._endpointList, ServerConfigurationParamsHelper.ParamMask.Endpoints, ref _paramMask);
            return this;
        }

        /// <summary>
        /// Adapts the enum flag to the uint that the shared comparison helper expects;
        /// unMaskToCheck lets the helper skip fields that are outside the requested mask.
        /// </summary>
        private void CompareCheck<T>(ref int nResult, T first, T second, ParamsHelper.CompareFunc<T> func, uint unMaskToCheck, ServerConfigurationParamsHelper.ParamMask tMask)
        {
            ParamsHelper.CompareCheck(ref nResult, first, second, func, unMaskToCheck, (uint)tMask);
        }

        /// <summary>
        /// Gives a static method with a bool signature that can be passed as the compare delegate
        /// for the two boolean fields.
        /// </summary>
        private static void CompareBoolE(ref int nResult, bool first, bool second)
        {
            Math.CompareE(ref nResult, first, second);
        }

        /// <summary>
        /// Compares the current object with another object
        /// </summary>
        /// <returns>
        ///0 - equal
        /// 1 - not equal
        ///</returns>
        /// <param name="other">An object to compare with this object.
        ///                 </param><param name="unMaskToCheck">Mask in function of which comparison should be done</param>
        public int CompareTo(ServerConfigurationParams other, uint unMaskToCheck)
        {
            // A null other, including one produced by the object overload's failed cast, counts as
            // not equal.
            if (other == null)
            {
                return 1;
            }

            // check if compared params have the same allocation of params under masks given
            // (Checking if params that are not intended for comparison should go for simple comparison)
            if ((this._paramMask & unMaskToCheck) != (other._paramMask & unMaskToCheck))
            {
                // Presence is compared before values. For example, if this has the Slc bit set and
                // other does not, and unMaskToCheck includes Slc, the result is 1 even when both
                // strings are empty.
                return 1;
            }

            int nResult = 0;
            // Fields are checked in a fixed order and the first nonzero result is returned at
            // once, so later fields are not compared.
            CompareCheck(ref nResult, Slc, other.Slc, Math.CompareE, unMaskToCheck, ServerConfigurationParamsHelper.ParamMask.Slc);
            if (nResult != 0) return nResult;

            CompareCheck(ref nResult, DeviceId, other.DeviceId, Math.CompareE, unMaskToCheck, ServerConfigurationParamsHelper.ParamMask.DeviceId);
            if (nResult != 0) return nResult;

            CompareCheck(ref nResult, ServerName, other.ServerName, Math.CompareE, unMaskToCheck, ServerConfigurationParamsHelper.ParamMask.ServerName);
            if (nResult != 0) return nResult;

            CompareCheck(ref nResult, LocalIp, other.LocalIp, Math.CompareE, unMaskToCheck, ServerConfigurationParamsHelper.ParamMask.LocalIp);
            if (nResult != 0) return nResult;

            CompareCheck(ref nResult, SiteId, other.SiteId, Math.CompareE, unMaskToCheck, ServerConfigurationParamsHelper.ParamMask.SiteId);
            if (nResult != 0) return nResult;

            CompareCheck(ref nResult, ServerId, other.ServerId, Math.CompareE, unMaskToCheck, ServerConfigurationParamsHelper.ParamMask.ServerId);
            if (nResult != 0) return nResult;

            CompareCheck(ref nResult, IsAlive, other.IsAlive, CompareBoolE, unMaskToCheck, ServerConfigurationParamsHelper.ParamMask.IsAlive);
            if (nResult != 0) return nResult;

            CompareCheck(ref nResult, AbsEnabled, other.AbsEnabled, CompareBoolE, unMaskToCheck, ServerConfigurationParamsHelper.ParamMask.AbsEnabled);
            if (nResult != 0) return nResult;

            CompareCheck(ref nResult, Timeout, other.Timeout, Math.CompareE, unMaskToCheck, ServerConfigurationParamsHelper.ParamMask.Timeout);
            if (nResult != 0) return nResult;

            CompareCheck(ref nResult, TimeStamp, other.TimeStamp, Math.CompareE, unMaskToCheck, ServerConfigurationParamsHelper.ParamMask.DateTimeStamp);
            if (nResult != 0) return nResult;


            // Endpoint lists are compared whatever bits unMaskToCheck holds. Two null lists are
            // equal, a single null gives 1, and two lists are equal only when SequenceEqual finds
            // the same elements in the same order under ServerEndpoint's default equality.
            if (_endpointList != null || other._endpointList != null)
            {
                if (_endpointList != null && other._endpointList != null)
                {
                    if (!_endpointList.SequenceEqual<ServerEndpoint>(other._endpointList))
                    {
                        nResult = 1;
                        return nResult;
                    }
                }
                else
                {
                    nResult = 1;
                    return nResult;
                }
            }
            return nResult;
        }
        /// <summary>
        /// Compares the current object with another object
        /// </summary>
        /// <returns>
        /// 0 - equal
        /// 1 - not equal
        /// </returns>
        /// <param name="other">An object to compare with this object.
        ///                 </param>
        public int CompareTo(ServerConfigurationParams other)
        {
            // Applies the default mask 0x7ff, the same default used by the constructor and
            // InitFromCommand.
            return CompareTo(other, 0x7ff);
        }
        /// <summary>
        /// Compares the current object with another object
        /// </summary>
        /// <returns>
        ///0 - equal
        /// 1 - not equal
        ///</returns>
        /// <param name="obj">An object to compare with this object.</param>
        public int CompareTo(object obj)
        {
            // The as cast turns any object that is not a ServerConfigurationParams into null,
            // which yields 1.
            return CompareTo(obj as ServerConfigurationParams);
        }

        public object Clone()
        {
            // MemberwiseClone copies the mask, which may include the Endpoints bit. The clone
            // gets its own list holding the same endpoints, so the two lists are not shared.
            var cloned = (ServerConfigurationParams)MemberwiseClone();
            cloned._endpointList = _endpointList == null ? null : new List<ServerEndpoint>(_endpointList);
            return cloned;
        }

        /// <summary>
        /// returns true if the tMask is present in paramsMask
        /// </summary>
        public bool CheckForMask(ServerConfigurationParamsHelper.ParamMask tMask)
        {
            // Every bit in tMask must be present, so a combined flag passes only when all its
            // parts are set. A zero tMask always returns true.
            return (ParamMask & (uint)tMask) == (uint)tMask;
        }

        public ErrorCodes CheckParams(ServerConfigurationParamsHelper.ParamMask tMaskToCheck)
        {
            // Same check as the uint overload, but takes the typed flag so callers need no cast.
            return ParamsHelper.CheckParams((uint)tMaskToCheck, ParamMask);
        }
    }
}
