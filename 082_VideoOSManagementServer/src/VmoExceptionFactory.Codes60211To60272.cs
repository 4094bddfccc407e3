#pragma warning disable

using System;
using System.Globalization;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    internal static partial class VmoExceptionFactory
    {
        /// <summary>
        /// Uses the VMO60211 resource text directly as the message, without string.Format, so any
        /// braces in that text reach the message as they are. ErrorCode is set in an object
        /// initializer, which runs after the constructor returns, so code inside the constructor
        /// cannot read 60211 from ErrorCode.
        /// </summary>
        public static VmoServerServiceException VMO60211_VmoServerServiceException()
        {
            // Each call allocates a new exception, so two callers never share an instance or its
            // ErrorCode.
            return new VmoServerServiceException(VmoResources.VMO60211) { ErrorCode = 60211 };
        }

        /// <summary>
        /// Same message and code as the plain overload, plus the caught exception passed to the
        /// constructor with the message. Keeping both overloads on one resource and one code means
        /// catch handlers and logs see identical text and ErrorCode whether or not a cause was
        /// wrapped.
        /// </summary>
        public static VmoServerServiceException VMO60211_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60211, innerException) { ErrorCode = 60211 };
        }

        /// <summary>
        /// Takes two values that feed both the message and the parameter list. For example, name
        /// "Lobby" and videoWallName "Wall A" reach string.Format as arguments 0 and 1.
        /// MessageParameters then gets key 0 holding a MessageParameter built from 0, "name" and
        /// "Lobby", and key 1 holding one built from 1, "videoWallName" and "Wall A".
        /// </summary>
        public static VmoServerServiceException VMO60212_VmoServerServiceException(string name, string videoWallName)
        {
            // MessageParameters is filled by a collection initializer, which calls Add on the
            // collection the constructor already created instead of assigning a new one. The
            // dictionary keys 0 and 1 match the string.Format argument positions, and each key is
            // repeated inside its MessageParameter. If the resource text names a placeholder above
            // {1}, string.Format throws FormatException while this exception is still being built.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60212, name, videoWallName)) { ErrorCode = 60212,
                MessageParameters = { { 0, new MessageParameter(0, "name", name) }, { 1, new MessageParameter(1, "videoWallName", videoWallName) } } };
        }

        /// <summary>
        /// Same message and parameter entries as the two-argument overload. The formatted text is
        /// built before the constructor call, and the caught exception is passed after it.
        /// Consumers that read MessageParameters see the same entries whether or not a cause was
        /// wrapped.
        /// </summary>
        public static VmoServerServiceException VMO60212_VmoServerServiceException(string name, string videoWallName, Exception innerException)
        {
            // A null name or videoWallName is formatted by string.Format as empty text, while the
            // matching MessageParameter still receives null. The message and the parameter list
            // can therefore differ for null input.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60212, name, videoWallName), innerException) { ErrorCode = 60212,
                MessageParameters = { { 0, new MessageParameter(0, "name", name) }, { 1, new MessageParameter(1, "videoWallName", videoWallName) } } };
        }

        /// <summary>
        /// Codes without values never call string.Format. Unlike the formatted codes, building this
        /// exception cannot fail with a FormatException.
        /// </summary>
        public static VmoServerServiceException VMO60213_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60213) { ErrorCode = 60213 };
        }

        /// <summary>
        /// Wraps a caught exception under code 60213 with the unformatted VMO60213 text.
        /// </summary>
        public static VmoServerServiceException VMO60213_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60213, innerException) { ErrorCode = 60213 };
        }

        /// <summary>
        /// Stores one value under key 0 with the label "Name" with a capital N, while 60212 uses
        /// "name" in lower case. Any code that looks parameters up by label must use the spelling
        /// each method actually stores.
        /// </summary>
        public static VmoServerServiceException VMO60214_VmoServerServiceException(string name)
        {
            // With name "Cam1", every {0} in the VMO60214 text becomes Cam1. MessageParameters
            // receives exactly one entry, key 0. The invariant culture only fixes the formatting
            // rules, since a string argument is inserted unchanged under any culture.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60214, name)) { ErrorCode = 60214,
                MessageParameters = { { 0, new MessageParameter(0, "Name", name) } } };
        }

        /// <summary>
        /// Wrapping overload for 60214: same formatted text and same single "Name" entry, with the
        /// caught exception passed to the constructor after the message.
        /// </summary>
        public static VmoServerServiceException VMO60214_VmoServerServiceException(string name, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60214, name), innerException) { ErrorCode = 60214,
                MessageParameters = { { 0, new MessageParameter(0, "Name", name) } } };
        }

        /// <summary>
        /// Plain code 60215. The message is the resource text as stored, and no MessageParameters
        /// entries are added.
        /// </summary>
        public static VmoServerServiceException VMO60215_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60215) { ErrorCode = 60215 };
        }

        public static VmoServerServiceException VMO60215_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60215, innerException) { ErrorCode = 60215 };
        }

        /// <summary>
        /// Same shape as 60214, with its own resource text and code. The one value goes into the
        /// message and under key 0 with the label "Name".
        /// </summary>
        public static VmoServerServiceException VMO60216_VmoServerServiceException(string name)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60216, name)) { ErrorCode = 60216,
                MessageParameters = { { 0, new MessageParameter(0, "Name", name) } } };
        }

        /// <summary>
        /// The inner exception is passed with the formatted VMO60216 text. ErrorCode and the "Name"
        /// entry are set after construction, as in the plain overload.
        /// </summary>
        public static VmoServerServiceException VMO60216_VmoServerServiceException(string name, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60216, name), innerException) { ErrorCode = 60216,
                MessageParameters = { { 0, new MessageParameter(0, "Name", name) } } };
        }

        /// <summary>
        /// Plain code 60217, built from the unformatted resource text.
        /// </summary>
        public static VmoServerServiceException VMO60217_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60217) { ErrorCode = 60217 };
        }

        public static VmoServerServiceException VMO60217_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60217, innerException) { ErrorCode = 60217 };
        }

        /// <summary>
        /// Takes the id as a string with the label "Id". The id is inserted as text, so any
        /// formatting of a numeric or structured id has to happen before this call. For example, id
        /// "42" gives key 0 with value "42", and each {0} in VMO60218 becomes 42.
        /// </summary>
        public static VmoServerServiceException VMO60218_VmoServerServiceException(string id)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60218, id)) { ErrorCode = 60218,
                MessageParameters = { { 0, new MessageParameter(0, "Id", id) } } };
        }

        /// <summary>
        /// Wrapping overload for 60218. The message and the "Id" entry match the plain overload
        /// exactly.
        /// </summary>
        public static VmoServerServiceException VMO60218_VmoServerServiceException(string id, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60218, id), innerException) { ErrorCode = 60218,
                MessageParameters = { { 0, new MessageParameter(0, "Id", id) } } };
        }

        /// <summary>
        /// Same shape as 60218 but with a separate resource and code, so the two cases stay
        /// distinguishable by ErrorCode even when they are given the same id.
        /// </summary>
        public static VmoServerServiceException VMO60219_VmoServerServiceException(string id)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60219, id)) { ErrorCode = 60219,
                MessageParameters = { { 0, new MessageParameter(0, "Id", id) } } };
        }

        /// <summary>
        /// Carries the caught exception together with the formatted VMO60219 text and the single
        /// "Id" entry under key 0.
        /// </summary>
        public static VmoServerServiceException VMO60219_VmoServerServiceException(string id, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60219, id), innerException) { ErrorCode = 60219,
                MessageParameters = { { 0, new MessageParameter(0, "Id", id) } } };
        }

        /// <summary>
        /// Plain code 60220. No values are formatted, so a null or brace-containing resource string
        /// is passed through as it is.
        /// </summary>
        public static VmoServerServiceException VMO60220_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60220) { ErrorCode = 60220 };
        }

        public static VmoServerServiceException VMO60220_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60220, innerException) { ErrorCode = 60220 };
        }

        /// <summary>
        /// Plain code 60221, built the same way as 60220 with its own resource entry.
        /// </summary>
        public static VmoServerServiceException VMO60221_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60221) { ErrorCode = 60221 };
        }

        public static VmoServerServiceException VMO60221_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60221, innerException) { ErrorCode = 60221 };
        }

        /// <summary>
        /// One value, labelled "Name", goes into both the VMO60222 message and MessageParameters
        /// key 0.
        /// </summary>
        public static VmoServerServiceException VMO60222_VmoServerServiceException(string name)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60222, name)) { ErrorCode = 60222,
                MessageParameters = { { 0, new MessageParameter(0, "Name", name) } } };
        }

        /// <summary>
        /// The inner exception overload keeps the same text and "Name" entry as the one-argument
        /// form.
        /// </summary>
        public static VmoServerServiceException VMO60222_VmoServerServiceException(string name, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60222, name), innerException) { ErrorCode = 60222,
                MessageParameters = { { 0, new MessageParameter(0, "Name", name) } } };
        }

        /// <summary>
        /// Plain code 60223. No values and no MessageParameters entries.
        /// </summary>
        public static VmoServerServiceException VMO60223_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60223) { ErrorCode = 60223 };
        }

        public static VmoServerServiceException VMO60223_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60223, innerException) { ErrorCode = 60223 };
        }

        /// <summary>
        /// Formatted code 60224 with a single "Name" value. A null name appears as empty text in
        /// the message but as null in the stored parameter.
        /// </summary>
        public static VmoServerServiceException VMO60224_VmoServerServiceException(string name)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60224, name)) { ErrorCode = 60224,
                MessageParameters = { { 0, new MessageParameter(0, "Name", name) } } };
        }

        /// <summary>
        /// The cause is passed to the constructor with the formatted message. ErrorCode and the
        /// parameter entry are applied afterwards.
        /// </summary>
        public static VmoServerServiceException VMO60224_VmoServerServiceException(string name, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60224, name), innerException) { ErrorCode = 60224,
                MessageParameters = { { 0, new MessageParameter(0, "Name", name) } } };
        }

        /// <summary>
        /// From 60225 on, every code in this file except 60253 uses its resource text as is and
        /// takes no values.
        /// </summary>
        public static VmoServerServiceException VMO60225_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60225) { ErrorCode = 60225 };
        }

        public static VmoServerServiceException VMO60225_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60225, innerException) { ErrorCode = 60225 };
        }

        /// <summary>
        /// Plain code 60226.
        /// </summary>
        public static VmoServerServiceException VMO60226_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60226) { ErrorCode = 60226 };
        }

        public static VmoServerServiceException VMO60226_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60226, innerException) { ErrorCode = 60226 };
        }

        /// <summary>
        /// Plain code 60227.
        /// </summary>
        public static VmoServerServiceException VMO60227_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60227) { ErrorCode = 60227 };
        }

        public static VmoServerServiceException VMO60227_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60227, innerException) { ErrorCode = 60227 };
        }

        /// <summary>
        /// Plain code 60228, the last VmoServerServiceException before the run of
        /// DeviceStreamConfigurationException codes.
        /// </summary>
        public static VmoServerServiceException VMO60228_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60228) { ErrorCode = 60228 };
        }

        public static VmoServerServiceException VMO60228_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60228, innerException) { ErrorCode = 60228 };
        }

        /// <summary>
        /// From 60229 through 60236 the factory returns DeviceStreamConfigurationException instead
        /// of VmoServerServiceException. A catch clause that filters on exception type sees these
        /// codes as a separate type, even though they follow the same message and ErrorCode
        /// pattern.
        /// </summary>
        public static DeviceStreamConfigurationException VMO60229_DeviceStreamConfigurationException()
        {
            return new DeviceStreamConfigurationException(VmoResources.VMO60229) { ErrorCode = 60229 };
        }

        /// <summary>
        /// The wrapping form for 60229 also returns DeviceStreamConfigurationException, so wrapping
        /// a cause does not change the type callers catch.
        /// </summary>
        public static DeviceStreamConfigurationException VMO60229_DeviceStreamConfigurationException(Exception innerException)
        {
            return new DeviceStreamConfigurationException(VmoResources.VMO60229, innerException) { ErrorCode = 60229 };
        }

        /// <summary>
        /// Plain DeviceStreamConfigurationException for 60230, with no formatted values.
        /// </summary>
        public static DeviceStreamConfigurationException VMO60230_DeviceStreamConfigurationException()
        {
            return new DeviceStreamConfigurationException(VmoResources.VMO60230) { ErrorCode = 60230 };
        }

        public static DeviceStreamConfigurationException VMO60230_DeviceStreamConfigurationException(Exception innerException)
        {
            return new DeviceStreamConfigurationException(VmoResources.VMO60230, innerException) { ErrorCode = 60230 };
        }

        public static DeviceStreamConfigurationException VMO60231_DeviceStreamConfigurationException()
        {
            return new DeviceStreamConfigurationException(VmoResources.VMO60231) { ErrorCode = 60231 };
        }

        public static DeviceStreamConfigurationException VMO60231_DeviceStreamConfigurationException(Exception innerException)
        {
            return new DeviceStreamConfigurationException(VmoResources.VMO60231, innerException) { ErrorCode = 60231 };
        }

        /// <summary>
        /// Plain DeviceStreamConfigurationException for 60232. Like every code in this run, it
        /// takes no values.
        /// </summary>
        public static DeviceStreamConfigurationException VMO60232_DeviceStreamConfigurationException()
        {
            return new DeviceStreamConfigurationException(VmoResources.VMO60232) { ErrorCode = 60232 };
        }

        public static DeviceStreamConfigurationException VMO60232_DeviceStreamConfigurationException(Exception innerException)
        {
            return new DeviceStreamConfigurationException(VmoResources.VMO60232, innerException) { ErrorCode = 60232 };
        }

        public static DeviceStreamConfigurationException VMO60233_DeviceStreamConfigurationException()
        {
            return new DeviceStreamConfigurationException(VmoResources.VMO60233) { ErrorCode = 60233 };
        }

        public static DeviceStreamConfigurationException VMO60233_DeviceStreamConfigurationException(Exception innerException)
        {
            return new DeviceStreamConfigurationException(VmoResources.VMO60233, innerException) { ErrorCode = 60233 };
        }

        /// <summary>
        /// Plain DeviceStreamConfigurationException for 60234.
        /// </summary>
        public static DeviceStreamConfigurationException VMO60234_DeviceStreamConfigurationException()
        {
            return new DeviceStreamConfigurationException(VmoResources.VMO60234) { ErrorCode = 60234 };
        }

        public static DeviceStreamConfigurationException VMO60234_DeviceStreamConfigurationException(Exception innerException)
        {
            return new DeviceStreamConfigurationException(VmoResources.VMO60234, innerException) { ErrorCode = 60234 };
        }

        public static DeviceStreamConfigurationException VMO60235_DeviceStreamConfigurationException()
        {
            return new DeviceStreamConfigurationException(VmoResources.VMO60235) { ErrorCode = 60235 };
        }

        public static DeviceStreamConfigurationException VMO60235_DeviceStreamConfigurationException(Exception innerException)
        {
            return new DeviceStreamConfigurationException(VmoResources.VMO60235, innerException) { ErrorCode = 60235 };
        }

        /// <summary>
        /// Last code in the first DeviceStreamConfigurationException run.
        /// </summary>
        public static DeviceStreamConfigurationException VMO60236_DeviceStreamConfigurationException()
        {
            return new DeviceStreamConfigurationException(VmoResources.VMO60236) { ErrorCode = 60236 };
        }

        public static DeviceStreamConfigurationException VMO60236_DeviceStreamConfigurationException(Exception innerException)
        {
            return new DeviceStreamConfigurationException(VmoResources.VMO60236, innerException) { ErrorCode = 60236 };
        }

        /// <summary>
        /// From 60237 through 60239 the return type switches back to VmoServerServiceException.
        /// Callers must catch by the type each method returns, not by where its code falls in the
        /// numeric range.
        /// </summary>
        public static VmoServerServiceException VMO60237_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60237) { ErrorCode = 60237 };
        }

        public static VmoServerServiceException VMO60237_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60237, innerException) { ErrorCode = 60237 };
        }

        /// <summary>
        /// Plain VmoServerServiceException for 60238.
        /// </summary>
        public static VmoServerServiceException VMO60238_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60238) { ErrorCode = 60238 };
        }

        public static VmoServerServiceException VMO60238_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60238, innerException) { ErrorCode = 60238 };
        }

        public static VmoServerServiceException VMO60239_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60239) { ErrorCode = 60239 };
        }

        public static VmoServerServiceException VMO60239_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60239, innerException) { ErrorCode = 60239 };
        }

        /// <summary>
        /// Codes 60240 and 60241 return DeviceStreamConfigurationException again, forming a second
        /// short run of that type.
        /// </summary>
        public static DeviceStreamConfigurationException VMO60240_DeviceStreamConfigurationException()
        {
            return new DeviceStreamConfigurationException(VmoResources.VMO60240) { ErrorCode = 60240 };
        }

        public static DeviceStreamConfigurationException VMO60240_DeviceStreamConfigurationException(Exception innerException)
        {
            return new DeviceStreamConfigurationException(VmoResources.VMO60240, innerException) { ErrorCode = 60240 };
        }

        /// <summary>
        /// Plain DeviceStreamConfigurationException for 60241. The code that follows returns to
        /// VmoServerServiceException.
        /// </summary>
        public static DeviceStreamConfigurationException VMO60241_DeviceStreamConfigurationException()
        {
            return new DeviceStreamConfigurationException(VmoResources.VMO60241) { ErrorCode = 60241 };
        }

        public static DeviceStreamConfigurationException VMO60241_DeviceStreamConfigurationException(Exception innerException)
        {
            return new DeviceStreamConfigurationException(VmoResources.VMO60241, innerException) { ErrorCode = 60241 };
        }

        /// <summary>
        /// From 60242 to the end of the file every method returns VmoServerServiceException.
        /// </summary>
        public static VmoServerServiceException VMO60242_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60242) { ErrorCode = 60242 };
        }

        public static VmoServerServiceException VMO60242_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60242, innerException) { ErrorCode = 60242 };
        }

        public static VmoServerServiceException VMO60243_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60243) { ErrorCode = 60243 };
        }

        public static VmoServerServiceException VMO60243_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60243, innerException) { ErrorCode = 60243 };
        }

        /// <summary>
        /// Plain code 60244.
        /// </summary>
        public static VmoServerServiceException VMO60244_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60244) { ErrorCode = 60244 };
        }

        public static VmoServerServiceException VMO60244_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60244, innerException) { ErrorCode = 60244 };
        }

        public static VmoServerServiceException VMO60245_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60245) { ErrorCode = 60245 };
        }

        public static VmoServerServiceException VMO60245_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60245, innerException) { ErrorCode = 60245 };
        }

        /// <summary>
        /// Plain code 60246.
        /// </summary>
        public static VmoServerServiceException VMO60246_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60246) { ErrorCode = 60246 };
        }

        public static VmoServerServiceException VMO60246_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60246, innerException) { ErrorCode = 60246 };
        }

        public static VmoServerServiceException VMO60247_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60247) { ErrorCode = 60247 };
        }

        public static VmoServerServiceException VMO60247_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60247, innerException) { ErrorCode = 60247 };
        }

        /// <summary>
        /// Plain code 60248.
        /// </summary>
        public static VmoServerServiceException VMO60248_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60248) { ErrorCode = 60248 };
        }

        public static VmoServerServiceException VMO60248_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60248, innerException) { ErrorCode = 60248 };
        }

        public static VmoServerServiceException VMO60249_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60249) { ErrorCode = 60249 };
        }

        public static VmoServerServiceException VMO60249_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60249, innerException) { ErrorCode = 60249 };
        }

        /// <summary>
        /// Plain code 60250.
        /// </summary>
        public static VmoServerServiceException VMO60250_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60250) { ErrorCode = 60250 };
        }

        public static VmoServerServiceException VMO60250_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60250, innerException) { ErrorCode = 60250 };
        }

        public static VmoServerServiceException VMO60251_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60251) { ErrorCode = 60251 };
        }

        public static VmoServerServiceException VMO60251_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60251, innerException) { ErrorCode = 60251 };
        }

        /// <summary>
        /// Plain code 60252, just before the one formatted code in this last run.
        /// </summary>
        public static VmoServerServiceException VMO60252_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60252) { ErrorCode = 60252 };
        }

        public static VmoServerServiceException VMO60252_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60252, innerException) { ErrorCode = 60252 };
        }

        /// <summary>
        /// The one code after 60224 that formats a value. For example, name "North" replaces each
        /// {0} in VMO60253 and is stored under key 0 with the label "Name".
        /// </summary>
        public static VmoServerServiceException VMO60253_VmoServerServiceException(string name)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60253, name)) { ErrorCode = 60253,
                MessageParameters = { { 0, new MessageParameter(0, "Name", name) } } };
        }

        /// <summary>
        /// The wrapping form keeps the formatted text and the "Name" entry. Only the inner
        /// exception is added.
        /// </summary>
        public static VmoServerServiceException VMO60253_VmoServerServiceException(string name, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60253, name), innerException) { ErrorCode = 60253,
                MessageParameters = { { 0, new MessageParameter(0, "Name", name) } } };
        }

        /// <summary>
        /// Plain code 60254. From here to the end, no method takes values.
        /// </summary>
        public static VmoServerServiceException VMO60254_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60254) { ErrorCode = 60254 };
        }

        public static VmoServerServiceException VMO60254_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60254, innerException) { ErrorCode = 60254 };
        }

        public static VmoServerServiceException VMO60255_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60255) { ErrorCode = 60255 };
        }

        public static VmoServerServiceException VMO60255_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60255, innerException) { ErrorCode = 60255 };
        }

        /// <summary>
        /// Plain code 60256.
        /// </summary>
        public static VmoServerServiceException VMO60256_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60256) { ErrorCode = 60256 };
        }

        public static VmoServerServiceException VMO60256_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60256, innerException) { ErrorCode = 60256 };
        }

        public static VmoServerServiceException VMO60257_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60257) { ErrorCode = 60257 };
        }

        public static VmoServerServiceException VMO60257_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60257, innerException) { ErrorCode = 60257 };
        }

        /// <summary>
        /// Plain code 60258.
        /// </summary>
        public static VmoServerServiceException VMO60258_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60258) { ErrorCode = 60258 };
        }

        public static VmoServerServiceException VMO60258_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60258, innerException) { ErrorCode = 60258 };
        }

        public static VmoServerServiceException VMO60259_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60259) { ErrorCode = 60259 };
        }

        public static VmoServerServiceException VMO60259_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60259, innerException) { ErrorCode = 60259 };
        }

        /// <summary>
        /// Plain code 60260.
        /// </summary>
        public static VmoServerServiceException VMO60260_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60260) { ErrorCode = 60260 };
        }

        public static VmoServerServiceException VMO60260_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60260, innerException) { ErrorCode = 60260 };
        }

        public static VmoServerServiceException VMO60261_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60261) { ErrorCode = 60261 };
        }

        public static VmoServerServiceException VMO60261_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60261, innerException) { ErrorCode = 60261 };
        }

        /// <summary>
        /// Plain code 60262.
        /// </summary>
        public static VmoServerServiceException VMO60262_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60262) { ErrorCode = 60262 };
        }

        public static VmoServerServiceException VMO60262_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60262, innerException) { ErrorCode = 60262 };
        }

        public static VmoServerServiceException VMO60263_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60263) { ErrorCode = 60263 };
        }

        public static VmoServerServiceException VMO60263_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60263, innerException) { ErrorCode = 60263 };
        }

        /// <summary>
        /// Plain code 60264.
        /// </summary>
        public static VmoServerServiceException VMO60264_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60264) { ErrorCode = 60264 };
        }

        public static VmoServerServiceException VMO60264_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60264, innerException) { ErrorCode = 60264 };
        }

        public static VmoServerServiceException VMO60265_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60265) { ErrorCode = 60265 };
        }

        public static VmoServerServiceException VMO60265_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60265, innerException) { ErrorCode = 60265 };
        }

        /// <summary>
        /// Plain code 60266.
        /// </summary>
        public static VmoServerServiceException VMO60266_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60266) { ErrorCode = 60266 };
        }

        public static VmoServerServiceException VMO60266_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60266, innerException) { ErrorCode = 60266 };
        }

        public static VmoServerServiceException VMO60267_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60267) { ErrorCode = 60267 };
        }

        public static VmoServerServiceException VMO60267_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60267, innerException) { ErrorCode = 60267 };
        }

        /// <summary>
        /// Plain code 60268.
        /// </summary>
        public static VmoServerServiceException VMO60268_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60268) { ErrorCode = 60268 };
        }

        public static VmoServerServiceException VMO60268_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60268, innerException) { ErrorCode = 60268 };
        }

        public static VmoServerServiceException VMO60269_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60269) { ErrorCode = 60269 };
        }

        public static VmoServerServiceException VMO60269_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60269, innerException) { ErrorCode = 60269 };
        }

        /// <summary>
        /// Plain code 60270.
        /// </summary>
        public static VmoServerServiceException VMO60270_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60270) { ErrorCode = 60270 };
        }

        public static VmoServerServiceException VMO60270_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60270, innerException) { ErrorCode = 60270 };
        }

        /// <summary>
        /// Plain code 60271, with the usual plain and wrapping pair.
        /// </summary>
        public static VmoServerServiceException VMO60271_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60271) { ErrorCode = 60271 };
        }

        public static VmoServerServiceException VMO60271_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60271, innerException) { ErrorCode = 60271 };
        }

        /// <summary>
        /// Code 60272 is built here without an inner exception, from the VMO60272 resource text as
        /// is.
        /// </summary>
        public static VmoServerServiceException VMO60272_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60272) { ErrorCode = 60272 };
        }
    }
}
