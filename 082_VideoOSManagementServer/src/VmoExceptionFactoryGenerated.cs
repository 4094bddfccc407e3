/*
 * Builds, but does not throw, the server's numbered exceptions for codes 60332 to 60390. Each
 * method returns a new instance of one of three exception types, with ErrorCode set to the number
 * in the method's name and the message taken from the resource entry of the same number in
 * Properties.VmoResources. When a method takes string arguments, it runs that text through
 * string.Format with the invariant culture. It also records each argument in MessageParameters
 * under its position and a fixed parameter name. Most codes come as a pair of overloads that
 * differ only in whether an inner exception goes to the constructor. Nothing is shared between
 * calls, so callers may invoke these in any order and must write throw in front of the result
 * themselves.
 */
using System;
using System.Globalization;
using System.CodeDom.Compiler;

namespace VideoOS.Management.Server
{
    static partial class VmoExceptionFactory
    {
        /// <summary>
        /// Code 60332 is built here from a caught exception: that exception goes to the constructor
        /// together with the unformatted VMO60332 resource text, and this method adds nothing to
        /// MessageParameters.
        /// </summary>
        public static VmoServerServiceException VMO60332_VmoServerServiceException(Exception innerException)
        {
            // The object initializer runs after the constructor returns, so whatever ErrorCode the
            // constructor may have set is overwritten with 60332 before the caller sees the
            // instance.
            return new VmoServerServiceException(Properties.VmoResources.VMO60332, innerException) {ErrorCode = 60332}; 
        }

