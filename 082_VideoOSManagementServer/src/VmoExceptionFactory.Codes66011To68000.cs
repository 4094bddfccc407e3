/*
 * Builds the exceptions for error codes 66011 through 68000 on demand. Each code has a pair of
 * static methods: one that takes only the message values and one that also takes an inner
 * exception. Each method reads the message text for its code from VmoResources. Where the code has
 * values to show, it fills them in with string.Format under the invariant culture. Each method
 * sets ErrorCode to the number in its own name and records every value as a positional, named
 * MessageParameter. The methods return a fresh exception and throw nothing themselves, leaving the
 * throw to the caller, and no state is shared between calls.
 */
namespace VideoOS.Management.Server
{
    using System;
    using System.Globalization;

    /// <summary> Exception factory </summary>
    internal static partial class VmoExceptionFactory
    {
        /// <summary>
        /// The service is not running ({name}).
        /// </summary>
        public static VmoServerServiceException VMO66011_VmoServerServiceException(string name)
        {
            // Fills {0} of the VMO66011 resource text with name under the invariant culture; a
            // null name formats as empty text instead of failing.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO66011, name))
            {
                ErrorCode = 66011,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66011_VmoServerServiceException(string name, Exception innerException)
        {
            // Gives the same message, code and parameter as the one-argument overload, but also
            // passes innerException to the constructor so the underlying cause stays reachable
            // from the result.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO66011, name), innerException)
            {
                ErrorCode = 66011,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// The service is not installed ({name}).
        /// </summary>
        public static VmoServerServiceException VMO66012_VmoServerServiceException(string name)
        {
            // ErrorCode is set in an object initializer, which runs after the constructor, so
            // 66012 overwrites any value the constructor may have assigned.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO66012, name))
            {
                ErrorCode = 66012,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66012_VmoServerServiceException(string name, Exception innerException)
        {
            // Wrapping form of 66012; apart from the chained innerException, the text and the
            // single recorded parameter match the plain overload.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO66012, name), innerException)
            {
                ErrorCode = 66012,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// Can't find file for service ({name}).
        /// </summary>
        public static VmoServerServiceException VMO66013_VmoServerServiceException(string name)
        {
            // The MessageParameters block is a nested collection initializer: it calls Add on the
            // collection the exception already exposes and creates none, so that property must be
            // non-null after construction.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO66013, name))
            {
                ErrorCode = 66013,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66013_VmoServerServiceException(string name, Exception innerException)
        {
            // Keeps name twice, once merged into the formatted text and once unformatted as
            // parameter 0 labelled "name", so the raw value stays available apart from the
            // message.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO66013, name), innerException)
            {
                ErrorCode = 66013,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// Can't modify service parameters for a service that isn't ran as a service ({name}).
        /// </summary>
        public static VmoServerServiceException VMO66014_VmoServerServiceException(string name)
        {
            // Builds a new instance on every call and only returns it; nothing is thrown here, so
            // a caller that forgets to throw gets no error.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO66014, name))
            {
                ErrorCode = 66014,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66014_VmoServerServiceException(string name, Exception innerException)
        {
            // Wrapping variant for 66014; the culture, placeholder and parameter key are identical
            // to the plain overload, so the two differ only by the cause.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO66014, name), innerException)
            {
                ErrorCode = 66014,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// Can't change service credentials for a service that isn't ran as a service under running account ({name}).
        /// </summary>
        public static VmoServerServiceException VMO66015_VmoServerServiceException(string name)
        {
            // The entry { 0, ... } calls Add(0, parameter) with key 0 and a MessageParameter whose
            // own index is also 0, matching the first format argument.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO66015, name))
            {
                ErrorCode = 66015,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66015_VmoServerServiceException(string name, Exception innerException)
        {
            // No null check is made on innerException here; whatever is passed goes straight to
            // the constructor together with the formatted 66015 text.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO66015, name), innerException)
            {
                ErrorCode = 66015,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// Unexpected error modifying service.
        /// </summary>
        public static VmoServerServiceException VMO66016_VmoServerServiceException(string name)
        {
            // name is formatted into VMO66016 even though the doc text above shows no placeholder;
            // if the resource lacks {0}, the value is left out of the message but is still
            // recorded as parameter 0.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO66016, name))
            {
                ErrorCode = 66016,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66016_VmoServerServiceException(string name, Exception innerException)
        {
            // Cause-carrying 66016 factory; the same name reaches both the format call and the
            // parameter list, so both report the same value.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO66016, name), innerException)
            {
                ErrorCode = 66016,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// Insufficient permission to change credentials for service.
        /// </summary>
        public static VmoServerServiceException VMO66017_VmoServerServiceException(string name)
        {
            // If the VMO66017 resource contains {0}, name fills it; surplus format arguments are
            // ignored by string.Format, so a resource without a placeholder still formats without
            // error.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO66017, name))
            {
                ErrorCode = 66017,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66017_VmoServerServiceException(string name, Exception innerException)
        {
            // Chains innerException under code 66017 while the visible message is still built only
            // from the resource text and name.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO66017, name), innerException)
            {
                ErrorCode = 66017,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// Insufficient permissions to access service.
        /// </summary>
        public static VmoServerServiceException VMO66018_VmoServerServiceException(string name)
        {
            // Uses the invariant culture for formatting; because name is a string, culture has no
            // effect on its output, and the setting only fixes how the call behaves.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO66018, name))
            {
                ErrorCode = 66018,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66018_VmoServerServiceException(string name, Exception innerException)
        {
            // 66018 with a cause: the exception returned carries the formatted text, code 66018,
            // the name parameter and the given innerException.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO66018, name), innerException)
            {
                ErrorCode = 66018,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// Update to Management Server service failed, they were rolled back to their original state.
        /// </summary>
        public static VmoServerServiceException VMO66019_VmoServerServiceException(string name)
        {
            // For 66019, name goes into the message and into parameter 0; the parameter key and
            // the format position must stay equal if the resource text is reordered.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO66019, name))
            {
                ErrorCode = 66019,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66019_VmoServerServiceException(string name, Exception innerException)
        {
            // Same construction as the plain 66019 factory plus the inner exception; the two must
            // be changed together to keep their messages alike.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO66019, name), innerException)
            {
                ErrorCode = 66019,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// Unexpected error when updating Management Server service.
        /// </summary>
        public static VmoServerServiceException VMO66020_VmoServerServiceException(string name)
        {
            // Formats VMO66020 with one argument; a format item such as {1} in the resource would
            // make string.Format throw FormatException, because only one value is supplied.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO66020, name))
            {
                ErrorCode = 66020,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66020_VmoServerServiceException(string name, Exception innerException)
        {
            // Wrapping overload for 66020; the resource lookup, format call and parameter entry
            // repeat the one-argument version exactly.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO66020, name), innerException)
            {
                ErrorCode = 66020,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// An error occurred while processing the request.
        /// </summary>
        public static VmoServerServiceException VMO66030_VmoServerServiceException()
        {
            // No string.Format is used here: the VMO66030 resource text is passed unchanged, so
            // any braces in it stay literal and are never read as format items.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66030)
            {
                ErrorCode = 66030
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66030_VmoServerServiceException(Exception innerException)
        {
            // Code 66030 with a cause; no values are recorded, so MessageParameters is left as the
            // constructor created it.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66030, innerException)
            {
                ErrorCode = 66030
            };
        }

        /// <summary>
        /// Cannot run this action on this computer at the moment.
        /// </summary>
        public static VmoServerServiceException VMO66031_VmoServerServiceException()
        {
            // Message for 66031 is the raw resource string, and ErrorCode is its only extra field;
            // there are no parameters to carry.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66031)
            {
                ErrorCode = 66031
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66031_VmoServerServiceException(Exception innerException)
        {
            // Attaches innerException to the fixed 66031 text, so the reason for the failure is
            // kept without changing the shown message.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66031, innerException)
            {
                ErrorCode = 66031
            };
        }

        /// <summary>
        /// Invalid product code.
        /// </summary>
        public static VmoServerServiceException VMO66032_VmoServerServiceException()
        {
            // 66032 takes no arguments; the text depends only on the resource, so every call
            // yields the same message.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66032)
            {
                ErrorCode = 66032
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66032_VmoServerServiceException(Exception innerException)
        {
            // 66032 with a chained cause; only the inner exception separates this result from the
            // parameterless one.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66032, innerException)
            {
                ErrorCode = 66032
            };
        }

        /// <summary>
        /// File corruption detected when uploading hotfixes to Management Server, please re-download the hotfix and try upload again.
        /// </summary>
        public static VmoServerServiceException VMO66033_VmoServerServiceException()
        {
            // Copies VMO66033 into the message verbatim; because nothing is formatted, text that
            // would be invalid as a format string still cannot throw here.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66033)
            {
                ErrorCode = 66033
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66033_VmoServerServiceException(Exception innerException)
        {
            // Wraps innerException under code 66033; the cause is passed to the constructor, and
            // ErrorCode is then set by the initializer.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66033, innerException)
            {
                ErrorCode = 66033
            };
        }

        /// <summary>
        /// Connection to Management Server was lost, Management Client will exit.
        /// </summary>
        public static VmoServerServiceException VMO66034_VmoServerServiceException()
        {
            // Creates the 66034 exception from its fixed resource text; the caller decides when it
            // is thrown.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66034)
            {
                ErrorCode = 66034
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66034_VmoServerServiceException(Exception innerException)
        {
            // Chained version of 66034, so the lower-level exception stays on the returned object
            // as its cause.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66034, innerException)
            {
                ErrorCode = 66034
            };
        }

        /// <summary>
        /// Password must be between {minHardwarePasswordLength} and {maxHardwarePasswordLength} characters long.
        /// </summary>
        public static VmoServerServiceException VMO66035_VmoServerServiceException(string minHardwarePasswordLength, string maxHardwarePasswordLength)
        {
            // The two strings fill {0} and {1} in order; for example, "8" and "64" put 8 where the
            // first item sits and 64 where the second sits, with no numeric formatting since both
            // are already text.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO66035, minHardwarePasswordLength, maxHardwarePasswordLength))
            {
                ErrorCode = 66035,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "minHardwarePasswordLength", minHardwarePasswordLength) },
                    { 1, new VideoOS.Management.Common.MessageParameter(1, "maxHardwarePasswordLength", maxHardwarePasswordLength) }
                }
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66035_VmoServerServiceException(string minHardwarePasswordLength, string maxHardwarePasswordLength, Exception innerException)
        {
            // Keys 0 and 1 mirror the format positions, so swapping the minimum and maximum at the
            // call site swaps them both in the message and in the recorded parameters.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO66035, minHardwarePasswordLength, maxHardwarePasswordLength), innerException)
            {
                ErrorCode = 66035,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "minHardwarePasswordLength", minHardwarePasswordLength) },
                    { 1, new VideoOS.Management.Common.MessageParameter(1, "maxHardwarePasswordLength", maxHardwarePasswordLength) }
                }
            };
        }

        /// <summary>
        /// The operation can't be completed while in software licensing expiration validation grace period. Aborting
        /// </summary>
        public static VmoServerServiceException VMO66040_VmoServerServiceException()
        {
            // For 66040 the resource text is used as is, and the result has no message parameters.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66040)
            {
                ErrorCode = 66040
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66040_VmoServerServiceException(Exception innerException)
        {
            // Chains innerException onto the fixed 66040 message; the code is still assigned after
            // construction.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66040, innerException)
            {
                ErrorCode = 66040
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66050_VmoServerServiceException()
        {
            // 66050 has no descriptive doc text here; its message comes only from the VMO66050
            // resource, copied unchanged.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66050)
            {
                ErrorCode = 66050
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66050_VmoServerServiceException(Exception innerException)
        {
            // Cause-carrying 66050 factory, otherwise identical to the parameterless one.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66050, innerException)
            {
                ErrorCode = 66050
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66051_VmoServerServiceException()
        {
            // Builds 66051 from the VMO66051 resource with no formatting step, so braces in the
            // text appear literally.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66051)
            {
                ErrorCode = 66051
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66051_VmoServerServiceException(Exception innerException)
        {
            // 66051 with innerException passed through to the constructor together with the
            // resource message.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66051, innerException)
            {
                ErrorCode = 66051
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66052_VmoServerServiceException()
        {
            // Each call returns its own 66052 instance, so callers never share or mutate a common
            // exception object.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66052)
            {
                ErrorCode = 66052
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66052_VmoServerServiceException(Exception innerException)
        {
            // Wrapping overload for 66052; the message and code match the parameterless form.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66052, innerException)
            {
                ErrorCode = 66052
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66101_VmoServerServiceException()
        {
            // 66101 carries only its resource text and code; there is no argument to check or
            // record.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66101)
            {
                ErrorCode = 66101
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66101_VmoServerServiceException(Exception innerException)
        {
            // Attaches the given cause to a 66101 exception while leaving the message untouched.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66101, innerException)
            {
                ErrorCode = 66101
            };
        }

        /// <summary>
        /// New setup type is not available for this licenses.
        /// </summary>
        public static VmoServerServiceException VMO66102_VmoServerServiceException()
        {
            // Fixed-text exception for 66102; its resource is read at call time and not cached by
            // this method.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66102)
            {
                ErrorCode = 66102
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66102_VmoServerServiceException(Exception innerException)
        {
            // 66102 with innerException chained, so the original failure is preserved beneath the
            // fixed message.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66102, innerException)
            {
                ErrorCode = 66102
            };
        }

        /// <summary>
        /// Product code required for setting up Management Server, please add the full product code and try again.
        /// </summary>
        public static VmoServerServiceException VMO66103_VmoServerServiceException()
        {
            // Uses the VMO66103 resource directly as the message; ErrorCode 66103 is the only
            // other state set.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66103)
            {
                ErrorCode = 66103
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66103_VmoServerServiceException(Exception innerException)
        {
            // Wrapped 66103; apart from the inner exception, the object matches the parameterless
            // overload.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66103, innerException)
            {
                ErrorCode = 66103
            };
        }

        /// <summary>
        /// Invalid product code
        /// </summary>
        public static VmoServerServiceException VMO66104_VmoServerServiceException()
        {
            // 66104 reads the VMO66104 resource, which is separate from the VMO66032 resource even
            // though both doc texts describe an invalid product code.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66104)
            {
                ErrorCode = 66104
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66104_VmoServerServiceException(Exception innerException)
        {
            // Chained 66104 factory; pass the caught exception so it stays reachable from the
            // result.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66104, innerException)
            {
                ErrorCode = 66104
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66105_VmoServerServiceException()
        {
            // No doc text describes 66105; the message depends solely on the VMO66105 resource.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66105)
            {
                ErrorCode = 66105
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66105_VmoServerServiceException(Exception innerException)
        {
            // 66105 with a cause; the constructor receives the resource text and innerException in
            // that order.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66105, innerException)
            {
                ErrorCode = 66105
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66106_VmoServerServiceException()
        {
            // Returns a 66106 exception whose message is the unformatted resource string.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66106)
            {
                ErrorCode = 66106
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66106_VmoServerServiceException(Exception innerException)
        {
            // Wrapping variant of 66106 that keeps the supplied innerException as the cause.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66106, innerException)
            {
                ErrorCode = 66106
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66107_VmoServerServiceException()
        {
            // 66107 is built without arguments, so every instance has the same message and code.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66107)
            {
                ErrorCode = 66107
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66107_VmoServerServiceException(Exception innerException)
        {
            // Preserves innerException under code 66107; the initializer then stamps the code.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66107, innerException)
            {
                ErrorCode = 66107
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66108_VmoServerServiceException()
        {
            // Resource text VMO66108 becomes the message verbatim, with no parameter entries
            // added.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66108)
            {
                ErrorCode = 66108
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66108_VmoServerServiceException(Exception innerException)
        {
            // 66108 with chained cause, otherwise the same as the parameterless factory.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66108, innerException)
            {
                ErrorCode = 66108
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66109_VmoServerServiceException()
        {
            // Fresh 66109 instance per call, carrying only its fixed resource message and code.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66109)
            {
                ErrorCode = 66109
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66109_VmoServerServiceException(Exception innerException)
        {
            // Attaches innerException to a 66109 exception so its cause is not lost.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66109, innerException)
            {
                ErrorCode = 66109
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66110_VmoServerServiceException()
        {
            // 66110 skips string.Format altogether because there is nothing to insert into the
            // resource text.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66110)
            {
                ErrorCode = 66110
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66110_VmoServerServiceException(Exception innerException)
        {
            // Cause-carrying form of 66110; code and message match the plain form.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66110, innerException)
            {
                ErrorCode = 66110
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66111_VmoServerServiceException()
        {
            // Builds 66111 from its resource string, passed unchanged to the exception
            // constructor.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66111)
            {
                ErrorCode = 66111
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66111_VmoServerServiceException(Exception innerException)
        {
            // 66111 with innerException; only the cause differs from the parameterless overload.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66111, innerException)
            {
                ErrorCode = 66111
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66112_VmoServerServiceException()
        {
            // 66112 exception with its fixed resource text and code, and no message parameters.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66112)
            {
                ErrorCode = 66112
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66112_VmoServerServiceException(Exception innerException)
        {
            // Chains the given exception beneath the 66112 message for later inspection.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66112, innerException)
            {
                ErrorCode = 66112
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66113_VmoServerServiceException()
        {
            // VMO66113 is used as is; a literal brace in that resource would appear unchanged in
            // the message.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66113)
            {
                ErrorCode = 66113
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66113_VmoServerServiceException(Exception innerException)
        {
            // Wrapping overload of 66113 that passes innerException straight to the constructor.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66113, innerException)
            {
                ErrorCode = 66113
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66114_VmoServerServiceException()
        {
            // Returns a new 66114 exception built solely from its resource string.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66114)
            {
                ErrorCode = 66114
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66114_VmoServerServiceException(Exception innerException)
        {
            // 66114 with a cause; ErrorCode is assigned after construction, as in every factory
            // here.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66114, innerException)
            {
                ErrorCode = 66114
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66115_VmoServerServiceException()
        {
            // 66115 has no arguments, so its message cannot vary between calls.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66115)
            {
                ErrorCode = 66115
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO66115_VmoServerServiceException(Exception innerException)
        {
            // Chained variant of 66115 that keeps the original exception as the inner cause.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO66115, innerException)
            {
                ErrorCode = 66115
            };
        }

        /// <summary>
        /// Threshold reached for the header scores analysis
        /// </summary>
        public static VmoServerServiceException VMO67001_VmoServerServiceException()
        {
            // Starts the 67001 code, which is again built from fixed resource text with no values
            // to insert.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67001)
            {
                ErrorCode = 67001
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67001_VmoServerServiceException(Exception innerException)
        {
            // 67001 with innerException attached beneath the unchanged resource message.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67001, innerException)
            {
                ErrorCode = 67001
            };
        }

        /// <summary>
        /// Send Verification Keys Email (using TLS) - Message received by the receiver is too large, reduce the message and try send the email again ({name}).
        /// </summary>
        public static VmoServerServiceException VMO67002_VmoServerServiceException(string name)
        {
            // Formats VMO67002 with name as {0} and records it as parameter 0; a null name becomes
            // empty text in the message.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO67002, name))
            {
                ErrorCode = 67002,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67002_VmoServerServiceException(string name, Exception innerException)
        {
            // Wrapping overload for 67002; name is formatted and recorded just as in the plain
            // form, and the cause is passed on.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO67002, name), innerException)
            {
                ErrorCode = 67002,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// Unknown Host Error ({name}).
        /// </summary>
        public static VmoServerServiceException VMO67003_VmoServerServiceException(string name)
        {
            // 67003 formats name into the resource text and keeps the raw value under key 0
            // labelled "name".
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO67003, name))
            {
                ErrorCode = 67003,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67003_VmoServerServiceException(string name, Exception innerException)
        {
            // 67003 with a cause; the same name value reaches both the format call and the
            // parameter entry.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO67003, name), innerException)
            {
                ErrorCode = 67003,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "name", name) }
                }
            };
        }

        /// <summary>
        /// Error occured when sending mail to address: &apos;{address}&apos; with subject: &apos;{name}&apos;; see log for further details ({exceptionMessage}).
        /// </summary>
        public static VmoServerServiceException VMO67004_VmoServerServiceException(string address, string name, string exceptionMessage)
        {
            // Fills three items in order: address into {0}, name into {1} and exceptionMessage
            // into {2}; the parameter keys 0 to 2 follow the same order.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO67004, address, name, exceptionMessage))
            {
                ErrorCode = 67004,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "address", address) },
                    { 1, new VideoOS.Management.Common.MessageParameter(1, "name", name) },
                    { 2, new VideoOS.Management.Common.MessageParameter(2, "exceptionMessage", exceptionMessage) }
                }
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67004_VmoServerServiceException(string address, string name, string exceptionMessage, Exception innerException)
        {
            // exceptionMessage is inserted as text while innerException is chained as an object,
            // so the message can show a summary and the cause keeps full details.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO67004, address, name, exceptionMessage), innerException)
            {
                ErrorCode = 67004,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "address", address) },
                    { 1, new VideoOS.Management.Common.MessageParameter(1, "name", name) },
                    { 2, new VideoOS.Management.Common.MessageParameter(2, "exceptionMessage", exceptionMessage) }
                }
            };
        }

        /// <summary>
        /// Error occured when sending mail to address: &apos;{address}&apos; with subject: &apos;{name}&apos;.
        /// </summary>
        public static VmoServerServiceException VMO67005_VmoServerServiceException(string address, string name)
        {
            // Takes only address and name; keys 0 and 1 keep the same meaning as in 67004, which
            // adds exceptionMessage as key 2.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO67005, address, name))
            {
                ErrorCode = 67005,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "address", address) },
                    { 1, new VideoOS.Management.Common.MessageParameter(1, "name", name) }
                }
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67005_VmoServerServiceException(string address, string name, Exception innerException)
        {
            // Wrapping form of 67005; the two values are formatted and recorded exactly as in the
            // plain overload.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO67005, address, name), innerException)
            {
                ErrorCode = 67005,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "address", address) },
                    { 1, new VideoOS.Management.Common.MessageParameter(1, "name", name) }
                }
            };
        }

        /// <summary>
        /// Auto-discovered devices are being validated, waiting for completion to show the results.
        /// </summary>
        public static VmoServerServiceException VMO67006_VmoServerServiceException()
        {
            // 67006 is a fixed-text exception; its resource string is passed directly to the
            // constructor.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67006)
            {
                ErrorCode = 67006
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67006_VmoServerServiceException(Exception innerException)
        {
            // 67006 with innerException chained beneath the unchanged message.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67006, innerException)
            {
                ErrorCode = 67006
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67007_VmoServerServiceException()
        {
            // No doc text describes 67007; the message comes only from its resource, used without
            // formatting.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67007)
            {
                ErrorCode = 67007
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67007_VmoServerServiceException(Exception innerException)
        {
            // Cause-carrying 67007 factory, otherwise identical to the parameterless version.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67007, innerException)
            {
                ErrorCode = 67007
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67008_VmoServerServiceException()
        {
            // Creates a 67008 exception with its fixed resource text and no parameters.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67008)
            {
                ErrorCode = 67008
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67008_VmoServerServiceException(Exception innerException)
        {
            // Keeps the supplied innerException under code 67008.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67008, innerException)
            {
                ErrorCode = 67008
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67009_VmoServerServiceException()
        {
            // 67009 returns a new instance per call, built from the VMO67009 resource alone.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67009)
            {
                ErrorCode = 67009
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67009_VmoServerServiceException(Exception innerException)
        {
            // Wrapping overload of 67009; the message and code match the plain form.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67009, innerException)
            {
                ErrorCode = 67009
            };
        }

        /// <summary>
        /// {message}
        /// </summary>
        public static VmoServerServiceException VMO67010_VmoServerServiceException(string message)
        {
            // message is a format argument, not the format string, so braces inside it are copied
            // literally and cannot cause a FormatException.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO67010, message))
            {
                ErrorCode = 67010,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "message", message) }
                }
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67010_VmoServerServiceException(string message, Exception innerException)
        {
            // 67010 with a cause; message is still stored raw as parameter 0 as well as being
            // merged into the text.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO67010, message), innerException)
            {
                ErrorCode = 67010,
                MessageParameters =
                {
                    { 0, new VideoOS.Management.Common.MessageParameter(0, "message", message) }
                }
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67011_VmoServerServiceException()
        {
            // 67011 is built from its resource text alone; no values are inserted or recorded.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67011)
            {
                ErrorCode = 67011
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67011_VmoServerServiceException(Exception innerException)
        {
            // Chains innerException beneath the fixed 67011 message.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67011, innerException)
            {
                ErrorCode = 67011
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67012_VmoServerServiceException()
        {
            // New 67012 exception whose message is the VMO67012 resource string as is.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67012)
            {
                ErrorCode = 67012
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67012_VmoServerServiceException(Exception innerException)
        {
            // 67012 with a cause passed to the constructor with the resource text.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67012, innerException)
            {
                ErrorCode = 67012
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67013_VmoServerServiceException()
        {
            // 67013 needs no arguments, so the message is the same on every call.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67013)
            {
                ErrorCode = 67013
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67013_VmoServerServiceException(Exception innerException)
        {
            // Wrapping variant for 67013 that keeps the inner exception reachable.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67013, innerException)
            {
                ErrorCode = 67013
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67014_VmoServerServiceException()
        {
            // 67014 exception built directly from its resource, with ErrorCode set afterwards by
            // the initializer.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67014)
            {
                ErrorCode = 67014
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67014_VmoServerServiceException(Exception innerException)
        {
            // 67014 with innerException; only the cause separates it from the parameterless
            // overload.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67014, innerException)
            {
                ErrorCode = 67014
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67015_VmoServerServiceException()
        {
            // Fixed-text 67015 exception with no message parameters added.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67015)
            {
                ErrorCode = 67015
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67015_VmoServerServiceException(Exception innerException)
        {
            // Chains the given exception under code 67015.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67015, innerException)
            {
                ErrorCode = 67015
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67016_VmoServerServiceException()
        {
            // 67016 reads its resource string and uses it unformatted as the message.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67016)
            {
                ErrorCode = 67016
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67016_VmoServerServiceException(Exception innerException)
        {
            // Cause-carrying 67016 factory, matching the plain one in message and code.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67016, innerException)
            {
                ErrorCode = 67016
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67017_VmoServerServiceException()
        {
            // 67017 is built with only its resource text and code.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67017)
            {
                ErrorCode = 67017
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO67017_VmoServerServiceException(Exception innerException)
        {
            // Wrapping overload for 67017 that passes innerException to the constructor.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO67017, innerException)
            {
                ErrorCode = 67017
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO68000_VmoServerServiceException()
        {
            // 68000 is the highest code built here and follows the same fixed-text pattern, with
            // no formatting and no parameters.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO68000)
            {
                ErrorCode = 68000
            };
        }

        /// <summary>
        /// Exception factory
        /// </summary>
        public static VmoServerServiceException VMO68000_VmoServerServiceException(Exception innerException)
        {
            // 68000 with innerException chained, so the original failure stays attached to the
            // returned exception.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO68000, innerException)
            {
                ErrorCode = 68000
            };
        }
    }
}
