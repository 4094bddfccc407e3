namespace VideoOS.Management.Server
{
    using System;
    using VideoOS.Management.Common;
    using VideoOS.Management.Server.Properties;
    /// <summary>
    /// VMO exception factory.
    /// </summary>
    internal static partial class VmoExceptionFactory
    {
        #region Methods
        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO64100_VmoServerServiceException(string name)
        {
            // nameof takes the stored parameter name from the C# identifier, so it is "name" in
            // lower case, and renaming the parameter changes the name consumers receive. The
            // MessageParameters initializer calls Add on the collection the new exception already
            // holds rather than assigning a new one, so that collection must exist once the
            // constructor returns. A null name renders as empty text in the message while the
            // parameter keeps the null.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO64100, name))
            {
                ErrorCode = 64100,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO64100_VmoServerServiceException(string name, Exception innerException)
        {
            // Message, code and parameter are the same as in the overload without an inner
            // exception, so callers matching on ErrorCode or on the parameters cannot tell the two
            // apart. The message is built before the object is created, so a FormatException from
            // the resource text is thrown in place of wrapping innerException.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO64100, name), innerException)
            {
                ErrorCode = 64100,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO64101_VmoServerServiceException()
        {
            // The resource text becomes the message as it stands, with no string.Format pass.
            // Braces in it are therefore shown literally rather than read as placeholders, and no
            // message parameters are added. The code 64101 is assigned through the object
            // initializer, after the constructor has run.
            return new VmoServerServiceException(VmoResources.VMO64101)
            {
                ErrorCode = 64101,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO64101_VmoServerServiceException(Exception innerException)
        {
            // The message is the same unformatted resource text as the overload without an inner
            // exception, and the code is the same 64101.
            return new VmoServerServiceException(VmoResources.VMO64101, innerException)
            {
                ErrorCode = 64101,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO64102_VmoServerServiceException()
        {
            // The resource text is passed verbatim and no parameters are added, so any placeholder
            // in VMO64102 stays visible as literal braces.
            return new VmoServerServiceException(VmoResources.VMO64102)
            {
                ErrorCode = 64102,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO64102_VmoServerServiceException(Exception innerException)
        {
            // Same code and verbatim text as the parameterless overload; only innerException
            // differs.
            return new VmoServerServiceException(VmoResources.VMO64102, innerException)
            {
                ErrorCode = 64102,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO64103_VmoServerServiceException(string name)
        {
            // The single argument fills {0}, and the stored name is "name" via nameof, as in the
            // 64100 factory.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO64103, name))
            {
                ErrorCode = 64103,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO64103_VmoServerServiceException(string name, Exception innerException)
        {
            // Text, code and parameter match the overload above; innerException only reaches the
            // constructor.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO64103, name), innerException)
            {
                ErrorCode = 64103,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO64104_VmoServerServiceException()
        {
            // The text is unformatted and no parameters are added, so the code 64104 is the only
            // structured data on this exception.
            return new VmoServerServiceException(VmoResources.VMO64104)
            {
                ErrorCode = 64104,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO64104_VmoServerServiceException(Exception innerException)
        {
            // Same code and text as the parameterless 64104 factory, with innerException added.
            return new VmoServerServiceException(VmoResources.VMO64104, innerException)
            {
                ErrorCode = 64104,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO64105_VmoServerServiceException()
        {
            // The resource VMO64105 is used verbatim, and the code must stay 64105 to match both
            // the key and the method name.
            return new VmoServerServiceException(VmoResources.VMO64105)
            {
                ErrorCode = 64105,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO64105_VmoServerServiceException(Exception innerException)
        {
            // Identical to the parameterless 64105 factory apart from innerException.
            return new VmoServerServiceException(VmoResources.VMO64105, innerException)
            {
                ErrorCode = 64105,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65000_VmoServerServiceException(int status, string @namespace, string id)
        {
            // The three arguments fill placeholders {0}, {1} and {2} in that order. Each
            // MessageParameter carries the same index as its placeholder, so reordering one list
            // without the other makes the stored values disagree with the text. If the resource
            // text names a placeholder above {2}, string.Format throws FormatException here,
            // before any exception object exists. Status is rendered with the invariant culture in
            // the message and in its parameter, so a status of -1 gives "-1" in both, whatever
            // negative sign the thread culture uses. Namespace and ID are stored as given, and a
            // null one shows as empty text in the message.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65000, status, @namespace, id))
            {
                ErrorCode = 65000,
                MessageParameters = { { 0, new MessageParameter(0, "Status", status.ToString(System.Globalization.CultureInfo.InvariantCulture)) }, { 1, new MessageParameter(1, "Namespace", @namespace) }, { 2, new MessageParameter(2, "ID", id) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65000_VmoServerServiceException(int status, string @namespace, string id, Exception innerException)
        {
            // This matches the overload without an inner exception in text, code and the three
            // indexed parameters. Only innerException is added, and it goes to the constructor.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65000, status, @namespace, id), innerException)
            {
                ErrorCode = 65000,
                MessageParameters = { { 0, new MessageParameter(0, "Status", status.ToString(System.Globalization.CultureInfo.InvariantCulture)) }, { 1, new MessageParameter(1, "Namespace", @namespace) }, { 2, new MessageParameter(2, "ID", id) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65001_VmoServerServiceException(int status, string @namespace, string id)
        {
            // The argument order and indexes are the same as for 65000, and only the resource key
            // and code differ. Both must name 65001, or the text and the code describe different
            // errors.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65001, status, @namespace, id))
            {
                ErrorCode = 65001,
                MessageParameters = { { 0, new MessageParameter(0, "Status", status.ToString(System.Globalization.CultureInfo.InvariantCulture)) }, { 1, new MessageParameter(1, "Namespace", @namespace) }, { 2, new MessageParameter(2, "ID", id) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65001_VmoServerServiceException(int status, string @namespace, string id, Exception innerException)
        {
            // Text, code and parameters are identical to the overload above; innerException is the
            // only addition.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65001, status, @namespace, id), innerException)
            {
                ErrorCode = 65001,
                MessageParameters = { { 0, new MessageParameter(0, "Status", status.ToString(System.Globalization.CultureInfo.InvariantCulture)) }, { 1, new MessageParameter(1, "Namespace", @namespace) }, { 2, new MessageParameter(2, "ID", id) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65002_VmoServerServiceException()
        {
            // No string.Format pass, so the text of VMO65002 appears exactly as stored and carries
            // no parameters.
            return new VmoServerServiceException(VmoResources.VMO65002)
            {
                ErrorCode = 65002,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65002_VmoServerServiceException(Exception innerException)
        {
            // The code and text are the same as the parameterless overload; only innerException is
            // added.
            return new VmoServerServiceException(VmoResources.VMO65002, innerException)
            {
                ErrorCode = 65002,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65003_VmoServerServiceException()
        {
            // The resource text is used verbatim, and the code 65003 must match the key VMO65003.
            return new VmoServerServiceException(VmoResources.VMO65003)
            {
                ErrorCode = 65003,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65003_VmoServerServiceException(Exception innerException)
        {
            // This matches the parameterless 65003 factory, with innerException passed on.
            return new VmoServerServiceException(VmoResources.VMO65003, innerException)
            {
                ErrorCode = 65003,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65004_VmoServerServiceException()
        {
            // The text is unformatted and the parameter collection is left as the constructor
            // created it.
            return new VmoServerServiceException(VmoResources.VMO65004)
            {
                ErrorCode = 65004,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65004_VmoServerServiceException(Exception innerException)
        {
            // Same code and text as the parameterless 65004 factory; innerException is the only
            // difference.
            return new VmoServerServiceException(VmoResources.VMO65004, innerException)
            {
                ErrorCode = 65004,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65005_VmoServerServiceException(string name)
        {
            // This stores the literal "Name" with a capital letter, where the nameof-based
            // factories store "name". The stored spelling here is fixed by the literal and does
            // not follow a rename of the C# parameter.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65005, name))
            {
                ErrorCode = 65005,
                MessageParameters = { { 0, new MessageParameter(0, "Name", name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65005_VmoServerServiceException(string name, Exception innerException)
        {
            // This stores the literal "Name", as the overload without an inner exception does, so
            // both report the same casing.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65005, name), innerException)
            {
                ErrorCode = 65005,
                MessageParameters = { { 0, new MessageParameter(0, "Name", name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65006_VmoServerServiceException(string value, string name)
        {
            // Both arguments are strings, so a call that swaps value and name still compiles. It
            // would put each in the other's place in the text and in the stored parameters alike,
            // because both follow the same order: Value at index 0, Name at index 1.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65006, value, name))
            {
                ErrorCode = 65006,
                MessageParameters = { { 0, new MessageParameter(0, "Value", value) }, { 1, new MessageParameter(1, "Name", name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65006_VmoServerServiceException(string value, string name, Exception innerException)
        {
            // The Value and Name order and indexes are the same as in the overload above, so the
            // two forms stay interchangeable for consumers.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65006, value, name), innerException)
            {
                ErrorCode = 65006,
                MessageParameters = { { 0, new MessageParameter(0, "Value", value) }, { 1, new MessageParameter(1, "Name", name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65007_VmoServerServiceException(string message)
        {
            // message here is only a value for slot {0} of the VMO65007 text, not the exception's
            // whole message. It is also stored under the parameter name "Message".
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65007, message))
            {
                ErrorCode = 65007,
                MessageParameters = { { 0, new MessageParameter(0, "Message", message) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65007_VmoServerServiceException(string message, Exception innerException)
        {
            // The text and the "Message" parameter are identical to the overload above;
            // innerException is extra.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65007, message), innerException)
            {
                ErrorCode = 65007,
                MessageParameters = { { 0, new MessageParameter(0, "Message", message) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65008_VmoServerServiceException(string name)
        {
            // The stored name is the literal "Name", not the lowercase form nameof would give.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65008, name))
            {
                ErrorCode = 65008,
                MessageParameters = { { 0, new MessageParameter(0, "Name", name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65008_VmoServerServiceException(string name, Exception innerException)
        {
            // Same literal "Name" and code 65008 as the overload above, with innerException added.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65008, name), innerException)
            {
                ErrorCode = 65008,
                MessageParameters = { { 0, new MessageParameter(0, "Name", name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65009_VmoServerServiceException()
        {
            // The resource text is passed through unformatted, with no parameters.
            return new VmoServerServiceException(VmoResources.VMO65009)
            {
                ErrorCode = 65009,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65009_VmoServerServiceException(Exception innerException)
        {
            // Code and text match the parameterless 65009 factory.
            return new VmoServerServiceException(VmoResources.VMO65009, innerException)
            {
                ErrorCode = 65009,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65010_VmoServerServiceException()
        {
            // The text of VMO65010 is used verbatim; the code must match that key.
            return new VmoServerServiceException(VmoResources.VMO65010)
            {
                ErrorCode = 65010,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65010_VmoServerServiceException(Exception innerException)
        {
            // Same as the parameterless 65010 factory, plus innerException.
            return new VmoServerServiceException(VmoResources.VMO65010, innerException)
            {
                ErrorCode = 65010,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65011_VmoServerServiceException(string idTimeProfile)
        {
            // The stored name is the literal "IDTimeProfile", not the identifier idTimeProfile, so
            // the casing consumers see is fixed here.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65011, idTimeProfile))
            {
                ErrorCode = 65011,
                MessageParameters = { { 0, new MessageParameter(0, "IDTimeProfile", idTimeProfile) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65011_VmoServerServiceException(string idTimeProfile, Exception innerException)
        {
            // This keeps the literal "IDTimeProfile" name and index 0, matching the overload
            // above.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65011, idTimeProfile), innerException)
            {
                ErrorCode = 65011,
                MessageParameters = { { 0, new MessageParameter(0, "IDTimeProfile", idTimeProfile) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65012_VmoServerServiceException(string macaddress)
        {
            // nameof makes the stored name the all-lowercase identifier "macaddress". The value
            // goes into the text and the parameter unchanged; its format is not checked or
            // normalized here.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65012, macaddress))
            {
                ErrorCode = 65012,
                MessageParameters = { { 0, new MessageParameter(0, nameof(macaddress), macaddress) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65012_VmoServerServiceException(string macaddress, Exception innerException)
        {
            // Same lowercase "macaddress" name and unchanged value as the overload above.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65012, macaddress), innerException)
            {
                ErrorCode = 65012,
                MessageParameters = { { 0, new MessageParameter(0, nameof(macaddress), macaddress) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65013_VmoServerServiceException(string id)
        {
            // The stored name is the lowercase "id" taken by nameof. It differs from the literal
            // "ID" that the 65000 and 65001 factories store.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65013, id))
            {
                ErrorCode = 65013,
                MessageParameters = { { 0, new MessageParameter(0, nameof(id), id) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65013_VmoServerServiceException(string id, Exception innerException)
        {
            // Same code, text and lowercase "id" parameter as the overload above.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65013, id), innerException)
            {
                ErrorCode = 65013,
                MessageParameters = { { 0, new MessageParameter(0, nameof(id), id) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65014_VmoServerServiceException(string id)
        {
            // id fills {0} of VMO65014 and is stored under the lowercase name "id".
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65014, id))
            {
                ErrorCode = 65014,
                MessageParameters = { { 0, new MessageParameter(0, nameof(id), id) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65014_VmoServerServiceException(string id, Exception innerException)
        {
            // Identical to the overload above except for innerException.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65014, id), innerException)
            {
                ErrorCode = 65014,
                MessageParameters = { { 0, new MessageParameter(0, nameof(id), id) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65015_VmoServerServiceException(string id)
        {
            // id fills {0} of VMO65015; the stored name follows the identifier through nameof.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65015, id))
            {
                ErrorCode = 65015,
                MessageParameters = { { 0, new MessageParameter(0, nameof(id), id) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65015_VmoServerServiceException(string id, Exception innerException)
        {
            // Text, code and parameter repeat the overload above.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65015, id), innerException)
            {
                ErrorCode = 65015,
                MessageParameters = { { 0, new MessageParameter(0, nameof(id), id) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65016_VmoServerServiceException()
        {
            // The text is unformatted and carries no parameters.
            return new VmoServerServiceException(VmoResources.VMO65016)
            {
                ErrorCode = 65016,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65016_VmoServerServiceException(Exception innerException)
        {
            // Same as the parameterless 65016 factory, with innerException.
            return new VmoServerServiceException(VmoResources.VMO65016, innerException)
            {
                ErrorCode = 65016,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65017_VmoServerServiceException(int drivernumber)
        {
            // drivernumber is formatted twice, once by string.Format and once by ToString, both
            // with the invariant culture, so the message and the stored parameter hold identical
            // digits. A driver number of 1024 appears as "1024" in both, never with a culture's
            // group separator. The stored name comes from nameof, so it is the lowercase
            // identifier "drivernumber" and follows any rename of the C# parameter.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65017, drivernumber))
            {
                ErrorCode = 65017,
                MessageParameters = { { 0, new MessageParameter(0, nameof(drivernumber), drivernumber.ToString(System.Globalization.CultureInfo.InvariantCulture)) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65017_VmoServerServiceException(int drivernumber, Exception innerException)
        {
            // drivernumber is formatted with the invariant culture in both places, as in the
            // overload above, so the digits agree.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65017, drivernumber), innerException)
            {
                ErrorCode = 65017,
                MessageParameters = { { 0, new MessageParameter(0, nameof(drivernumber), drivernumber.ToString(System.Globalization.CultureInfo.InvariantCulture)) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65018_VmoServerServiceException(string id)
        {
            // id fills {0} of VMO65018 and is stored under "id".
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65018, id))
            {
                ErrorCode = 65018,
                MessageParameters = { { 0, new MessageParameter(0, nameof(id), id) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65018_VmoServerServiceException(string id, Exception innerException)
        {
            // Same text, code and parameter as the overload above.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65018, id), innerException)
            {
                ErrorCode = 65018,
                MessageParameters = { { 0, new MessageParameter(0, nameof(id), id) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65019_VmoServerServiceException(string id)
        {
            // id fills {0} of VMO65019 and is stored under "id".
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65019, id))
            {
                ErrorCode = 65019,
                MessageParameters = { { 0, new MessageParameter(0, nameof(id), id) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65019_VmoServerServiceException(string id, Exception innerException)
        {
            // Identical to the overload above apart from innerException.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65019, id), innerException)
            {
                ErrorCode = 65019,
                MessageParameters = { { 0, new MessageParameter(0, nameof(id), id) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65020_VmoServerServiceException(string id)
        {
            // id fills {0} of VMO65020 and is stored under "id".
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65020, id))
            {
                ErrorCode = 65020,
                MessageParameters = { { 0, new MessageParameter(0, nameof(id), id) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65020_VmoServerServiceException(string id, Exception innerException)
        {
            // Same text, code and parameter as the overload above.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO65020, id), innerException)
            {
                ErrorCode = 65020,
                MessageParameters = { { 0, new MessageParameter(0, nameof(id), id) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65021_VmoServerServiceException()
        {
            // The text of VMO65021 is used as stored, with no formatting and no parameters.
            return new VmoServerServiceException(VmoResources.VMO65021)
            {
                ErrorCode = 65021,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65021_VmoServerServiceException(Exception innerException)
        {
            // Same code and verbatim text as the parameterless 65021 factory.
            return new VmoServerServiceException(VmoResources.VMO65021, innerException)
            {
                ErrorCode = 65021,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65022_VmoServerServiceException()
        {
            // The text of VMO65022 is used as stored, with no formatting and no parameters.
            return new VmoServerServiceException(VmoResources.VMO65022)
            {
                ErrorCode = 65022,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO65022_VmoServerServiceException(Exception innerException)
        {
            // Same as the parameterless 65022 factory, plus innerException.
            return new VmoServerServiceException(VmoResources.VMO65022, innerException)
            {
                ErrorCode = 65022,
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO66000_VmoServerServiceException(string name)
        {
            // Every 66xxx factory stores the lowercase "name" through nameof. The code, the
            // resource key and the method name must all carry the same number.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO66000, name))
            {
                ErrorCode = 66000,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO66000_VmoServerServiceException(string name, Exception innerException)
        {
            // Text, code and parameter repeat the overload above.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO66000, name), innerException)
            {
                ErrorCode = 66000,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO66001_VmoServerServiceException(string name)
        {
            // name fills {0} of VMO66001; a null renders as empty text.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO66001, name))
            {
                ErrorCode = 66001,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO66001_VmoServerServiceException(string name, Exception innerException)
        {
            // Identical to the overload above except for innerException.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO66001, name), innerException)
            {
                ErrorCode = 66001,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO66002_VmoServerServiceException(string name)
        {
            // name fills {0} of VMO66002 and is stored at index 0.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO66002, name))
            {
                ErrorCode = 66002,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO66002_VmoServerServiceException(string name, Exception innerException)
        {
            // Same text, code and parameter as the overload above.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO66002, name), innerException)
            {
                ErrorCode = 66002,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO66003_VmoServerServiceException(string name)
        {
            // name fills {0} of VMO66003 and is stored under "name".
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO66003, name))
            {
                ErrorCode = 66003,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO66003_VmoServerServiceException(string name, Exception innerException)
        {
            // Identical to the overload above apart from innerException.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO66003, name), innerException)
            {
                ErrorCode = 66003,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO66004_VmoServerServiceException(string name)
        {
            // name fills {0} of VMO66004 and is stored under "name".
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO66004, name))
            {
                ErrorCode = 66004,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO66004_VmoServerServiceException(string name, Exception innerException)
        {
            // Same as the overload above, plus innerException.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO66004, name), innerException)
            {
                ErrorCode = 66004,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO66005_VmoServerServiceException(string name)
        {
            // name fills {0} of VMO66005 and is stored under "name".
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO66005, name))
            {
                ErrorCode = 66005,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO66005_VmoServerServiceException(string name, Exception innerException)
        {
            // Text, code and parameter match the overload above.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO66005, name), innerException)
            {
                ErrorCode = 66005,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO66006_VmoServerServiceException(string name)
        {
            // name fills {0} of VMO66006 and is stored under "name".
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO66006, name))
            {
                ErrorCode = 66006,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO66006_VmoServerServiceException(string name, Exception innerException)
        {
            // Identical to the overload above except for innerException.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO66006, name), innerException)
            {
                ErrorCode = 66006,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO66007_VmoServerServiceException(string name)
        {
            // name fills {0} of VMO66007 and is stored under "name".
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO66007, name))
            {
                ErrorCode = 66007,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO66007_VmoServerServiceException(string name, Exception innerException)
        {
            // Same text, code and parameter as the overload above.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO66007, name), innerException)
            {
                ErrorCode = 66007,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO66008_VmoServerServiceException(string name)
        {
            // name fills {0} of VMO66008 and is stored under "name".
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO66008, name))
            {
                ErrorCode = 66008,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO66008_VmoServerServiceException(string name, Exception innerException)
        {
            // Identical to the overload above apart from innerException.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO66008, name), innerException)
            {
                ErrorCode = 66008,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO66009_VmoServerServiceException(string name)
        {
            // name fills {0} of VMO66009 and is stored under "name".
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO66009, name))
            {
                ErrorCode = 66009,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO66009_VmoServerServiceException(string name, Exception innerException)
        {
            // Same as the overload above, plus innerException.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO66009, name), innerException)
            {
                ErrorCode = 66009,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception.
        /// </summary>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO66010_VmoServerServiceException(string name)
        {
            // name fills {0} of VMO66010 and is stored under "name".
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO66010, name))
            {
                ErrorCode = 66010,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }

        /// <summary>
        /// Creates a VmoServerServiceException exception with an inner exception.
        /// </summary>
        /// <param name="innerException">The inner exception.</param>
        /// <returns>Created exception object.</returns>
        public static VmoServerServiceException VMO66010_VmoServerServiceException(string name, Exception innerException)
        {
            // Text, code and parameter repeat the overload above.
            return new VmoServerServiceException(string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO66010, name), innerException)
            {
                ErrorCode = 66010,
                MessageParameters = { { 0, new MessageParameter(0, nameof(name), name) } },
            };
        }
        #endregion
    }
}
