/*
 * Creates VmoServerServiceException instances for error codes 60038 through 60088, with one static
 * factory per code and, for every code except 60088, a second overload that chains an inner
 * exception. Each factory takes its message template from VmoResources. The factories that take
 * arguments fill that template with string.Format under the invariant culture and also record each
 * argument as a MessageParameter keyed by its placeholder index. The factories without arguments
 * pass the template text through unchanged. The error code is set in an object initializer after
 * construction, so the numeric code travels with the exception apart from its wording. The methods
 * keep no state and need no call order: they only return the exception, and callers throw it.
 */
using System;
using System.Globalization;

namespace VideoOS.Management.Server
{
    internal static partial class VmoExceptionFactory
    {
        /// <summary>
        /// Fills placeholder {0} of the VMO60038 template with idFailoverGroup and records the same
        /// value as parameter 0 under the key name IDFailoverGroup. The message then carries
        /// formatted text, while structured consumers get the raw id without parsing the sentence.
        /// </summary>
        public static VmoServerServiceException VMO60038_VmoServerServiceException(string idFailoverGroup)
        {
            // The invariant culture keeps the output independent of the server's current culture.
            // If idFailoverGroup is null, string.Format renders it as empty text. A template that
            // refers to a placeholder above {0} would make string.Format throw FormatException
            // before any exception object is built.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60038, idFailoverGroup))
            {
                ErrorCode = 60038,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "IDFailoverGroup", idFailoverGroup) }
                }
            };
        }

        /// <summary>
        /// Produces the same message, code and IDFailoverGroup entry as the single-argument
        /// overload, and also passes innerException to the constructor so the underlying failure
        /// stays attached to the 60038 error.
        /// </summary>
        public static VmoServerServiceException VMO60038_VmoServerServiceException(string idFailoverGroup, Exception innerException)
        {
            // MessageParameters has no new expression, so this nested collection initializer calls
            // Add on the collection the property already returns rather than assigning a new one.
            // Key 0 matches both the index given to MessageParameter and the {0} placeholder in
            // the template.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60038, idFailoverGroup), innerException)
            {
                ErrorCode = 60038,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "IDFailoverGroup", idFailoverGroup) }
                }
            };
        }

        /// <summary>
        /// Code 60039 is built from one failover server id, which feeds both the message and the
        /// single parameter IDFailoverServer. For example, idFailoverServer "7" puts 7 where {0}
        /// stands in the template and stores "7" at key 0.
        /// </summary>
        public static VmoServerServiceException VMO60039_VmoServerServiceException(string idFailoverServer)
        {
            // ErrorCode is assigned in the object initializer, which runs after the constructor
            // has received the finished message. The code is therefore present on the object by
            // the time the factory returns it.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60039, idFailoverServer))
            {
                ErrorCode = 60039,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "IDFailoverServer", idFailoverServer) }
                }
            };
        }

        /// <summary>
        /// This is the chaining form of 60039. The text, code and IDFailoverServer entry match the
        /// one-argument overload, and innerException is forwarded as the cause.
        /// </summary>
        public static VmoServerServiceException VMO60039_VmoServerServiceException(string idFailoverServer, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60039, idFailoverServer), innerException)
            {
                ErrorCode = 60039,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "IDFailoverServer", idFailoverServer) }
                }
            };
        }

        /// <summary>
        /// Code 60040 takes two arguments. name fills {0} and groupName fills {1}, in the same
        /// order in the format call and in the parameter list, so swapping the arguments at a call
        /// site swaps them in both the text and the recorded entries.
        /// </summary>
        public static VmoServerServiceException VMO60040_VmoServerServiceException(string name, string groupName)
        {
            // The key names differ in origin: index 0 uses the literal Name, while index 1 uses
            // nameof and so reads groupName in camel case. Code that looks up parameters by name
            // must use those exact spellings.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60040, name, groupName))
            {
                ErrorCode = 60040,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "Name", name) },
                     { 1, new VideoOS.Management.Common.MessageParameter(1, nameof(groupName), groupName) }
                }
            };
        }

        /// <summary>
        /// This is the chaining variant of 60040. The message, code and both parameters are
        /// identical to the overload without innerException.
        /// </summary>
        public static VmoServerServiceException VMO60040_VmoServerServiceException(string name, string groupName, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60040, name, groupName), innerException)
            {
                ErrorCode = 60040,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "Name", name) },
                     { 1, new VideoOS.Management.Common.MessageParameter(1, nameof(groupName), groupName) }
                }
            };
        }

        /// <summary>
        /// Code 60041 reports a target group id, formatted into {0} and stored under the key name
        /// IDTargetGroup at index 0.
        /// </summary>
        public static VmoServerServiceException VMO60041_VmoServerServiceException(string idTargetGroup)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60041, idTargetGroup))
            {
                ErrorCode = 60041,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "IDTargetGroup", idTargetGroup) }
                }
            };
        }

        /// <summary>
        /// Builds the same 60041 exception as the overload above, but with innerException kept as
        /// the cause.
        /// </summary>
        public static VmoServerServiceException VMO60041_VmoServerServiceException(string idTargetGroup, Exception innerException)
        {
            // The formatted string is the first constructor argument and innerException the
            // second, so the argument order follows the usual message-then-cause convention of
            // Exception constructors.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60041, idTargetGroup), innerException)
            {
                ErrorCode = 60041,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "IDTargetGroup", idTargetGroup) }
                }
            };
        }

        /// <summary>
        /// Both key names here come from nameof, so they read targetGroupName and
        /// failoverServerName exactly as the parameters are spelled. Renaming either parameter
        /// silently changes the key name recorded in the exception.
        /// </summary>
        public static VmoServerServiceException VMO60042_VmoServerServiceException(string targetGroupName, string failoverServerName)
        {
            // For example, with targetGroupName "North" and failoverServerName "FS1", a template
            // containing {0} and {1} shows North and then FS1, and the two parameters land at keys
            // 0 and 1 in the same order.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60042, targetGroupName, failoverServerName))
            {
                ErrorCode = 60042,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, nameof(targetGroupName), targetGroupName) },
                     { 1, new VideoOS.Management.Common.MessageParameter(1, nameof(failoverServerName), failoverServerName) }
                }
            };
        }

        /// <summary>
        /// Chaining overload for 60042. The formatting and parameters are unchanged, and
        /// innerException is added as the cause.
        /// </summary>
        public static VmoServerServiceException VMO60042_VmoServerServiceException(string targetGroupName, string failoverServerName, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60042, targetGroupName, failoverServerName), innerException)
            {
                ErrorCode = 60042,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, nameof(targetGroupName), targetGroupName) },
                     { 1, new VideoOS.Management.Common.MessageParameter(1, nameof(failoverServerName), failoverServerName) }
                }
            };
        }

        /// <summary>
        /// Code 60043 takes no arguments, so the resource text becomes the message directly without
        /// string.Format. Any braces in it are kept literally, and no MessageParameters entries are
        /// added.
        /// </summary>
        public static VmoServerServiceException VMO60043_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60043)
            {
                ErrorCode = 60043
            };
        }

        /// <summary>
        /// Wraps innerException in a 60043 exception that uses the raw resource text and has no
        /// message parameters.
        /// </summary>
        public static VmoServerServiceException VMO60043_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60043, innerException)
            {
                ErrorCode = 60043
            };
        }

        /// <summary>
        /// Code 60044 carries one event type id, placed into {0} and recorded as parameter
        /// IDEventType at index 0.
        /// </summary>
        public static VmoServerServiceException VMO60044_VmoServerServiceException(string idEventType)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60044, idEventType))
            {
                ErrorCode = 60044,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "IDEventType", idEventType) }
                }
            };
        }

        /// <summary>
        /// Chaining form of 60044. The message and IDEventType entry match the overload above.
        /// </summary>
        public static VmoServerServiceException VMO60044_VmoServerServiceException(string idEventType, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60044, idEventType), innerException)
            {
                ErrorCode = 60044,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "IDEventType", idEventType) }
                }
            };
        }

        /// <summary>
        /// Code 60045 has a fixed message taken straight from the resource, with only ErrorCode set
        /// on top.
        /// </summary>
        public static VmoServerServiceException VMO60045_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60045)
            {
                ErrorCode = 60045
            };
        }

        /// <summary>
        /// Chaining form of 60045, using the same unformatted resource text.
        /// </summary>
        public static VmoServerServiceException VMO60045_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60045, innerException)
            {
                ErrorCode = 60045
            };
        }

        /// <summary>
        /// Code 60046 has fixed text and no parameters, so callers can tell it apart from its
        /// neighbours only by ErrorCode or by the resource wording.
        /// </summary>
        public static VmoServerServiceException VMO60046_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60046)
            {
                ErrorCode = 60046
            };
        }

        /// <summary>
        /// Chaining form of 60046, with innerException passed to the constructor.
        /// </summary>
        public static VmoServerServiceException VMO60046_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60046, innerException)
            {
                ErrorCode = 60046
            };
        }

        /// <summary>
        /// Code 60047 has a fixed message and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60047_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60047)
            {
                ErrorCode = 60047
            };
        }

        /// <summary>
        /// Chaining form of 60047.
        /// </summary>
        public static VmoServerServiceException VMO60047_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60047, innerException)
            {
                ErrorCode = 60047
            };
        }

        /// <summary>
        /// Code 60048 has the same argument shape as 60039, a single IDFailoverServer value at
        /// index 0. Its separate template and code keep it distinguishable from 60039.
        /// </summary>
        public static VmoServerServiceException VMO60048_VmoServerServiceException(string idFailoverServer)
        {
            // As in the other one-argument factories, the id is used twice: once for formatting
            // and once as the stored parameter value.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60048, idFailoverServer))
            {
                ErrorCode = 60048,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "IDFailoverServer", idFailoverServer) }
                }
            };
        }

        /// <summary>
        /// Chaining form of 60048, keeping the same message and IDFailoverServer entry.
        /// </summary>
        public static VmoServerServiceException VMO60048_VmoServerServiceException(string idFailoverServer, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60048, idFailoverServer), innerException)
            {
                ErrorCode = 60048,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "IDFailoverServer", idFailoverServer) }
                }
            };
        }

        /// <summary>
        /// Code 60049 takes name for {0} and recordingServerName for {1}. The first key is the
        /// literal Name, and the second comes from nameof, so it reads recordingServerName.
        /// </summary>
        public static VmoServerServiceException VMO60049_VmoServerServiceException(string name, string recordingServerName)
        {
            // For example, name "Cam 3" with recordingServerName "RS-A" fills the template's {0}
            // and {1} in that order, and the same two strings are stored at keys 0 and 1.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60049, name, recordingServerName))
            {
                ErrorCode = 60049,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "Name", name) },
                     { 1, new VideoOS.Management.Common.MessageParameter(1, nameof(recordingServerName), recordingServerName) }
                }
            };
        }

        /// <summary>
        /// Chaining form of 60049, with the same two parameters and innerException as the cause.
        /// </summary>
        public static VmoServerServiceException VMO60049_VmoServerServiceException(string name, string recordingServerName, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60049, name, recordingServerName), innerException)
            {
                ErrorCode = 60049,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "Name", name) },
                     { 1, new VideoOS.Management.Common.MessageParameter(1, nameof(recordingServerName), recordingServerName) }
                }
            };
        }

        /// <summary>
        /// Code 60050 has exactly the argument and key layout of 60049, with a different template
        /// and code. Code that handles these errors tells them apart by ErrorCode, not by parameter
        /// shape.
        /// </summary>
        public static VmoServerServiceException VMO60050_VmoServerServiceException(string name, string recordingServerName)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60050, name, recordingServerName))
            {
                ErrorCode = 60050,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "Name", name) },
                     { 1, new VideoOS.Management.Common.MessageParameter(1, nameof(recordingServerName), recordingServerName) }
                }
            };
        }

        /// <summary>
        /// Chaining form of 60050.
        /// </summary>
        public static VmoServerServiceException VMO60050_VmoServerServiceException(string name, string recordingServerName, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60050, name, recordingServerName), innerException)
            {
                ErrorCode = 60050,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "Name", name) },
                     { 1, new VideoOS.Management.Common.MessageParameter(1, nameof(recordingServerName), recordingServerName) }
                }
            };
        }

        /// <summary>
        /// Code 60051 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60051_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60051)
            {
                ErrorCode = 60051
            };
        }

        /// <summary>
        /// Chaining form of 60051.
        /// </summary>
        public static VmoServerServiceException VMO60051_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60051, innerException)
            {
                ErrorCode = 60051
            };
        }

        /// <summary>
        /// Code 60052 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60052_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60052)
            {
                ErrorCode = 60052
            };
        }

        /// <summary>
        /// Chaining form of 60052.
        /// </summary>
        public static VmoServerServiceException VMO60052_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60052, innerException)
            {
                ErrorCode = 60052
            };
        }

        /// <summary>
        /// Code 60053 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60053_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60053)
            {
                ErrorCode = 60053
            };
        }

        /// <summary>
        /// Chaining form of 60053.
        /// </summary>
        public static VmoServerServiceException VMO60053_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60053, innerException)
            {
                ErrorCode = 60053
            };
        }

        /// <summary>
        /// Code 60054 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60054_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60054)
            {
                ErrorCode = 60054
            };
        }

        /// <summary>
        /// Chaining form of 60054.
        /// </summary>
        public static VmoServerServiceException VMO60054_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60054, innerException)
            {
                ErrorCode = 60054
            };
        }

        /// <summary>
        /// Code 60055 shares the name and groupName layout of 60040: Name at index 0 and the
        /// nameof-derived groupName at index 1.
        /// </summary>
        public static VmoServerServiceException VMO60055_VmoServerServiceException(string name, string groupName)
        {
            // Both arguments go through the invariant-culture format call, so a null groupName
            // shows as empty text in the message while it is still passed as given to the second
            // MessageParameter.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60055, name, groupName))
            {
                ErrorCode = 60055,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "Name", name) },
                     { 1, new VideoOS.Management.Common.MessageParameter(1, nameof(groupName), groupName) }
                }
            };
        }

        /// <summary>
        /// Chaining form of 60055, with the same message and both parameters.
        /// </summary>
        public static VmoServerServiceException VMO60055_VmoServerServiceException(string name, string groupName, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60055, name, groupName), innerException)
            {
                ErrorCode = 60055,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "Name", name) },
                     { 1, new VideoOS.Management.Common.MessageParameter(1, nameof(groupName), groupName) }
                }
            };
        }

        /// <summary>
        /// Code 60056 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60056_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60056)
            {
                ErrorCode = 60056
            };
        }

        /// <summary>
        /// Chaining form of 60056.
        /// </summary>
        public static VmoServerServiceException VMO60056_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60056, innerException)
            {
                ErrorCode = 60056
            };
        }

        /// <summary>
        /// Code 60057 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60057_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60057)
            {
                ErrorCode = 60057
            };
        }

        /// <summary>
        /// Chaining form of 60057.
        /// </summary>
        public static VmoServerServiceException VMO60057_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60057, innerException)
            {
                ErrorCode = 60057
            };
        }

        /// <summary>
        /// Code 60058 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60058_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60058)
            {
                ErrorCode = 60058
            };
        }

        /// <summary>
        /// Chaining form of 60058.
        /// </summary>
        public static VmoServerServiceException VMO60058_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60058, innerException)
            {
                ErrorCode = 60058
            };
        }

        /// <summary>
        /// Code 60059 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60059_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60059)
            {
                ErrorCode = 60059
            };
        }

        /// <summary>
        /// Chaining form of 60059.
        /// </summary>
        public static VmoServerServiceException VMO60059_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60059, innerException)
            {
                ErrorCode = 60059
            };
        }

        /// <summary>
        /// Code 60060 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60060_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60060)
            {
                ErrorCode = 60060
            };
        }

        /// <summary>
        /// Chaining form of 60060.
        /// </summary>
        public static VmoServerServiceException VMO60060_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60060, innerException)
            {
                ErrorCode = 60060
            };
        }

        /// <summary>
        /// Code 60061 takes a single name, placed into {0} and recorded under the literal key Name
        /// at index 0.
        /// </summary>
        public static VmoServerServiceException VMO60061_VmoServerServiceException(string name)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60061, name))
            {
                ErrorCode = 60061,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "Name", name) }
                }
            };
        }

        /// <summary>
        /// Chaining form of 60061, keeping the Name entry and adding innerException.
        /// </summary>
        public static VmoServerServiceException VMO60061_VmoServerServiceException(string name, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60061, name), innerException)
            {
                ErrorCode = 60061,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "Name", name) }
                }
            };
        }

        /// <summary>
        /// Code 60062 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60062_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60062)
            {
                ErrorCode = 60062
            };
        }

        /// <summary>
        /// Chaining form of 60062.
        /// </summary>
        public static VmoServerServiceException VMO60062_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60062, innerException)
            {
                ErrorCode = 60062
            };
        }

        /// <summary>
        /// Code 60063 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60063_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60063)
            {
                ErrorCode = 60063
            };
        }

        /// <summary>
        /// Chaining form of 60063.
        /// </summary>
        public static VmoServerServiceException VMO60063_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60063, innerException)
            {
                ErrorCode = 60063
            };
        }

        /// <summary>
        /// Code 60064 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60064_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60064)
            {
                ErrorCode = 60064
            };
        }

        /// <summary>
        /// Chaining form of 60064.
        /// </summary>
        public static VmoServerServiceException VMO60064_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60064, innerException)
            {
                ErrorCode = 60064
            };
        }

        /// <summary>
        /// Code 60065 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60065_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60065)
            {
                ErrorCode = 60065
            };
        }

        /// <summary>
        /// Chaining form of 60065.
        /// </summary>
        public static VmoServerServiceException VMO60065_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60065, innerException)
            {
                ErrorCode = 60065
            };
        }

        /// <summary>
        /// Code 60066 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60066_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60066)
            {
                ErrorCode = 60066
            };
        }

        /// <summary>
        /// Chaining form of 60066.
        /// </summary>
        public static VmoServerServiceException VMO60066_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60066, innerException)
            {
                ErrorCode = 60066
            };
        }

        /// <summary>
        /// Code 60067 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60067_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60067)
            {
                ErrorCode = 60067
            };
        }

        /// <summary>
        /// Chaining form of 60067.
        /// </summary>
        public static VmoServerServiceException VMO60067_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60067, innerException)
            {
                ErrorCode = 60067
            };
        }

        /// <summary>
        /// Code 60068 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60068_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60068)
            {
                ErrorCode = 60068
            };
        }

        /// <summary>
        /// Chaining form of 60068.
        /// </summary>
        public static VmoServerServiceException VMO60068_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60068, innerException)
            {
                ErrorCode = 60068
            };
        }

        /// <summary>
        /// Code 60069 takes a recorder plugin id for {0} and a device id for {1}. Both keys are
        /// literals, IDRecorderPlugin and IDDevice, so renaming the parameters would not change
        /// them.
        /// </summary>
        public static VmoServerServiceException VMO60069_VmoServerServiceException(string idRecorderPlugin, string idDevice)
        {
            // The argument order in string.Format must match the parameter indices below. Moving
            // idDevice first would put it into {0} while it stayed recorded at index 1.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60069, idRecorderPlugin, idDevice))
            {
                ErrorCode = 60069,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "IDRecorderPlugin", idRecorderPlugin) },
                     { 1, new VideoOS.Management.Common.MessageParameter(1, "IDDevice", idDevice) }
                }
            };
        }

        /// <summary>
        /// Chaining form of 60069, with the same two literal-keyed parameters.
        /// </summary>
        public static VmoServerServiceException VMO60069_VmoServerServiceException(string idRecorderPlugin, string idDevice, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60069, idRecorderPlugin, idDevice), innerException)
            {
                ErrorCode = 60069,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "IDRecorderPlugin", idRecorderPlugin) },
                     { 1, new VideoOS.Management.Common.MessageParameter(1, "IDDevice", idDevice) }
                }
            };
        }

        /// <summary>
        /// Code 60070 pairs the recorder plugin id at index 0 with a device template id at index 1,
        /// under the literal keys IDRecorderPlugin and IDDeviceTemplate.
        /// </summary>
        public static VmoServerServiceException VMO60070_VmoServerServiceException(string idRecorderPlugin, string idDeviceTemplate)
        {
            // For example, idRecorderPlugin "p1" and idDeviceTemplate "t9" give a message with p1
            // in {0} and t9 in {1}, and entries 0 and 1 holding the same strings.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60070, idRecorderPlugin, idDeviceTemplate))
            {
                ErrorCode = 60070,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "IDRecorderPlugin", idRecorderPlugin) },
                     { 1, new VideoOS.Management.Common.MessageParameter(1, "IDDeviceTemplate", idDeviceTemplate) }
                }
            };
        }

        /// <summary>
        /// Chaining form of 60070.
        /// </summary>
        public static VmoServerServiceException VMO60070_VmoServerServiceException(string idRecorderPlugin, string idDeviceTemplate, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60070, idRecorderPlugin, idDeviceTemplate), innerException)
            {
                ErrorCode = 60070,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "IDRecorderPlugin", idRecorderPlugin) },
                     { 1, new VideoOS.Management.Common.MessageParameter(1, "IDDeviceTemplate", idDeviceTemplate) }
                }
            };
        }

        /// <summary>
        /// Code 60071 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60071_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60071)
            {
                ErrorCode = 60071
            };
        }

        /// <summary>
        /// Chaining form of 60071.
        /// </summary>
        public static VmoServerServiceException VMO60071_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60071, innerException)
            {
                ErrorCode = 60071
            };
        }

        /// <summary>
        /// Code 60072 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60072_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60072)
            {
                ErrorCode = 60072
            };
        }

        /// <summary>
        /// Chaining form of 60072.
        /// </summary>
        public static VmoServerServiceException VMO60072_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60072, innerException)
            {
                ErrorCode = 60072
            };
        }

        /// <summary>
        /// Code 60073 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60073_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60073)
            {
                ErrorCode = 60073
            };
        }

        /// <summary>
        /// Chaining form of 60073.
        /// </summary>
        public static VmoServerServiceException VMO60073_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60073, innerException)
            {
                ErrorCode = 60073
            };
        }

        /// <summary>
        /// Code 60074 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60074_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60074)
            {
                ErrorCode = 60074
            };
        }

        /// <summary>
        /// Chaining form of 60074.
        /// </summary>
        public static VmoServerServiceException VMO60074_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60074, innerException)
            {
                ErrorCode = 60074
            };
        }

        /// <summary>
        /// Code 60075 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60075_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60075)
            {
                ErrorCode = 60075
            };
        }

        /// <summary>
        /// Chaining form of 60075.
        /// </summary>
        public static VmoServerServiceException VMO60075_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60075, innerException)
            {
                ErrorCode = 60075
            };
        }

        /// <summary>
        /// Code 60076 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60076_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60076)
            {
                ErrorCode = 60076
            };
        }

        /// <summary>
        /// Chaining form of 60076.
        /// </summary>
        public static VmoServerServiceException VMO60076_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60076, innerException)
            {
                ErrorCode = 60076
            };
        }

        /// <summary>
        /// Code 60077 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60077_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60077)
            {
                ErrorCode = 60077
            };
        }

        /// <summary>
        /// Chaining form of 60077.
        /// </summary>
        public static VmoServerServiceException VMO60077_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60077, innerException)
            {
                ErrorCode = 60077
            };
        }

        /// <summary>
        /// Code 60078 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60078_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60078)
            {
                ErrorCode = 60078
            };
        }

        /// <summary>
        /// Chaining form of 60078.
        /// </summary>
        public static VmoServerServiceException VMO60078_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60078, innerException)
            {
                ErrorCode = 60078
            };
        }

        /// <summary>
        /// Code 60079 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60079_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60079)
            {
                ErrorCode = 60079
            };
        }

        /// <summary>
        /// Chaining form of 60079.
        /// </summary>
        public static VmoServerServiceException VMO60079_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60079, innerException)
            {
                ErrorCode = 60079
            };
        }

        /// <summary>
        /// Code 60080 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60080_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60080)
            {
                ErrorCode = 60080
            };
        }

        /// <summary>
        /// Chaining form of 60080.
        /// </summary>
        public static VmoServerServiceException VMO60080_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60080, innerException)
            {
                ErrorCode = 60080
            };
        }

        /// <summary>
        /// Code 60081 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60081_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60081)
            {
                ErrorCode = 60081
            };
        }

        /// <summary>
        /// Chaining form of 60081.
        /// </summary>
        public static VmoServerServiceException VMO60081_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60081, innerException)
            {
                ErrorCode = 60081
            };
        }

        /// <summary>
        /// Code 60082 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60082_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60082)
            {
                ErrorCode = 60082
            };
        }

        /// <summary>
        /// Chaining form of 60082.
        /// </summary>
        public static VmoServerServiceException VMO60082_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60082, innerException)
            {
                ErrorCode = 60082
            };
        }

        /// <summary>
        /// Code 60083 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60083_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60083)
            {
                ErrorCode = 60083
            };
        }

        /// <summary>
        /// Chaining form of 60083.
        /// </summary>
        public static VmoServerServiceException VMO60083_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60083, innerException)
            {
                ErrorCode = 60083
            };
        }

        /// <summary>
        /// Code 60084 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60084_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60084)
            {
                ErrorCode = 60084
            };
        }

        /// <summary>
        /// Chaining form of 60084.
        /// </summary>
        public static VmoServerServiceException VMO60084_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60084, innerException)
            {
                ErrorCode = 60084
            };
        }

        /// <summary>
        /// Code 60085 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60085_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60085)
            {
                ErrorCode = 60085
            };
        }

        /// <summary>
        /// Chaining form of 60085.
        /// </summary>
        public static VmoServerServiceException VMO60085_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60085, innerException)
            {
                ErrorCode = 60085
            };
        }

        /// <summary>
        /// Code 60086 has fixed text and no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60086_VmoServerServiceException()
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60086)
            {
                ErrorCode = 60086
            };
        }

        /// <summary>
        /// Chaining form of 60086.
        /// </summary>
        public static VmoServerServiceException VMO60086_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60086, innerException)
            {
                ErrorCode = 60086
            };
        }

        /// <summary>
        /// Code 60087 reuses the name and groupName layout of 60040 and 60055, with Name at index 0
        /// and groupName at index 1. Only ErrorCode and the template separate these three.
        /// </summary>
        public static VmoServerServiceException VMO60087_VmoServerServiceException(string name, string groupName)
        {
            // As in every formatted factory here, the resource must hold no placeholder above {1};
            // otherwise string.Format throws FormatException instead of returning the exception.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60087, name, groupName))
            {
                ErrorCode = 60087,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "Name", name) },
                     { 1, new VideoOS.Management.Common.MessageParameter(1, nameof(groupName), groupName) }
                }
            };
        }

        /// <summary>
        /// Chaining form of 60087, with innerException as the cause and the same two parameters.
        /// </summary>
        public static VmoServerServiceException VMO60087_VmoServerServiceException(string name, string groupName, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Server.Properties.VmoResources.VMO60087, name, groupName), innerException)
            {
                ErrorCode = 60087,
                MessageParameters =
                {
                     { 0, new VideoOS.Management.Common.MessageParameter(0, "Name", name) },
                     { 1, new VideoOS.Management.Common.MessageParameter(1, nameof(groupName), groupName) }
                }
            };
        }

        /// <summary>
        /// Code 60088 takes its message straight from the resource and carries no parameters. It is
        /// the only code here with no overload that accepts an inner exception.
        /// </summary>
        public static VmoServerServiceException VMO60088_VmoServerServiceException()
        {
            // Without string.Format, the resource text reaches the constructor exactly as stored,
            // and ErrorCode is set afterwards in the initializer.
            return new VmoServerServiceException(Server.Properties.VmoResources.VMO60088)
            {
                ErrorCode = 60088
            };
        }
    }
}
