/*
 * Builds the exception objects for error codes 60151 to 60210 but does not throw them, so each
 * call site writes throw VmoExceptionFactory.SomeMethod(...). Each method reads the message
 * template from VmoResources and sets the numeric ErrorCode. When the template has placeholders,
 * the method fills them with string.Format and also stores each inserted value in
 * MessageParameters, keyed by its placeholder position. Every code has two overloads, one without
 * and one with an inner exception, and both give the same message, code and parameters. Most codes
 * produce a VmoServerServiceException, while 60154 and 60155 produce an
 * ActiveDirectoryAccessException.
 */
namespace VideoOS.Management.Server {
    using global::System;
    using global::System.Globalization;
    using global::VideoOS.Management.Common;
    using global::VideoOS.Management.Server.Properties;
    
    /// <summary>
    /// Exception factory for VMO Exceptions
    /// </summary>
    internal static partial class VmoExceptionFactory {
        
        /// <summary>
        /// Uses the resource text VMO60151 as the message as it stands, with no formatting step.
        /// Any brace placeholders in that text would therefore appear literally in the message.
        /// </summary>
        public static VmoServerServiceException VMO60151_VmoServerServiceException() {
            // ErrorCode is assigned in the object initializer, which runs after the constructor.
            // The returned instance already carries 60151 when the caller throws it, even though
            // the constructor takes only the message.
            return new VmoServerServiceException(VmoResources.VMO60151) {
                ErrorCode = 60151};
        }
        