        /// <summary>
        /// In the parameterless form the resource text is passed as it stands, not through
        /// string.Format, so any braces in it stay literal and cannot cause a FormatException.
        /// </summary>
        public static VmoServerServiceException VMO60333_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60333) {ErrorCode = 60333}; 
        }
        /// <summary>
        /// Keep the ErrorCode and resource key of this overload identical to the parameterless one
        /// above; callers choose between them only by whether they have an exception to attach.
        /// </summary>
        public static VmoServerServiceException VMO60333_VmoServerServiceException(Exception innerException)
        {
            // innerException is passed straight to the constructor with no null check here, so
            // passing null hands null on unchanged.
            return new VmoServerServiceException(Properties.VmoResources.VMO60333, innerException) {ErrorCode = 60333}; 
        }

        public static VmoServerServiceException VMO60334_VmoServerServiceException()
        {
            // The number appears three times in every method: in the method name, the resource
            // property and ErrorCode. When a code is added or renumbered, all three must agree, or
            // the text and the reported code will describe different failures.
            return new VmoServerServiceException(Properties.VmoResources.VMO60334) {ErrorCode = 60334}; 
        }
        public static VmoServerServiceException VMO60334_VmoServerServiceException(Exception innerException)
        {
            // Properties.VmoResources.VMO60334 is read on every call rather than kept in a field,
            // so each returned exception gets the value the property yields at that moment.
            return new VmoServerServiceException(Properties.VmoResources.VMO60334, innerException) {ErrorCode = 60334}; 
        }

        /// <summary>
        /// string.Format puts name in place of format item {0} of the VMO60335 text. A null name is
        /// formatted as an empty string. If the text had a format item above {0}, string.Format
        /// would throw FormatException here, before any exception object is built.
        /// </summary>
        public static VmoServerServiceException VMO60335_VmoServerServiceException(string name)
        {
            // MessageParameters = { { 0, ... } } has no new, so it is a collection initializer
            // that calls Add(0, parameter) on the collection the property already returns rather
            // than assigning a new one. That collection must be non-null once the constructor has
            // run, otherwise the Add call throws NullReferenceException. For example, name "Lobby"
            // is stored as key 0 with MessageParameter(0, "Name", "Lobby").
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60335, name)) {ErrorCode = 60335, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "Name",  name) } }}; 
        }
        /// <summary>
        /// Formatting happens before the constructor is called, so the inner exception is paired
        /// with the finished text. The key 0 "Name" record matches the overload above, and both
        /// overloads must keep the same argument list.
        /// </summary>
        public static VmoServerServiceException VMO60335_VmoServerServiceException(string name, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60335, name), innerException) {ErrorCode = 60335, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "Name",  name) } }}; 
        }

        public static VmoServerServiceException VMO60336_VmoServerServiceException()
        {
            // No argument is formatted, so CultureInfo.InvariantCulture plays no part in the
            // parameterless forms such as this one for 60336.
            return new VmoServerServiceException(Properties.VmoResources.VMO60336) {ErrorCode = 60336}; 
        }
        public static VmoServerServiceException VMO60336_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60336, innerException) {ErrorCode = 60336}; 
        }

        public static VmoServerServiceException VMO60337_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60337) {ErrorCode = 60337}; 
        }
        /// <summary>
        /// These methods only construct, so a typical call site reads catch (Exception ex) { throw
        /// VMO60337_VmoServerServiceException(ex); }. Without the throw keyword the exception would
        /// be created and then discarded.
        /// </summary>
        public static VmoServerServiceException VMO60337_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60337, innerException) {ErrorCode = 60337}; 
        }

        public static VmoServerServiceException VMO60338_VmoServerServiceException()
        {
            // Code 60338, like every parameterless code, leaves MessageParameters with no entries
            // added by this method.
            return new VmoServerServiceException(Properties.VmoResources.VMO60338) {ErrorCode = 60338}; 
        }
        public static VmoServerServiceException VMO60338_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60338, innerException) {ErrorCode = 60338}; 
        }

        /// <summary>
        /// The argument order is the format-item order: idHardware fills {0}, deviceType fills {1}
        /// and deviceIndex fills {2}. deviceIndex is typed as a string, so a numeric index has to
        /// be converted to text by the caller before this method is reached.
        /// </summary>
        public static VmoServerServiceException VMO60339_VmoServerServiceException(string idHardware, string deviceType, string deviceIndex)
        {
            // For ("hw-7", "Camera", "2") the collection receives key 0 with IDHardware "hw-7",
            // key 1 with DeviceType "Camera" and key 2 with DeviceIndex "2". Each dictionary key
            // equals the index given to its MessageParameter, which keeps every record aligned
            // with the format item it filled.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60339, idHardware, deviceType, deviceIndex)) {ErrorCode = 60339, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "IDHardware",  idHardware) }, { 1, new VideoOS.Management.Common.MessageParameter(1, "DeviceType",  deviceType) }, { 2, new VideoOS.Management.Common.MessageParameter(2, "DeviceIndex",  deviceIndex) } }}; 
        }
        /// <summary>
        /// Same formatting and the same three records as the overload above, with innerException
        /// added as the constructor's second argument. Reordering the parameters in one overload
        /// but not the other would make the two disagree on which value sits at which index.
        /// </summary>
        public static VmoServerServiceException VMO60339_VmoServerServiceException(string idHardware, string deviceType, string deviceIndex, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60339, idHardware, deviceType, deviceIndex), innerException) {ErrorCode = 60339, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "IDHardware",  idHardware) }, { 1, new VideoOS.Management.Common.MessageParameter(1, "DeviceType",  deviceType) }, { 2, new VideoOS.Management.Common.MessageParameter(2, "DeviceIndex",  deviceIndex) } }}; 
        }

        /// <summary>
        /// Codes 60340 and 60341 take the same two strings in the same order; only the number and
        /// the resource entry tell them apart, so callers must choose by code, not by signature.
        /// </summary>
        public static VmoServerServiceException VMO60340_VmoServerServiceException(string loginProviderId, string claimName)
        {
            // The recorded names "LoginProviderId" and "ClaimName" are string literals independent
            // of the C# parameter names, so renaming a C# parameter leaves the recorded name
            // unchanged.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60340, loginProviderId, claimName)) {ErrorCode = 60340, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "LoginProviderId",  loginProviderId) }, { 1, new VideoOS.Management.Common.MessageParameter(1, "ClaimName",  claimName) } }}; 
        }
        public static VmoServerServiceException VMO60340_VmoServerServiceException(string loginProviderId, string claimName, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60340, loginProviderId, claimName), innerException) {ErrorCode = 60340, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "LoginProviderId",  loginProviderId) }, { 1, new VideoOS.Management.Common.MessageParameter(1, "ClaimName",  claimName) } }}; 
        }

        public static VmoServerServiceException VMO60341_VmoServerServiceException(string loginProviderId, string claimName)
        {
            // With loginProviderId "p1" and claimName "email", "p1" fills {0} and "email" fills
            // {1} of the VMO60341 text. MessageParameters then holds key 0 with LoginProviderId
            // "p1" and key 1 with ClaimName "email".
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60341, loginProviderId, claimName)) {ErrorCode = 60341, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "LoginProviderId",  loginProviderId) }, { 1, new VideoOS.Management.Common.MessageParameter(1, "ClaimName",  claimName) } }}; 
        }
        public static VmoServerServiceException VMO60341_VmoServerServiceException(string loginProviderId, string claimName, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60341, loginProviderId, claimName), innerException) {ErrorCode = 60341, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "LoginProviderId",  loginProviderId) }, { 1, new VideoOS.Management.Common.MessageParameter(1, "ClaimName",  claimName) } }}; 
        }

        /// <summary>
        /// Codes 60342 through 60347 take no arguments and return VmoServerServiceException, each
        /// with one overload that has an inner exception and one that does not.
        /// </summary>
        public static VmoServerServiceException VMO60342_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60342) {ErrorCode = 60342}; 
        }
        public static VmoServerServiceException VMO60342_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60342, innerException) {ErrorCode = 60342}; 
        }

        public static VmoServerServiceException VMO60343_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60343) {ErrorCode = 60343}; 
        }
        public static VmoServerServiceException VMO60343_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60343, innerException) {ErrorCode = 60343}; 
        }

        public static VmoServerServiceException VMO60344_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60344) {ErrorCode = 60344}; 
        }
        public static VmoServerServiceException VMO60344_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60344, innerException) {ErrorCode = 60344}; 
        }

        public static VmoServerServiceException VMO60345_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60345) {ErrorCode = 60345}; 
        }
        public static VmoServerServiceException VMO60345_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60345, innerException) {ErrorCode = 60345}; 
        }

        public static VmoServerServiceException VMO60346_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60346) {ErrorCode = 60346}; 
        }
        public static VmoServerServiceException VMO60346_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60346, innerException) {ErrorCode = 60346}; 
        }

        public static VmoServerServiceException VMO60347_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60347) {ErrorCode = 60347}; 
        }
        public static VmoServerServiceException VMO60347_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60347, innerException) {ErrorCode = 60347}; 
        }

        /// <summary>
        /// Same shape as 60335: one string fills {0} and is recorded as "Name" under key 0. Only
        /// the resource entry and code 60348 differ, so the two cannot be told apart from their
        /// arguments.
        /// </summary>
        public static VmoServerServiceException VMO60348_VmoServerServiceException(string name)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60348, name)) {ErrorCode = 60348, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "Name",  name) } }}; 
        }
        public static VmoServerServiceException VMO60348_VmoServerServiceException(string name, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60348, name), innerException) {ErrorCode = 60348, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "Name",  name) } }}; 
        }

        /// <summary>
        /// Here the recorded parameter name is "DisplayName", not "Name", so a lookup in
        /// MessageParameters by parameter name for code 60349 must use "DisplayName".
        /// </summary>
        public static VmoServerServiceException VMO60349_VmoServerServiceException(string displayName)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60349, displayName)) {ErrorCode = 60349, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "DisplayName",  displayName) } }}; 
        }
        public static VmoServerServiceException VMO60349_VmoServerServiceException(string displayName, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60349, displayName), innerException) {ErrorCode = 60349, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "DisplayName",  displayName) } }}; 
        }

        /// <summary>
        /// The return type here is ObjectNotFoundException, so callers can catch code 60350 by that
        /// type. ErrorCode is still set through the same object initializer as the other codes.
        /// </summary>
        public static ObjectNotFoundException VMO60350_ObjectNotFoundException()
        {
            return new ObjectNotFoundException(Properties.VmoResources.VMO60350) {ErrorCode = 60350}; 
        }
        public static ObjectNotFoundException VMO60350_ObjectNotFoundException(Exception innerException)
        {
            return new ObjectNotFoundException(Properties.VmoResources.VMO60350, innerException) {ErrorCode = 60350}; 
        }

        /// <summary>
        /// A null name turns {0} into an empty string in the VMO60351 text, while the
        /// MessageParameter is still built with null as its value. The message and the recorded
        /// parameter can therefore differ for null input.
        /// </summary>
        public static VmoServerServiceException VMO60351_VmoServerServiceException(string name)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60351, name)) {ErrorCode = 60351, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "Name",  name) } }}; 
        }
        public static VmoServerServiceException VMO60351_VmoServerServiceException(string name, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60351, name), innerException) {ErrorCode = 60351, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "Name",  name) } }}; 
        }

        public static VmoServerServiceException VMO60352_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60352) {ErrorCode = 60352}; 
        }
        public static VmoServerServiceException VMO60352_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60352, innerException) {ErrorCode = 60352}; 
        }

        /// <summary>
        /// Code 60353 follows the one-name pattern. Both overloads pass name as the only format
        /// argument, so the message reads the same whether or not an inner exception is attached.
        /// </summary>
        public static VmoServerServiceException VMO60353_VmoServerServiceException(string name)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60353, name)) {ErrorCode = 60353, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "Name",  name) } }}; 
        }
        public static VmoServerServiceException VMO60353_VmoServerServiceException(string name, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60353, name), innerException) {ErrorCode = 60353, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "Name",  name) } }}; 
        }

        public static VmoServerServiceException VMO60354_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60354) {ErrorCode = 60354}; 
        }
        public static VmoServerServiceException VMO60354_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60354, innerException) {ErrorCode = 60354}; 
        }

        public static VmoServerServiceException VMO60355_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60355) {ErrorCode = 60355}; 
        }
        public static VmoServerServiceException VMO60355_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60355, innerException) {ErrorCode = 60355}; 
        }

        /// <summary>
        /// ErrorCode is assigned through an object initializer, so the property needs a setter the
        /// compiler can reach from here; without one, every method below would fail to compile.
        /// </summary>
        public static VmoServerServiceException VMO60356_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60356) {ErrorCode = 60356}; 
        }
        public static VmoServerServiceException VMO60356_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60356, innerException) {ErrorCode = 60356}; 
        }

        /// <summary>
        /// The codes built with ObjectNotFoundException are 60350, 60357, 60362, 60365 and 60367,
        /// interleaved with VmoServerServiceException codes, so the exception type cannot be
        /// inferred from the numeric range.
        /// </summary>
        public static ObjectNotFoundException VMO60357_ObjectNotFoundException()
        {
            return new ObjectNotFoundException(Properties.VmoResources.VMO60357) {ErrorCode = 60357}; 
        }
        public static ObjectNotFoundException VMO60357_ObjectNotFoundException(Exception innerException)
        {
            return new ObjectNotFoundException(Properties.VmoResources.VMO60357, innerException) {ErrorCode = 60357}; 
        }

        public static VmoServerServiceException VMO60358_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60358) {ErrorCode = 60358}; 
        }
        public static VmoServerServiceException VMO60358_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60358, innerException) {ErrorCode = 60358}; 
        }

        public static VmoServerServiceException VMO60359_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60359) {ErrorCode = 60359}; 
        }
        public static VmoServerServiceException VMO60359_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60359, innerException) {ErrorCode = 60359}; 
        }

        /// <summary>
        /// Codes 60358 to 60361 are plain pairs; the argument-free overload and the inner-exception
        /// overload produce the same message text for each code.
        /// </summary>
        public static VmoServerServiceException VMO60360_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60360) {ErrorCode = 60360}; 
        }
        public static VmoServerServiceException VMO60360_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60360, innerException) {ErrorCode = 60360}; 
        }

        public static VmoServerServiceException VMO60361_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60361) {ErrorCode = 60361}; 
        }
        public static VmoServerServiceException VMO60361_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60361, innerException) {ErrorCode = 60361}; 
        }

        /// <summary>
        /// For code 60362 no argument is formatted into the text and MessageParameters receives no
        /// entries from this method.
        /// </summary>
        public static ObjectNotFoundException VMO60362_ObjectNotFoundException()
        {
            return new ObjectNotFoundException(Properties.VmoResources.VMO60362) {ErrorCode = 60362}; 
        }
        public static ObjectNotFoundException VMO60362_ObjectNotFoundException(Exception innerException)
        {
            return new ObjectNotFoundException(Properties.VmoResources.VMO60362, innerException) {ErrorCode = 60362}; 
        }

        public static VmoServerServiceException VMO60363_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60363) {ErrorCode = 60363}; 
        }
        public static VmoServerServiceException VMO60363_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60363, innerException) {ErrorCode = 60363}; 
        }

        public static VmoServerServiceException VMO60364_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60364) {ErrorCode = 60364}; 
        }
        public static VmoServerServiceException VMO60364_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60364, innerException) {ErrorCode = 60364}; 
        }

        /// <summary>
        /// ObjectNotFoundException for 60365; the inner-exception overload below passes the caught
        /// exception as the constructor's second argument and keeps the same code.
        /// </summary>
        public static ObjectNotFoundException VMO60365_ObjectNotFoundException()
        {
            return new ObjectNotFoundException(Properties.VmoResources.VMO60365) {ErrorCode = 60365}; 
        }
        public static ObjectNotFoundException VMO60365_ObjectNotFoundException(Exception innerException)
        {
            return new ObjectNotFoundException(Properties.VmoResources.VMO60365, innerException) {ErrorCode = 60365}; 
        }

        /// <summary>
        /// Like 60349, one displayName argument fills {0} and is stored under key 0 as
        /// "DisplayName". For example, "Front Door" produces MessageParameter(0, "DisplayName",
        /// "Front Door").
        /// </summary>
        public static VmoServerServiceException VMO60366_VmoServerServiceException(string displayName)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60366, displayName)) {ErrorCode = 60366, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "DisplayName",  displayName) } }}; 
        }
        public static VmoServerServiceException VMO60366_VmoServerServiceException(string displayName, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60366, displayName), innerException) {ErrorCode = 60366, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "DisplayName",  displayName) } }}; 
        }

        /// <summary>
        /// Code 60367 is the last ObjectNotFoundException in the sequence; from 60368 the type
        /// returns to VmoServerServiceException until 60386.
        /// </summary>
        public static ObjectNotFoundException VMO60367_ObjectNotFoundException()
        {
            return new ObjectNotFoundException(Properties.VmoResources.VMO60367) {ErrorCode = 60367}; 
        }
        public static ObjectNotFoundException VMO60367_ObjectNotFoundException(Exception innerException)
        {
            return new ObjectNotFoundException(Properties.VmoResources.VMO60367, innerException) {ErrorCode = 60367}; 
        }

        /// <summary>
        /// Codes 60368 through 60372 are parameterless VmoServerServiceException pairs with no
        /// formatting and no recorded parameters.
        /// </summary>
        public static VmoServerServiceException VMO60368_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60368) {ErrorCode = 60368}; 
        }
        public static VmoServerServiceException VMO60368_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60368, innerException) {ErrorCode = 60368}; 
        }

        public static VmoServerServiceException VMO60369_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60369) {ErrorCode = 60369}; 
        }
        public static VmoServerServiceException VMO60369_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60369, innerException) {ErrorCode = 60369}; 
        }

        public static VmoServerServiceException VMO60370_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60370) {ErrorCode = 60370}; 
        }
        public static VmoServerServiceException VMO60370_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60370, innerException) {ErrorCode = 60370}; 
        }

        public static VmoServerServiceException VMO60371_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60371) {ErrorCode = 60371}; 
        }
        public static VmoServerServiceException VMO60371_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60371, innerException) {ErrorCode = 60371}; 
        }

        public static VmoServerServiceException VMO60372_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60372) {ErrorCode = 60372}; 
        }
        public static VmoServerServiceException VMO60372_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60372, innerException) {ErrorCode = 60372}; 
        }

        /// <summary>
        /// Code 60373 takes one name that fills {0} and is recorded as "Name" under key 0, the same
        /// layout as 60335, 60348, 60351 and 60353.
        /// </summary>
        public static VmoServerServiceException VMO60373_VmoServerServiceException(string name)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60373, name)) {ErrorCode = 60373, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "Name",  name) } }}; 
        }
        public static VmoServerServiceException VMO60373_VmoServerServiceException(string name, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60373, name), innerException) {ErrorCode = 60373, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "Name",  name) } }}; 
        }

        /// <summary>
        /// From 60374 to 60385 every code is a parameterless VmoServerServiceException pair, so the
        /// message for each is fixed resource text with no caller data in it.
        /// </summary>
        public static VmoServerServiceException VMO60374_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60374) {ErrorCode = 60374}; 
        }
        public static VmoServerServiceException VMO60374_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60374, innerException) {ErrorCode = 60374}; 
        }

        public static VmoServerServiceException VMO60375_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60375) {ErrorCode = 60375}; 
        }
        public static VmoServerServiceException VMO60375_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60375, innerException) {ErrorCode = 60375}; 
        }

        public static VmoServerServiceException VMO60376_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60376) {ErrorCode = 60376}; 
        }
        public static VmoServerServiceException VMO60376_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60376, innerException) {ErrorCode = 60376}; 
        }

        public static VmoServerServiceException VMO60377_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60377) {ErrorCode = 60377}; 
        }
        public static VmoServerServiceException VMO60377_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60377, innerException) {ErrorCode = 60377}; 
        }

        public static VmoServerServiceException VMO60378_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60378) {ErrorCode = 60378}; 
        }
        public static VmoServerServiceException VMO60378_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60378, innerException) {ErrorCode = 60378}; 
        }

        public static VmoServerServiceException VMO60379_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60379) {ErrorCode = 60379}; 
        }
        public static VmoServerServiceException VMO60379_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60379, innerException) {ErrorCode = 60379}; 
        }

        public static VmoServerServiceException VMO60380_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60380) {ErrorCode = 60380}; 
        }
        public static VmoServerServiceException VMO60380_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60380, innerException) {ErrorCode = 60380}; 
        }

        public static VmoServerServiceException VMO60381_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60381) {ErrorCode = 60381}; 
        }
        public static VmoServerServiceException VMO60381_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60381, innerException) {ErrorCode = 60381}; 
        }

        /// <summary>
        /// A call written as VMO60382_VmoServerServiceException(null) binds to the overload below,
        /// since null converts to Exception and that is the only one-argument form. The constructor
        /// then receives a null inner exception.
        /// </summary>
        public static VmoServerServiceException VMO60382_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60382) {ErrorCode = 60382}; 
        }
        public static VmoServerServiceException VMO60382_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60382, innerException) {ErrorCode = 60382}; 
        }

        public static VmoServerServiceException VMO60383_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60383) {ErrorCode = 60383}; 
        }
        public static VmoServerServiceException VMO60383_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60383, innerException) {ErrorCode = 60383}; 
        }

        public static VmoServerServiceException VMO60384_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60384) {ErrorCode = 60384}; 
        }
        public static VmoServerServiceException VMO60384_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60384, innerException) {ErrorCode = 60384}; 
        }

        /// <summary>
        /// Code 60385 is the last VmoServerServiceException before the block of
        /// DeviceStreamConfigurationException codes.
        /// </summary>
        public static VmoServerServiceException VMO60385_VmoServerServiceException()
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60385) {ErrorCode = 60385}; 
        }
        public static VmoServerServiceException VMO60385_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(Properties.VmoResources.VMO60385, innerException) {ErrorCode = 60385}; 
        }

        /// <summary>
        /// Codes 60386 to 60390 return DeviceStreamConfigurationException, so a catch for that type
        /// picks them up while ErrorCode still identifies the exact failure.
        /// </summary>
        public static DeviceStreamConfigurationException VMO60386_DeviceStreamConfigurationException()
        {
            return new DeviceStreamConfigurationException(Properties.VmoResources.VMO60386) {ErrorCode = 60386}; 
        }
        public static DeviceStreamConfigurationException VMO60386_DeviceStreamConfigurationException(Exception innerException)
        {
            return new DeviceStreamConfigurationException(Properties.VmoResources.VMO60386, innerException) {ErrorCode = 60386}; 
        }

        public static DeviceStreamConfigurationException VMO60387_DeviceStreamConfigurationException()
        {
            return new DeviceStreamConfigurationException(Properties.VmoResources.VMO60387) {ErrorCode = 60387}; 
        }
        public static DeviceStreamConfigurationException VMO60387_DeviceStreamConfigurationException(Exception innerException)
        {
            return new DeviceStreamConfigurationException(Properties.VmoResources.VMO60387, innerException) {ErrorCode = 60387}; 
        }

        /// <summary>
        /// Codes 60388 and 60389 keep the usual pair, with raw resource text and no
        /// MessageParameters entries.
        /// </summary>
        public static DeviceStreamConfigurationException VMO60388_DeviceStreamConfigurationException()
        {
            return new DeviceStreamConfigurationException(Properties.VmoResources.VMO60388) {ErrorCode = 60388}; 
        }
        public static DeviceStreamConfigurationException VMO60388_DeviceStreamConfigurationException(Exception innerException)
        {
            return new DeviceStreamConfigurationException(Properties.VmoResources.VMO60388, innerException) {ErrorCode = 60388}; 
        }

        public static DeviceStreamConfigurationException VMO60389_DeviceStreamConfigurationException()
        {
            return new DeviceStreamConfigurationException(Properties.VmoResources.VMO60389) {ErrorCode = 60389}; 
        }
        public static DeviceStreamConfigurationException VMO60389_DeviceStreamConfigurationException(Exception innerException)
        {
            return new DeviceStreamConfigurationException(Properties.VmoResources.VMO60389, innerException) {ErrorCode = 60389}; 
        }

        /// <summary>
        /// For 60390 only the parameterless form is declared; the result carries ErrorCode 60390
        /// and the raw VMO60390 text, with no inner exception passed to the constructor.
        /// </summary>
        public static DeviceStreamConfigurationException VMO60390_DeviceStreamConfigurationException()
        {
            return new DeviceStreamConfigurationException(Properties.VmoResources.VMO60390) {ErrorCode = 60390}; 
        }
    }
}
