using System;
using System.Text.RegularExpressions;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Checks the input of the server's business objects. A missing value throws <see cref="ArgumentNullException"/>
    /// unless the caller allows it (the update calls pass true: a null value keeps what is stored), a malformed one
    /// <see cref="ArgumentException"/>, a value out of its range <see cref="ArgumentOutOfRangeException"/>; the
    /// parameter name is the exception's ParamName. The ref forms leave the normalised value.
    /// </summary>
    internal static class Validation
    {
        private const string InvalidValue = "Invalid value";

        public static void CheckRequestContext(IGeminiRequestContext requestContext)
        {
            if (requestContext == null)
                throw new ArgumentNullException(nameof(requestContext));
        }

        /// <summary>
        /// An object id is a GUID; it is normalised to the GUID's string form.
        /// </summary>
        public static void CheckObjectId(ref string id, string parameterName, bool allowEmpty = false)
        {
            if (string.IsNullOrEmpty(id))
            {
                if (allowEmpty)
                    return;
                throw new ArgumentNullException(parameterName);
            }
            if (!Guid.TryParse(id, out Guid guid))
                throw new ArgumentException(InvalidValue, parameterName);
            id = guid.ToString();
        }

        public static void CheckObjectId(string id, string parameterName, bool allowEmpty = false)
        {
            CheckObjectId(ref id, parameterName, allowEmpty);
        }

        /// <summary>
        /// An object id that is a number (tasks, claims); it is normalised to the number's invariant form.
        /// </summary>
        public static void CheckObjectIdAsInt32(ref string id, string parameterName, bool allowEmpty = false)
        {
            if (string.IsNullOrEmpty(id))
            {
                if (allowEmpty)
                    return;
                throw new ArgumentNullException(parameterName);
            }
            if (!int.TryParse(id, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int number))
                throw new ArgumentException(InvalidValue, parameterName);
            id = number.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public static void CheckObjectIdAsInt32(string id, string parameterName, bool allowEmpty = false)
        {
            CheckObjectIdAsInt32(ref id, parameterName, allowEmpty);
        }

        /// <summary>
        /// Each id of the array is checked and normalised in place; an empty array is refused unless allowed.
        /// </summary>
        public static void CheckObjectIdArray(string[] ids, string parameterName, bool allowEmpty = false, bool allowNull = false)
        {
            if (ids == null)
            {
                if (allowNull)
                    return;
                throw new ArgumentNullException(parameterName);
            }
            if (ids.Length == 0 && !allowEmpty)
                throw new ArgumentException(InvalidValue, parameterName);
            for (int i = 0; i < ids.Length; i++)
                CheckObjectId(ref ids[i], parameterName);
        }

        public static void CheckName(string name, string parameterName, bool allowNull = false)
        {
            if (name == null && allowNull)
                return;
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentNullException(parameterName);
        }

        /// <summary>
        /// Each name of the array must be given.
        /// </summary>
        public static void CheckNameArray(string[] names, string parameterName)
        {
            if (names == null)
                throw new ArgumentNullException(parameterName);
            foreach (var name in names)
                CheckName(name, parameterName);
        }

        /// <summary>
        /// A missing description is an empty one, unless null is allowed (it then keeps what is stored).
        /// </summary>
        public static void CheckDescription(ref string description, string parameterName, bool allowNull = false)
        {
            if (description == null && !allowNull)
                description = string.Empty;
        }

        public static void CheckObjectReference(object value, string parameterName)
        {
            if (value == null)
                throw new ArgumentNullException(parameterName);
        }

        public static void CheckStringNotNull(string value, string parameterName)
        {
            CheckObjectReference(value, parameterName);
        }

        public static void EnsureStringNotNull(ref string value, string parameterName)
        {
            value = value ?? string.Empty;
        }

        public static void CheckStringNotNullOrWhiteSpace(string value, string parameterName)
        {
            CheckObjectReference(value, parameterName);
            if (string.IsNullOrWhiteSpace(value))
                throw new ArgumentException(InvalidValue, parameterName);
        }

        public static void CheckBooleanValue(bool? value, string parameterName, bool allowNull = false)
        {
            if (!value.HasValue && !allowNull)
                throw new ArgumentNullException(parameterName);
        }

        public static void CheckHasValue<T>(T? value, string parameterName) where T : struct
        {
            if (!value.HasValue)
                throw new ArgumentNullException(parameterName);
        }

        public static void CheckGuidNotNullOrEmpty(Guid? value, string parameterName)
        {
            if (!value.HasValue || value.Value == Guid.Empty)
                throw new ArgumentNullException(parameterName);
        }

        public static void CheckIsPositive(int? value, string parameterName, bool allowNull = false)
        {
            if (!value.HasValue && allowNull)
                return;
            CheckHasValue(value, parameterName);
            if (value.Value <= 0)
                throw new ArgumentOutOfRangeException(parameterName);
        }

        public static void ValidateDouble(double? value, string parameterName, double minimum, double maximum, bool allowNull)
        {
            if (!value.HasValue)
            {
                if (allowNull)
                    return;
                throw new ArgumentNullException(parameterName);
            }
            if (value.Value < minimum || value.Value > maximum)
                throw new ArgumentOutOfRangeException(parameterName);
        }

        /// <summary>
        /// Times before 1900 are refused (the database's date range); the time may be turned to UTC.
        /// </summary>
        public static void CheckDateTimeHigherThan1900(ref DateTime time, string parameterName, bool convertToUtc = false)
        {
            if (time.Year < 1900)
                throw new ArgumentOutOfRangeException(parameterName);
            if (convertToUtc)
                time = time.ToUniversalTime();
        }

        /// <summary>
        /// A host name or address must be given and be a valid DNS name or IP address.
        /// </summary>
        public static void CheckHostName(string hostName, string parameterName)
        {
            CheckName(hostName, parameterName);
            if (Uri.CheckHostName(hostName) == UriHostNameType.Unknown)
                throw new ArgumentException(InvalidValue, parameterName);
        }

        public static void CheckUri(string uri, string parameterName)
        {
            CheckName(uri, parameterName);
            if (!Uri.IsWellFormedUriString(uri, UriKind.Absolute))
                throw new ArgumentException(InvalidValue, parameterName);
        }

        /// <summary>
        /// A version is four numbers separated by periods (1.0.0.0), as the server service checks it.
        /// </summary>
        public static void CheckVersionString(string value, string parameterName)
        {
            if (string.IsNullOrEmpty(value) || !Regex.IsMatch(value, "^(\\d+\\.){3}(\\d+)$"))
                throw new ArgumentException(InvalidValue, parameterName);
        }
    
        /// <summary>
        /// Recordings are kept at least a minute.
        /// </summary>
        public static void CheckRetainMinutes(int retainMinutes, string parameterName)
        {
            if (retainMinutes <= 0)
                throw new ArgumentOutOfRangeException(parameterName);
        }

        /// <summary>
        /// A storage holds at least a megabyte.
        /// </summary>
        public static void CheckMaxSize(long maxSize, string parameterName)
        {
            if (maxSize <= 0)
                throw new ArgumentOutOfRangeException(parameterName);
        }

        public static void ValidateInt32(int? value, string parameterName, int minimum, int maximum, bool allowNull)
        {
            ValidateDouble(value, parameterName, minimum, maximum, allowNull);
        }

        /// <summary>
        /// A network port is 1 to 65535.
        /// </summary>
        public static void CheckNetworkPort(int? port, string parameterName, bool allowNull)
        {
            ValidateInt32(port, parameterName, 1, ushort.MaxValue, allowNull);
        }

        /// <summary>
        /// A path must be given and hold only characters that paths may hold.
        /// </summary>
        public static void CheckPath(string path, string parameterName)
        {
            CheckName(path, parameterName);
            if (path.IndexOfAny(System.IO.Path.GetInvalidPathChars()) >= 0)
                throw new ArgumentException(InvalidValue, parameterName);
        }

        /// <summary>
        /// A user name (or its password) must be given unless the default credentials are used.
        /// </summary>
        public static void CheckUserName(string userName, string parameterName, bool useDefaultCredentials)
        {
            if (!useDefaultCredentials)
                CheckObjectReference(userName, parameterName);
        }
    
        /// <summary>
        /// The value must be a member of its enumeration.
        /// </summary>
        public static void CheckEnumValue<T>(T value, string parameterName) where T : struct, Enum
        {
            if (!Enum.IsDefined(typeof(T), value))
                throw new ArgumentOutOfRangeException(parameterName);
        }

        /// <summary>
        /// The name must be one of T's members, exactly as Enum.Parse reads it.
        /// </summary>
        public static void CheckEnumValue<T>(string value, string parameterName) where T : struct, Enum
        {
            if (value == null || !Enum.IsDefined(typeof(T), value))
                throw new ArgumentOutOfRangeException(parameterName);
        }

        /// <summary>
        /// A nullable enum value is a member of its enumeration, or null where allowed.
        /// </summary>
        private static void CheckEnumValue<T>(T? value, string parameterName, bool allowNull) where T : struct, Enum
        {
            if (value.HasValue)
                CheckEnumValue(value.Value, parameterName);
            else if (!allowNull)
                throw new ArgumentNullException(parameterName);
        }

        public static void GridSize(VideoOS.Management.Common.GridSize.GridSizeType? value, string parameterName, bool allowNull)
        {
            CheckEnumValue(value, parameterName, allowNull);
        }

        public static void MotionDetectionThresholdMilliseconds(VideoOS.Management.Common.ProcessTime.ProcessTimeType? value, string parameterName, bool allowNull)
        {
            CheckEnumValue(value, parameterName, allowNull);
        }

        public static void MotionDetectionMethod(VideoOS.Management.Common.DetectionMethod.DetectionMethodType? value, string parameterName, bool allowNull)
        {
            CheckEnumValue(value, parameterName, allowNull);
        }

        public static void MotionDetectionHardwareAcceleration(VideoOS.Management.Common.HardwareAccelerationMode.HardwareAccelerationModeType? value, string parameterName, bool allowNull)
        {
            CheckEnumValue(value, parameterName, allowNull);
        }

        /// <summary>
        /// Motion regions are one '0' or '1' a grid cell, as many as the grid has cells where its size is known.
        /// </summary>
        public static void GridRegions(string regions, string parameterName, int? requiredLength)
        {
            CheckObjectReference(regions, parameterName);
            if (requiredLength.HasValue && regions.Length != requiredLength.Value || !Regex.IsMatch(regions, "^[01]*$"))
                throw new ArgumentException(InvalidValue, parameterName);
        }

        /// <summary>
        /// A GIS position is a Well Known Text point, "POINT (x y)".
        /// </summary>
        public static void CheckIsWKTPoint(string gisPoint, string parameterName, IGeminiRequestContext requestContext, bool allowNull)
        {
            if (string.IsNullOrEmpty(gisPoint) && allowNull)
                return;
            CheckObjectReference(gisPoint, parameterName);
            if (!Regex.IsMatch(gisPoint, @"^\s*POINT\s*\(\s*[-+]?[0-9.]+(E[-+]?[0-9]+)?\s+[-+]?[0-9.]+(E[-+]?[0-9]+)?\s*\)\s*$", RegexOptions.IgnoreCase))
                throw new ArgumentException(InvalidValue, parameterName);
        }

        /// <summary>
        /// A shortcut is a number; empty clears it (as the Configuration API's client settings check it).
        /// </summary>
        public static void CheckShortcut(string shortcut, string parameterName, bool allowNull)
        {
            if (string.IsNullOrEmpty(shortcut) && allowNull)
                return;
            CheckObjectReference(shortcut, parameterName);
            if (!int.TryParse(shortcut, out _))
                throw new ArgumentException(InvalidValue, parameterName);
        }

        /// <summary>
        /// A definition stored in an xml column must be given and be well-formed XML.
        /// </summary>
        private static void CheckXml(string xml, string parameterName)
        {
            CheckName(xml, parameterName);
            try
            {
                System.Xml.Linq.XDocument.Parse(xml);
            }
            catch (System.Xml.XmlException)
            {
                throw new ArgumentException(InvalidValue, parameterName);
            }
        }

        public static void CheckSchedule(string scheduleXml, string parameterName)
        {
            CheckXml(scheduleXml, parameterName);
        }

        public static void CheckPatrollingProfileDefinition(string parameterName, string definitionXml)
        {
            CheckXml(definitionXml, parameterName);
        }

        /// <summary>
        /// A time profile's definition must be given and well-formed XML (the profile's type selects the stored type).
        /// </summary>
        public static void CheckTimeProfileDefinitionXml(string definitionXml, VideoOS.Management.Server.TimeProfileType type, string parameterName)
        {
            CheckXml(definitionXml, parameterName);
        }

        /// <summary>
        /// Scan ranges: ip addresses and ranges of addresses ("first-last"), separated by ';'.
        /// </summary>
        public static void CheckAddressIntervals(string addressIntervals, string parameterName, bool allowNull)
        {
            if (string.IsNullOrEmpty(addressIntervals) && allowNull)
                return;
            CheckName(addressIntervals, parameterName);
            foreach (string interval in addressIntervals.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] addresses = interval.Split('-');
                System.Net.IPAddress ipAddress;
                if (addresses.Length > 2 || Array.Exists(addresses, address => !System.Net.IPAddress.TryParse(address.Trim(), out ipAddress)))
                    throw new ArgumentException(InvalidValue, parameterName);
            }
        }

        /// <summary>
        /// A server group structure type must be given (ServerGroup parses it).
        /// </summary>
        public static void CheckGroupStructureType(ref string groupStructureType, string parameterName, bool allowNull)
        {
            CheckName(groupStructureType, parameterName, allowNull);
        }

        /// <summary>
        /// A user-defined event's subtype must be given and fit its varchar(36) column.
        /// </summary>
        public static void CheckUserDefinedEvenSubtype(string subtype, string parameterName)
        {
            CheckName(subtype, parameterName);
            if (subtype.Length > 36)
                throw new ArgumentOutOfRangeException(parameterName);
        }

        public static void CheckAspectRatio<T>(T value, string parameterName) where T : struct, Enum
        {
            CheckEnumValue(value, parameterName);
        }

        public static void CheckElementInsertionMethod<T>(T value, string parameterName) where T : struct, Enum
        {
            CheckEnumValue(value, parameterName);
        }

        public static void CheckPresetLayoutMethod<T>(T value, string parameterName) where T : struct, Enum
        {
            CheckEnumValue(value, parameterName);
        }

        /// <summary>
        /// A monitor's state is its XML, as UpdateMonitorState stores it: given, well-formed, at most MonitorStateMaxLength.
        /// </summary>
        public static void CheckMonitorState(string xmlState, string parameterName)
        {
            CheckXml(xmlState, parameterName);
            if (xmlState.Length > MonitorComponent.MonitorStateMaxLength)
                throw new ArgumentOutOfRangeException(parameterName);
        }

        /// <summary>
        /// A frame rate is more than 0 frames a second.
        /// </summary>
        public static void CheckTargetFramerate(double framerate, string parameterName)
        {
            if (framerate <= 0)
                throw new ArgumentOutOfRangeException(parameterName);
        }

        public static void CheckRecordingFramerate(double? framerate, string parameterName, bool allowNull)
        {
            if (!framerate.HasValue && allowNull)
                return;
            CheckHasValue(framerate, parameterName);
            CheckTargetFramerate(framerate.Value, parameterName);
        }

        /// <summary>
        /// A web address is an absolute http or https address. (What the flag asked besides stands nowhere: the callers
        /// pass true for the recording servers', tasks' and trusted issuers' addresses, false for the hosting servers'.)
        /// </summary>
        public static void CheckWebAddress(string address, bool checkIsLocal, string parameterName)
        {
            CheckUri(address, parameterName);
            string scheme = new Uri(address).Scheme;
            if (scheme != Uri.UriSchemeHttp && scheme != Uri.UriSchemeHttps)
                throw new ArgumentException(InvalidValue, parameterName);
        }

        /// <summary>
        /// A secure web address is an absolute https address.
        /// </summary>
        public static void CheckSecureWebAddress(string address, string parameterName, bool allowNull)
        {
            if (address == null && allowNull)
                return;
            CheckUri(address, parameterName);
            if (new Uri(address).Scheme != Uri.UriSchemeHttps)
                throw new ArgumentException(InvalidValue, parameterName);
        }

        /// <summary>
        /// A public web server address may be empty (no public access); else it is a host name or address.
        /// </summary>
        public static void CheckPublicWebAddress(string hostName, string parameterName)
        {
            if (!string.IsNullOrEmpty(hostName))
                CheckHostName(hostName, parameterName);
        }

        /// <summary>
        /// A hardware address is an absolute address (http://host:port/).
        /// </summary>
        public static void CheckHardwareAddress(string address, string parameterName, bool allowNull)
        {
            if (address == null && allowNull)
                return;
            CheckUri(address, parameterName);
        }

        /// <summary>
        /// A hardware user name may be empty (the device asks for none), not missing unless allowed.
        /// </summary>
        public static void CheckHardwareUserName(string userName, string parameterName, bool allowNull)
        {
            if (userName == null && allowNull)
                return;
            CheckStringNotNull(userName, parameterName);
        }

        /// <summary>
        /// A multicast address is an IPv4 (224.0.0.0/4) or IPv6 (ff00::/8) multicast address.
        /// </summary>
        public static void ValidateMulticastIP(string address, string parameterName, bool allowNull)
        {
            if (string.IsNullOrEmpty(address) && allowNull)
                return;
            if (!System.Net.IPAddress.TryParse(address, out System.Net.IPAddress ip))
                throw new ArgumentException(InvalidValue, parameterName);
            byte first = ip.GetAddressBytes()[0];
            if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6 ? !ip.IsIPv6Multicast : (first & 0xF0) != 0xE0)
                throw new ArgumentException(InvalidValue, parameterName);
        }

        /// <summary>
        /// "true" or "false" (any case). A value that is neither throws when asked, else it reads as false.
        /// </summary>
        public static bool? CheckBooleanStringValue(string value, string parameterName, bool throwExceptionOnParseError)
        {
            if (bool.TryParse(value, out bool result))
                return result;
            if (throwExceptionOnParseError)
                throw new ArgumentException(InvalidValue, parameterName);
            return false;
        }

        /// <summary>
        /// Each server address must be given with an absolute address; a missing array only where allowed.
        /// </summary>
        public static void CheckServerAddressArray(VideoOS.Management.Common.ServerAddress[] addresses, string parameterName, bool allowNull)
        {
            if (addresses == null && allowNull)
                return;
            CheckObjectReference(addresses, parameterName);
            foreach (var address in addresses)
            {
                CheckObjectReference(address, parameterName);
                CheckUri(address.URL, parameterName);
            }
        }

        public static void CheckShortName(string shortName, string parameterName, bool allowNull)
        {
            CheckName(shortName, parameterName, allowNull);
        }

        public static void CheckGuidValue(string value, string parameterName)
        {
            if (!Guid.TryParse(value, out _))
                throw new ArgumentException(InvalidValue, parameterName);
        }

        /// <summary>
        /// Each id of the array is a number; an empty array is refused unless allowed.
        /// </summary>
        public static void CheckObjectIdInt32Array(string[] ids, string parameterName, bool allowEmpty)
        {
            if (ids == null)
                throw new ArgumentNullException(parameterName);
            if (ids.Length == 0 && !allowEmpty)
                throw new ArgumentException(InvalidValue, parameterName);
            for (int i = 0; i < ids.Length; i++)
                CheckObjectIdAsInt32(ref ids[i], parameterName);
        }

        public static void CheckDateTime(ref DateTime time, string parameterName)
        {
            CheckDateTimeHigherThan1900(ref time, parameterName);
        }

        /// <summary>
        /// Credentials must be given unless the default credentials are used.
        /// </summary>
        public static void CheckCredentialList(object credentials, string parameterName, bool useDefaultCredentials)
        {
            if (!useDefaultCredentials)
                CheckObjectReference(credentials, parameterName);
        }

        /// <summary>
        /// A login provider's callback path is a path on this server: it starts with "/".
        /// </summary>
        public static void CheckLoginProviderCallbackPath(string callbackPath, string parameterName, bool allowNull = false)
        {
            if (callbackPath == null && allowNull)
                return;
            CheckName(callbackPath, parameterName);
            if (!callbackPath.StartsWith("/", StringComparison.Ordinal) || !Uri.IsWellFormedUriString(callbackPath, UriKind.Relative))
                throw new ArgumentException(InvalidValue, parameterName);
        }
    }
}