        /// <summary>
        /// Gives the same message and code as the parameterless overload, and also hands the caught
        /// exception to the constructor. Call it from a catch block so the original failure and its
        /// stack trace stay reachable as the inner exception.
        /// </summary>
        public static VmoServerServiceException VMO60151_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60151, innerException) {
                ErrorCode = 60151};
        }
        
        /// <summary>
        /// Fixed-message factory for 60152: the message is VMO60152 as stored, ErrorCode is 60152,
        /// and no message parameters are added.
        /// </summary>
        public static VmoServerServiceException VMO60152_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60152) {
                ErrorCode = 60152};
        }
        
        /// <summary>
        /// Wrapping overload for 60152. Only the inner exception differs from the parameterless
        /// form.
        /// </summary>
        public static VmoServerServiceException VMO60152_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60152, innerException) {
                ErrorCode = 60152};
        }
        
        /// <summary>
        /// Factory for 60153 with a fixed message. Nothing is substituted into VMO60153.
        /// </summary>
        public static VmoServerServiceException VMO60153_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60153) {
                ErrorCode = 60153};
        }
        
        /// <summary>
        /// Overload for 60153 that keeps the cause. The message and code are built exactly as in
        /// the parameterless form.
        /// </summary>
        public static VmoServerServiceException VMO60153_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60153, innerException) {
                ErrorCode = 60153};
        }
        
        /// <summary>
        /// Code 60154 uses the ActiveDirectoryAccessException type rather than
        /// VmoServerServiceException. A catch clause must handle that type, or one of its base
        /// types, to see this error.
        /// </summary>
        public static ActiveDirectoryAccessException VMO60154_ActiveDirectoryAccessException() {
            // The object-initializer pattern is the same as for the service exceptions: the
            // message goes in through the constructor, then ErrorCode 60154 is set.
            return new ActiveDirectoryAccessException(VmoResources.VMO60154) {
                ErrorCode = 60154};
        }
        
        /// <summary>
        /// Attaches the caught exception as the inner exception of the 60154
        /// ActiveDirectoryAccessException. The message and code match the parameterless overload.
        /// </summary>
        public static ActiveDirectoryAccessException VMO60154_ActiveDirectoryAccessException(Exception innerException) {
            return new ActiveDirectoryAccessException(VmoResources.VMO60154, innerException) {
                ErrorCode = 60154};
        }
        
        /// <summary>
        /// Formats VMO60155 with name in the {0} slot, then records the same value under key 0 as a
        /// MessageParameter labelled Name. A reader can then get the raw value without parsing the
        /// message text. For example, name "Operators" fills {0}, and the entry with key 0 holds
        /// index 0, label Name and value Operators.
        /// </summary>
        public static ActiveDirectoryAccessException VMO60155_ActiveDirectoryAccessException(string name) {
            // string.Format gets exactly one argument, so the VMO60155 template can refer only to
            // {0}. A {1} in the template would make string.Format throw FormatException here,
            // before any exception object exists. A null name is formatted as an empty string in
            // the message, but it is stored as null in the parameter.
            return new ActiveDirectoryAccessException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60155, name)) {
                ErrorCode = 60155,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "Name", name)
                    }
                }};
        }
        
        /// <summary>
        /// Overload of 60155 that also keeps the causing exception. The message and the Name
        /// parameter are built exactly as in the single-argument form.
        /// </summary>
        public static ActiveDirectoryAccessException VMO60155_ActiveDirectoryAccessException(string name, Exception innerException) {
            // MessageParameters = { { 0, ... } } is a collection initializer nested in an object
            // initializer. It creates no new collection; it calls Add(0, parameter) on the
            // collection the exception already exposes. That property must therefore be non-null
            // once the constructor has run.
            return new ActiveDirectoryAccessException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60155, name), innerException) {
                ErrorCode = 60155,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "Name", name)
                    }
                }};
        }
        
        /// <summary>
        /// Code 60156 inserts name into VMO60156. The MessageParameter index 0 matches the {0}
        /// placeholder, and the same 0 is the collection key, so all three must be changed
        /// together.
        /// </summary>
        public static VmoServerServiceException VMO60156_VmoServerServiceException(string name) {
            // InvariantCulture controls how format arguments are rendered. For a string argument
            // such as name it has no visible effect, but it keeps every formatting call in this
            // class culture-independent, including the numeric one for 60162.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60156, name)) {
                ErrorCode = 60156,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "Name", name)
                    }
                }};
        }
        
        /// <summary>
        /// 60156 with an inner exception. The name appears unchanged both in the formatted message
        /// and as the stored parameter value.
        /// </summary>
        public static VmoServerServiceException VMO60156_VmoServerServiceException(string name, Exception innerException) {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60156, name), innerException) {
                ErrorCode = 60156,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "Name", name)
                    }
                }};
        }
        
        /// <summary>
        /// Fixed-text factory for 60157. It takes no arguments, so the result carries only the
        /// message and ErrorCode.
        /// </summary>
        public static VmoServerServiceException VMO60157_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60157) {
                ErrorCode = 60157};
        }
        
        /// <summary>
        /// Overload for 60157 that keeps the cause. Pass the exception that made the operation fail
        /// so it stays linked to the new error.
        /// </summary>
        public static VmoServerServiceException VMO60157_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60157, innerException) {
                ErrorCode = 60157};
        }
        
        /// <summary>
        /// Fixed-message factory for code 60158. MessageParameters is left as the constructor
        /// created it.
        /// </summary>
        public static VmoServerServiceException VMO60158_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60158) {
                ErrorCode = 60158};
        }
        
        /// <summary>
        /// Inner-exception form of 60158. The message text is identical to the form without a
        /// cause.
        /// </summary>
        public static VmoServerServiceException VMO60158_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60158, innerException) {
                ErrorCode = 60158};
        }
        
        /// <summary>
        /// Code 60159 with the VMO60159 resource text taken as is.
        /// </summary>
        public static VmoServerServiceException VMO60159_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60159) {
                ErrorCode = 60159};
        }
        
        /// <summary>
        /// Code 60159, keeping the original exception as the inner exception.
        /// </summary>
        public static VmoServerServiceException VMO60159_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60159, innerException) {
                ErrorCode = 60159};
        }
        
        /// <summary>
        /// Fills {0} of VMO60160 with name and stores it under key 0 with the label Name, using the
        /// same layout as 60155 and 60156.
        /// </summary>
        public static VmoServerServiceException VMO60160_VmoServerServiceException(string name) {
            // Extra arguments to string.Format are allowed, but missing ones are not. Because only
            // name is passed, the template must not go past {0}.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60160, name)) {
                ErrorCode = 60160,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "Name", name)
                    }
                }};
        }
        
        /// <summary>
        /// 60160 with a cause attached. The name is formatted and recorded the same way as in the
        /// overload without one.
        /// </summary>
        public static VmoServerServiceException VMO60160_VmoServerServiceException(string name, Exception innerException) {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60160, name), innerException) {
                ErrorCode = 60160,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "Name", name)
                    }
                }};
        }
        
        /// <summary>
        /// Fixed-message factory for 60161.
        /// </summary>
        public static VmoServerServiceException VMO60161_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60161) {
                ErrorCode = 60161};
        }
        
        /// <summary>
        /// Wrapping overload for 60161.
        /// </summary>
        public static VmoServerServiceException VMO60161_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60161, innerException) {
                ErrorCode = 60161};
        }
        
        /// <summary>
        /// Converts the int maxItems to text twice. string.Format with InvariantCulture renders it
        /// for the message, and maxItems.ToString(InvariantCulture) renders it for the parameter
        /// value, so both show the same digits. For maxItems = 500, the {0} slot reads 500 and the
        /// parameter value is the string "500". A negative value uses the invariant minus sign in
        /// both places.
        /// </summary>
        public static VmoServerServiceException VMO60162_VmoServerServiceException(int maxItems) {
            // The parameter label here is maxItems, not Name, so code that looks up parameters by
            // label needs this exact spelling.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60162, maxItems)) {
                ErrorCode = 60162,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "maxItems", maxItems.ToString(CultureInfo.InvariantCulture))
                    }
                }};
        }
        
        /// <summary>
        /// 60162 with an inner exception. maxItems is formatted in the same two places, with the
        /// same culture.
        /// </summary>
        public static VmoServerServiceException VMO60162_VmoServerServiceException(int maxItems, Exception innerException) {
            // MessageParameter receives a string here, so the limit is stored as text. A reader
            // that needs the integer back must parse it, and using the invariant culture matches
            // how it was written.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60162, maxItems), innerException) {
                ErrorCode = 60162,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "maxItems", maxItems.ToString(CultureInfo.InvariantCulture))
                    }
                }};
        }
        
        /// <summary>
        /// Fixed-message factory for 60163.
        /// </summary>
        public static VmoServerServiceException VMO60163_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60163) {
                ErrorCode = 60163};
        }
        
        /// <summary>
        /// Inner-exception overload for 60163.
        /// </summary>
        public static VmoServerServiceException VMO60163_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60163, innerException) {
                ErrorCode = 60163};
        }
        
        /// <summary>
        /// Code 60164, message taken from VMO60164 without formatting.
        /// </summary>
        public static VmoServerServiceException VMO60164_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60164) {
                ErrorCode = 60164};
        }
        
        /// <summary>
        /// Code 60164, keeping the caught exception as the cause.
        /// </summary>
        public static VmoServerServiceException VMO60164_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60164, innerException) {
                ErrorCode = 60164};
        }
        
        /// <summary>
        /// Fixed-message factory for 60165.
        /// </summary>
        public static VmoServerServiceException VMO60165_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60165) {
                ErrorCode = 60165};
        }
        
        /// <summary>
        /// Wrapping overload for 60165. The code and message are the same as in the parameterless
        /// form.
        /// </summary>
        public static VmoServerServiceException VMO60165_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60165, innerException) {
                ErrorCode = 60165};
        }
        
        /// <summary>
        /// Code 60166 with no message parameters.
        /// </summary>
        public static VmoServerServiceException VMO60166_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60166) {
                ErrorCode = 60166};
        }
        
        /// <summary>
        /// Code 60166 with the failure that led to it attached.
        /// </summary>
        public static VmoServerServiceException VMO60166_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60166, innerException) {
                ErrorCode = 60166};
        }
        
        /// <summary>
        /// Fixed-message factory for 60167.
        /// </summary>
        public static VmoServerServiceException VMO60167_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60167) {
                ErrorCode = 60167};
        }
        
        /// <summary>
        /// Inner-exception overload for 60167.
        /// </summary>
        public static VmoServerServiceException VMO60167_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60167, innerException) {
                ErrorCode = 60167};
        }
        
        /// <summary>
        /// Code 60168. The message is the VMO60168 resource text as stored.
        /// </summary>
        public static VmoServerServiceException VMO60168_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60168) {
                ErrorCode = 60168};
        }
        
        /// <summary>
        /// Code 60168, chaining the original exception.
        /// </summary>
        public static VmoServerServiceException VMO60168_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60168, innerException) {
                ErrorCode = 60168};
        }
        
        /// <summary>
        /// Fixed-message factory for 60169.
        /// </summary>
        public static VmoServerServiceException VMO60169_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60169) {
                ErrorCode = 60169};
        }
        
        /// <summary>
        /// Wrapping overload for 60169.
        /// </summary>
        public static VmoServerServiceException VMO60169_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60169, innerException) {
                ErrorCode = 60169};
        }
        
        /// <summary>
        /// Code 60174, built the same way as the other fixed-message codes: resource text in,
        /// ErrorCode set, no parameters.
        /// </summary>
        public static VmoServerServiceException VMO60174_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60174) {
                ErrorCode = 60174};
        }
        
        /// <summary>
        /// Code 60174 with the causing exception kept as its inner exception.
        /// </summary>
        public static VmoServerServiceException VMO60174_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60174, innerException) {
                ErrorCode = 60174};
        }
        
        /// <summary>
        /// Fixed-message factory for 60175.
        /// </summary>
        public static VmoServerServiceException VMO60175_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60175) {
                ErrorCode = 60175};
        }
        
        /// <summary>
        /// Inner-exception overload for 60175.
        /// </summary>
        public static VmoServerServiceException VMO60175_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60175, innerException) {
                ErrorCode = 60175};
        }
        
        /// <summary>
        /// Code 60176 using the VMO60176 text unchanged.
        /// </summary>
        public static VmoServerServiceException VMO60176_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60176) {
                ErrorCode = 60176};
        }
        
        /// <summary>
        /// Code 60176, preserving the caught exception.
        /// </summary>
        public static VmoServerServiceException VMO60176_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60176, innerException) {
                ErrorCode = 60176};
        }
        
        /// <summary>
        /// Fixed-message factory for 60177.
        /// </summary>
        public static VmoServerServiceException VMO60177_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60177) {
                ErrorCode = 60177};
        }
        
        /// <summary>
        /// Wrapping overload for 60177.
        /// </summary>
        public static VmoServerServiceException VMO60177_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60177, innerException) {
                ErrorCode = 60177};
        }
        
        /// <summary>
        /// Code 60178 with no inserted values.
        /// </summary>
        public static VmoServerServiceException VMO60178_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60178) {
                ErrorCode = 60178};
        }
        
        /// <summary>
        /// Code 60178 with its cause attached.
        /// </summary>
        public static VmoServerServiceException VMO60178_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60178, innerException) {
                ErrorCode = 60178};
        }
        
        /// <summary>
        /// Fixed-message factory for 60179.
        /// </summary>
        public static VmoServerServiceException VMO60179_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60179) {
                ErrorCode = 60179};
        }
        
        /// <summary>
        /// Inner-exception overload for 60179.
        /// </summary>
        public static VmoServerServiceException VMO60179_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60179, innerException) {
                ErrorCode = 60179};
        }
        
        /// <summary>
        /// Code 60180. Nothing in the message depends on caller input.
        /// </summary>
        public static VmoServerServiceException VMO60180_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60180) {
                ErrorCode = 60180};
        }
        
        /// <summary>
        /// Code 60180, chaining the original failure.
        /// </summary>
        public static VmoServerServiceException VMO60180_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60180, innerException) {
                ErrorCode = 60180};
        }
        
        /// <summary>
        /// Fixed-message factory for 60181.
        /// </summary>
        public static VmoServerServiceException VMO60181_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60181) {
                ErrorCode = 60181};
        }
        
        /// <summary>
        /// Wrapping overload for 60181.
        /// </summary>
        public static VmoServerServiceException VMO60181_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60181, innerException) {
                ErrorCode = 60181};
        }
        
        /// <summary>
        /// Code 60182 using the VMO60182 resource text as stored.
        /// </summary>
        public static VmoServerServiceException VMO60182_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60182) {
                ErrorCode = 60182};
        }
        
        /// <summary>
        /// Code 60182 with the underlying exception kept.
        /// </summary>
        public static VmoServerServiceException VMO60182_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60182, innerException) {
                ErrorCode = 60182};
        }
        
        /// <summary>
        /// Fixed-message factory for 60183.
        /// </summary>
        public static VmoServerServiceException VMO60183_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60183) {
                ErrorCode = 60183};
        }
        
        /// <summary>
        /// Inner-exception overload for 60183.
        /// </summary>
        public static VmoServerServiceException VMO60183_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60183, innerException) {
                ErrorCode = 60183};
        }
        
        /// <summary>
        /// Code 60184 with only a message and ErrorCode.
        /// </summary>
        public static VmoServerServiceException VMO60184_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60184) {
                ErrorCode = 60184};
        }
        
        /// <summary>
        /// Code 60184, preserving the exception that triggered it.
        /// </summary>
        public static VmoServerServiceException VMO60184_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60184, innerException) {
                ErrorCode = 60184};
        }
        
        /// <summary>
        /// Fixed-message factory for 60185.
        /// </summary>
        public static VmoServerServiceException VMO60185_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60185) {
                ErrorCode = 60185};
        }
        
        /// <summary>
        /// Wrapping overload for 60185.
        /// </summary>
        public static VmoServerServiceException VMO60185_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60185, innerException) {
                ErrorCode = 60185};
        }
        
        /// <summary>
        /// Code 60186 using the VMO60186 text without formatting.
        /// </summary>
        public static VmoServerServiceException VMO60186_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60186) {
                ErrorCode = 60186};
        }
        
        /// <summary>
        /// Code 60186 with its cause attached.
        /// </summary>
        public static VmoServerServiceException VMO60186_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60186, innerException) {
                ErrorCode = 60186};
        }
        
        /// <summary>
        /// Fixed-message factory for 60187.
        /// </summary>
        public static VmoServerServiceException VMO60187_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60187) {
                ErrorCode = 60187};
        }
        
        /// <summary>
        /// Inner-exception overload for 60187.
        /// </summary>
        public static VmoServerServiceException VMO60187_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60187, innerException) {
                ErrorCode = 60187};
        }
        
        /// <summary>
        /// Code 60188 with no message parameters.
        /// </summary>
        public static VmoServerServiceException VMO60188_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60188) {
                ErrorCode = 60188};
        }
        
        /// <summary>
        /// Code 60188, keeping the caught exception as the inner exception.
        /// </summary>
        public static VmoServerServiceException VMO60188_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60188, innerException) {
                ErrorCode = 60188};
        }
        
        /// <summary>
        /// Fixed-message factory for 60189.
        /// </summary>
        public static VmoServerServiceException VMO60189_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60189) {
                ErrorCode = 60189};
        }
        
        /// <summary>
        /// Wrapping overload for 60189.
        /// </summary>
        public static VmoServerServiceException VMO60189_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60189, innerException) {
                ErrorCode = 60189};
        }
        
        /// <summary>
        /// Code 60190 using the VMO60190 resource text unchanged.
        /// </summary>
        public static VmoServerServiceException VMO60190_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60190) {
                ErrorCode = 60190};
        }
        
        /// <summary>
        /// Code 60190, chaining the original failure.
        /// </summary>
        public static VmoServerServiceException VMO60190_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60190, innerException) {
                ErrorCode = 60190};
        }
        
        /// <summary>
        /// Fixed-message factory for 60191.
        /// </summary>
        public static VmoServerServiceException VMO60191_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60191) {
                ErrorCode = 60191};
        }
        
        /// <summary>
        /// Inner-exception overload for 60191.
        /// </summary>
        public static VmoServerServiceException VMO60191_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60191, innerException) {
                ErrorCode = 60191};
        }
        
        /// <summary>
        /// Code 60192. The message has no caller-supplied parts.
        /// </summary>
        public static VmoServerServiceException VMO60192_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60192) {
                ErrorCode = 60192};
        }
        
        /// <summary>
        /// Code 60192 with the underlying exception preserved.
        /// </summary>
        public static VmoServerServiceException VMO60192_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60192, innerException) {
                ErrorCode = 60192};
        }
        
        /// <summary>
        /// Fills {0} of VMO60193 with name and records it under key 0, labelled Name. This is the
        /// same single-value layout used by 60155, 60156 and 60160.
        /// </summary>
        public static VmoServerServiceException VMO60193_VmoServerServiceException(string name) {
            // The formatted message and the MessageParameters entry both come from the same name
            // argument, so they cannot disagree.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60193, name)) {
                ErrorCode = 60193,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "Name", name)
                    }
                }};
        }
        
        /// <summary>
        /// 60193 with an inner exception. The name handling is identical to the overload without
        /// one.
        /// </summary>
        public static VmoServerServiceException VMO60193_VmoServerServiceException(string name, Exception innerException) {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60193, name), innerException) {
                ErrorCode = 60193,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "Name", name)
                    }
                }};
        }
        
        /// <summary>
        /// Code 60194 inserts name at {0} of VMO60194 and stores it as parameter 0, labelled Name.
        /// </summary>
        public static VmoServerServiceException VMO60194_VmoServerServiceException(string name) {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60194, name)) {
                ErrorCode = 60194,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "Name", name)
                    }
                }};
        }
        
        /// <summary>
        /// Overload of 60194 that keeps the cause.
        /// </summary>
        public static VmoServerServiceException VMO60194_VmoServerServiceException(string name, Exception innerException) {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60194, name), innerException) {
                ErrorCode = 60194,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "Name", name)
                    }
                }};
        }
        
        /// <summary>
        /// Code 60195 inserts name at {0} of VMO60195 and records the value under key 0, labelled
        /// Name.
        /// </summary>
        public static VmoServerServiceException VMO60195_VmoServerServiceException(string name) {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60195, name)) {
                ErrorCode = 60195,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "Name", name)
                    }
                }};
        }
        
        /// <summary>
        /// Overload of 60195 that keeps the causing exception.
        /// </summary>
        public static VmoServerServiceException VMO60195_VmoServerServiceException(string name, Exception innerException) {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60195, name), innerException) {
                ErrorCode = 60195,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "Name", name)
                    }
                }};
        }
        
        /// <summary>
        /// Code 60196 inserts name at {0} of VMO60196, with a single MessageParameter labelled
        /// Name.
        /// </summary>
        public static VmoServerServiceException VMO60196_VmoServerServiceException(string name) {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60196, name)) {
                ErrorCode = 60196,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "Name", name)
                    }
                }};
        }
        
        /// <summary>
        /// 60196 with an inner exception. The message and parameter are the same as in the
        /// one-argument form.
        /// </summary>
        public static VmoServerServiceException VMO60196_VmoServerServiceException(string name, Exception innerException) {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60196, name), innerException) {
                ErrorCode = 60196,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "Name", name)
                    }
                }};
        }
        
        /// <summary>
        /// Fixed-message factory for 60197.
        /// </summary>
        public static VmoServerServiceException VMO60197_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60197) {
                ErrorCode = 60197};
        }
        
        /// <summary>
        /// Wrapping overload for 60197.
        /// </summary>
        public static VmoServerServiceException VMO60197_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60197, innerException) {
                ErrorCode = 60197};
        }
        
        /// <summary>
        /// Code 60198 using the VMO60198 text as stored.
        /// </summary>
        public static VmoServerServiceException VMO60198_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60198) {
                ErrorCode = 60198};
        }
        
        /// <summary>
        /// Code 60198 with the causing exception attached.
        /// </summary>
        public static VmoServerServiceException VMO60198_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60198, innerException) {
                ErrorCode = 60198};
        }
        
        /// <summary>
        /// Fixed-message factory for 60199.
        /// </summary>
        public static VmoServerServiceException VMO60199_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60199) {
                ErrorCode = 60199};
        }
        
        /// <summary>
        /// Inner-exception overload for 60199.
        /// </summary>
        public static VmoServerServiceException VMO60199_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60199, innerException) {
                ErrorCode = 60199};
        }
        
        /// <summary>
        /// The label here is lowercase "name", while 60155, 60156, 60160 and 60193 to 60196 use
        /// "Name". Any lookup that compares labels exactly must use the matching case for this
        /// code.
        /// </summary>
        public static VmoServerServiceException VMO60200_VmoServerServiceException(string name) {
            // The value still goes into {0} at index 0 and key 0. Only the label text differs from
            // the Name-labelled codes.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60200, name)) {
                ErrorCode = 60200,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "name", name)
                    }
                }};
        }
        
        /// <summary>
        /// 60200 with an inner exception, using the same lowercase "name" label.
        /// </summary>
        public static VmoServerServiceException VMO60200_VmoServerServiceException(string name, Exception innerException) {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60200, name), innerException) {
                ErrorCode = 60200,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "name", name)
                    }
                }};
        }
        
        /// <summary>
        /// Fixed-message factory for 60201.
        /// </summary>
        public static VmoServerServiceException VMO60201_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60201) {
                ErrorCode = 60201};
        }
        
        /// <summary>
        /// Wrapping overload for 60201.
        /// </summary>
        public static VmoServerServiceException VMO60201_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60201, innerException) {
                ErrorCode = 60201};
        }
        
        /// <summary>
        /// Code 60202 inserts name at {0} of VMO60202 and stores it as parameter 0, labelled with
        /// lowercase "name".
        /// </summary>
        public static VmoServerServiceException VMO60202_VmoServerServiceException(string name) {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60202, name)) {
                ErrorCode = 60202,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "name", name)
                    }
                }};
        }
        
        /// <summary>
        /// 60202 keeping the cause. The message and parameter match the single-argument overload.
        /// </summary>
        public static VmoServerServiceException VMO60202_VmoServerServiceException(string name, Exception innerException) {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60202, name), innerException) {
                ErrorCode = 60202,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "name", name)
                    }
                }};
        }
        
        /// <summary>
        /// Fixed-message factory for 60203.
        /// </summary>
        public static VmoServerServiceException VMO60203_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60203) {
                ErrorCode = 60203};
        }
        
        /// <summary>
        /// Inner-exception overload for 60203.
        /// </summary>
        public static VmoServerServiceException VMO60203_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60203, innerException) {
                ErrorCode = 60203};
        }
        
        /// <summary>
        /// Here name fills {0} and videoWallName fills {1}. The MessageParameters keys 0 and 1, and
        /// the index passed to each MessageParameter, mirror those positions. For name "Cam 1" and
        /// videoWallName "Lobby", string.Format places Cam 1 at {0} and Lobby at {1}. The
        /// collection then gets key 0 with label name and value Cam 1, and key 1 with label
        /// videoWallName and value Lobby.
        /// </summary>
        public static VmoServerServiceException VMO60204_VmoServerServiceException(string name, string videoWallName) {
            // The order of arguments to string.Format must match the placeholder numbers in
            // VMO60204. Swapping name and videoWallName here would swap them in the message but
            // not in MessageParameters, which are keyed separately below.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60204, name, videoWallName)) {
                ErrorCode = 60204,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "name", name)
                    },
                    {
                        1,
                        new MessageParameter(1, "videoWallName", videoWallName)
                    }
                }};
        }
        
        /// <summary>
        /// 60204 with an inner exception. Both values are formatted and recorded exactly as in the
        /// two-argument overload.
        /// </summary>
        public static VmoServerServiceException VMO60204_VmoServerServiceException(string name, string videoWallName, Exception innerException) {
            // The two entries are added one after the other with distinct keys 0 and 1. Adding
            // another placeholder means adding a third entry with key 2 and a matching
            // MessageParameter index.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60204, name, videoWallName), innerException) {
                ErrorCode = 60204,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "name", name)
                    },
                    {
                        1,
                        new MessageParameter(1, "videoWallName", videoWallName)
                    }
                }};
        }
        
        /// <summary>
        /// Fixed-message factory for 60205.
        /// </summary>
        public static VmoServerServiceException VMO60205_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60205) {
                ErrorCode = 60205};
        }
        
        /// <summary>
        /// Wrapping overload for 60205.
        /// </summary>
        public static VmoServerServiceException VMO60205_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60205, innerException) {
                ErrorCode = 60205};
        }
        
        /// <summary>
        /// Code 60206 takes the same name and videoWallName pair as 60204: {0} and key 0 for name,
        /// {1} and key 1 for videoWallName.
        /// </summary>
        public static VmoServerServiceException VMO60206_VmoServerServiceException(string name, string videoWallName) {
            // If the VMO60206 template references only {0}, the videoWallName argument is ignored
            // in the message but still stored as parameter 1. If the template references {2} or
            // higher, string.Format throws FormatException.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60206, name, videoWallName)) {
                ErrorCode = 60206,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "name", name)
                    },
                    {
                        1,
                        new MessageParameter(1, "videoWallName", videoWallName)
                    }
                }};
        }
        
        /// <summary>
        /// 60206 keeping the causing exception. The two-value message and parameters are unchanged.
        /// </summary>
        public static VmoServerServiceException VMO60206_VmoServerServiceException(string name, string videoWallName, Exception innerException) {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60206, name, videoWallName), innerException) {
                ErrorCode = 60206,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "name", name)
                    },
                    {
                        1,
                        new MessageParameter(1, "videoWallName", videoWallName)
                    }
                }};
        }
        
        /// <summary>
        /// Fixed-message factory for 60207.
        /// </summary>
        public static VmoServerServiceException VMO60207_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60207) {
                ErrorCode = 60207};
        }
        
        /// <summary>
        /// Inner-exception overload for 60207.
        /// </summary>
        public static VmoServerServiceException VMO60207_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60207, innerException) {
                ErrorCode = 60207};
        }
        
        /// <summary>
        /// Code 60208 using the VMO60208 text as stored.
        /// </summary>
        public static VmoServerServiceException VMO60208_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60208) {
                ErrorCode = 60208};
        }
        
        /// <summary>
        /// Code 60208 with the original exception chained.
        /// </summary>
        public static VmoServerServiceException VMO60208_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60208, innerException) {
                ErrorCode = 60208};
        }
        
        /// <summary>
        /// Fixed-message factory for 60209.
        /// </summary>
        public static VmoServerServiceException VMO60209_VmoServerServiceException() {
            return new VmoServerServiceException(VmoResources.VMO60209) {
                ErrorCode = 60209};
        }
        
        /// <summary>
        /// Wrapping overload for 60209.
        /// </summary>
        public static VmoServerServiceException VMO60209_VmoServerServiceException(Exception innerException) {
            return new VmoServerServiceException(VmoResources.VMO60209, innerException) {
                ErrorCode = 60209};
        }
        
        /// <summary>
        /// Code 60210 follows the two-value layout of 60204 and 60206: name at position 0 and
        /// videoWallName at position 1, in both the message and MessageParameters.
        /// </summary>
        public static VmoServerServiceException VMO60210_VmoServerServiceException(string name, string videoWallName) {
            // A null videoWallName is formatted as an empty string in the message, but it is
            // stored as null in parameter 1, so the two forms can differ for null input.
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60210, name, videoWallName)) {
                ErrorCode = 60210,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "name", name)
                    },
                    {
                        1,
                        new MessageParameter(1, "videoWallName", videoWallName)
                    }
                }};
        }
        
        /// <summary>
        /// 60210 with an inner exception. Both values and the code are the same as in the overload
        /// without a cause.
        /// </summary>
        public static VmoServerServiceException VMO60210_VmoServerServiceException(string name, string videoWallName, Exception innerException) {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60210, name, videoWallName), innerException) {
                ErrorCode = 60210,
                MessageParameters =
                {
                    {
                        0,
                        new MessageParameter(0, "name", name)
                    },
                    {
                        1,
                        new MessageParameter(1, "videoWallName", videoWallName)
                    }
                }};
        }
    }
}
