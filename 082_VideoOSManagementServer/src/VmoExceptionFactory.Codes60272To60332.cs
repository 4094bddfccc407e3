namespace VideoOS.Management.Server
{
    using System;

    /// <summary>
    /// A VmoX_Y factory class for exception.
    /// </summary>
    static partial class VmoExceptionFactory
    {
        /// <summary>
        /// Internal Error. Contact customer support.
        /// </summary>
        public static VmoServerServiceException VMO60272_VmoServerServiceException(Exception innerException)
        {
            // The object initializer sets ErrorCode only after the constructor has returned. The
            // constructor, and anything it calls, therefore still sees the default value, not
            // 60272. This code has only an overload taking an inner exception, so it is produced
            // only when wrapping another exception.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60272, innerException){ErrorCode = 60272};
        }

        /// <summary>
        /// The provided edge device password is incorrect.
        /// </summary>
        public static VmoServerServiceException VMO60273_VmoServerServiceException()
        {
            // From here on, each code comes as a pair: one overload without an inner exception and
            // one with it. Both must use the same resource entry and the same ErrorCode, since a
            // client identifies the error by the number.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60273){ErrorCode = 60273};
        }

        /// <summary>
        /// The provided edge device password is incorrect.
        /// </summary>
        public static VmoServerServiceException VMO60273_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60273, innerException){ErrorCode = 60273};
        }

        /// <summary>
        /// The provided current password is not valid for this edge device.
        /// </summary>
        public static VmoServerServiceException VMO60274_VmoServerServiceException()
        {
            // 60274 concerns the current password of an edge device, while 60273 concerns the edge
            // device password itself. The texts differ, and so do the codes.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60274){ErrorCode = 60274};
        }

        /// <summary>
        /// The provided current password is not valid for this edge device.
        /// </summary>
        public static VmoServerServiceException VMO60274_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60274, innerException){ErrorCode = 60274};
        }

        /// <summary>
        /// Internal Error occurred on the recording server. Check the server logs for more information.
        /// </summary>
        public static VmoServerServiceException VMO60275_VmoServerServiceException()
        {
            // 60275 points to the recording server logs. It is a separate code from the generic
            // "Internal Error. Contact customer support." entries.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60275){ErrorCode = 60275};
        }

        /// <summary>
        /// Internal Error occurred on the recording server. Check the server logs for more information.
        /// </summary>
        public static VmoServerServiceException VMO60275_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60275, innerException){ErrorCode = 60275};
        }

        /// <summary>
        /// Internal Error. Contact customer support.
        /// </summary>
        public static VmoServerServiceException VMO60276_VmoServerServiceException()
        {
            // Codes 60272, 60276, 60281, 60285 and 60310 all carry the same "Internal Error"
            // summary. Only ErrorCode tells them apart in a response, so each must keep its own
            // number.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60276){ErrorCode = 60276};
        }

        /// <summary>
        /// Internal Error. Contact customer support.
        /// </summary>
        public static VmoServerServiceException VMO60276_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60276, innerException){ErrorCode = 60276};
        }

        /// <summary>
        /// The provided password doesn&apos;t match the password that is configured for this recording server.
        /// </summary>
        public static VmoServerServiceException VMO60277_VmoServerServiceException()
        {
            // 60277 reports a mismatch with the password configured for the recording server. This
            // is a different case from the "not valid" codes 60278, 60279 and 60282 below.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60277){ErrorCode = 60277};
        }

        /// <summary>
        /// The provided password doesn&apos;t match the password that is configured for this recording server.
        /// </summary>
        public static VmoServerServiceException VMO60277_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60277, innerException){ErrorCode = 60277};
        }

        /// <summary>
        /// The provided recording server password is not valid.
        /// </summary>
        public static VmoServerServiceException VMO60278_VmoServerServiceException()
        {
            // Codes 60278, 60279 and 60282 share one summary text but remain separate codes. The
            // number, not the message, is what a client can tell apart, so one must not be reused
            // in place of another.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60278){ErrorCode = 60278};
        }

        /// <summary>
        /// The provided recording server password is not valid.
        /// </summary>
        public static VmoServerServiceException VMO60278_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60278, innerException){ErrorCode = 60278};
        }

        /// <summary>
        /// The provided recording server password is not valid.
        /// </summary>
        public static VmoServerServiceException VMO60279_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60279){ErrorCode = 60279};
        }

        /// <summary>
        /// The provided recording server password is not valid.
        /// </summary>
        public static VmoServerServiceException VMO60279_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60279, innerException){ErrorCode = 60279};
        }

        /// <summary>
        /// The provided current password is not valid for this recording server.
        /// </summary>
        public static VmoServerServiceException VMO60280_VmoServerServiceException()
        {
            // Codes 60280 and 60283 share the same summary text for a wrong current recording
            // server password. They stay distinct codes with their own resource entries.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60280){ErrorCode = 60280};
        }

        /// <summary>
        /// The provided current password is not valid for this recording server.
        /// </summary>
        public static VmoServerServiceException VMO60280_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60280, innerException){ErrorCode = 60280};
        }

        /// <summary>
        /// Internal Error. Contact customer support.
        /// </summary>
        public static VmoServerServiceException VMO60281_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60281){ErrorCode = 60281};
        }

        /// <summary>
        /// Internal Error. Contact customer support.
        /// </summary>
        public static VmoServerServiceException VMO60281_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60281, innerException){ErrorCode = 60281};
        }

        /// <summary>
        /// The provided recording server password is not valid.
        /// </summary>
        public static VmoServerServiceException VMO60282_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60282){ErrorCode = 60282};
        }

        /// <summary>
        /// The provided recording server password is not valid.
        /// </summary>
        public static VmoServerServiceException VMO60282_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60282, innerException){ErrorCode = 60282};
        }

        /// <summary>
        /// The provided current password is not valid for this recording server.
        /// </summary>
        public static VmoServerServiceException VMO60283_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60283){ErrorCode = 60283};
        }

        /// <summary>
        /// The provided current password is not valid for this recording server.
        /// </summary>
        public static VmoServerServiceException VMO60283_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60283, innerException){ErrorCode = 60283};
        }

        /// <summary>
        /// Internal Error.
        /// </summary>
        public static VmoServerServiceException VMO60284_VmoServerServiceException(String message)
        {
            // Fills the {0} placeholder of the VMO60284 template with message, and also stores the
            // raw value as parameter 0 named "Message". A client can then rebuild the text in its
            // own language from the code and the parameters. The index here must match the
            // placeholder number in the resource. If the template used {1} or higher,
            // String.Format would throw FormatException, because only one argument is supplied. A
            // null message becomes an empty string in the formatted text, and null itself is what
            // gets passed to the MessageParameter.
            return new VmoServerServiceException(String.Format(System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60284, message)){ErrorCode = 60284, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "Message", message) } }};
        }

        /// <summary>
        /// Internal Error.
        /// </summary>
        public static VmoServerServiceException VMO60284_VmoServerServiceException(String message, Exception innerException)
        {
            // This builds the same text and the same "Message" parameter as the overload without
            // an inner exception, so clients see the same result whether or not a cause is
            // attached.
            return new VmoServerServiceException(String.Format(System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60284, message), innerException){ErrorCode = 60284, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "Message", message) } }};
        }

        /// <summary>
        /// Internal Error. Contact customer support.
        /// </summary>
        public static VmoServerServiceException VMO60285_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60285){ErrorCode = 60285};
        }

        /// <summary>
        /// Internal Error. Contact customer support.
        /// </summary>
        public static VmoServerServiceException VMO60285_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60285, innerException){ErrorCode = 60285};
        }

        /// <summary>
        /// The &apos;{0}&apos; version &apos;{1}&apos; extension is not registered or is unavailable. Contact customer support.
        /// </summary>
        public static VmoServerServiceException VMO60286_VmoServerServiceException(String productName, String productVersion)
        {
            // The arguments are applied in placeholder order. For example, productName "Analytics"
            // and productVersion "2.1" turn "'{0}' version '{1}'" into "'Analytics' version
            // '2.1'", with parameter 0 ProductName = "Analytics" and parameter 1 ProductVersion =
            // "2.1". Swapping the two arguments swaps both the text and the parameter values. The
            // MessageParameters initializer has no "new", so it calls Add on the collection the
            // constructor created rather than assigning a new one. That collection must already
            // exist when the initializer runs.
            return new VmoServerServiceException(String.Format(System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60286, productName, productVersion)){ErrorCode = 60286, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "ProductName", productName) }, { 1, new VideoOS.Management.Common.MessageParameter(1, "ProductVersion", productVersion) } }};
        }

        /// <summary>
        /// The &apos;{0}&apos; version &apos;{1}&apos; extension is not registered or is unavailable. Contact customer support.
        /// </summary>
        public static VmoServerServiceException VMO60286_VmoServerServiceException(String productName, String productVersion, Exception innerException)
        {
            // This builds the same text and the same two parameters as the overload without an
            // inner exception; only the cause chain differs. When the template or the parameter
            // names change, both overloads must change together.
            return new VmoServerServiceException(String.Format(System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60286, productName, productVersion), innerException){ErrorCode = 60286, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "ProductName", productName) }, { 1, new VideoOS.Management.Common.MessageParameter(1, "ProductVersion", productVersion) } }};
        }

        /// <summary>
        /// Required manifest is missing on the recording server. Restart the recording server and try again. If the problem persists, repair or reinstall the software.
        /// </summary>
        public static VmoServerServiceException VMO60287_VmoServerServiceException()
        {
            // The message is taken from the resource as it is, with no String.Format and no
            // MessageParameters. The text therefore has no values filled in.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60287){ErrorCode = 60287};
        }

        /// <summary>
        /// Required manifest is missing on the recording server. Restart the recording server and try again. If the problem persists, repair or reinstall the software.
        /// </summary>
        public static VmoServerServiceException VMO60287_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60287, innerException){ErrorCode = 60287};
        }

        /// <summary>
        /// The &apos;{0}&apos; version &apos;{1}&apos; extension manifest is not registered. Restart the recording server and try again. If the problem persists, repair or reinstall the software.
        /// </summary>
        public static VmoServerServiceException VMO60288_VmoServerServiceException(String productName, String productVersion)
        {
            // Same two-parameter pattern as 60286, under its own code and resource entry. The
            // placeholder indices 0 and 1 must stay paired with ProductName and ProductVersion in
            // that order.
            return new VmoServerServiceException(String.Format(System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60288, productName, productVersion)){ErrorCode = 60288, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "ProductName", productName) }, { 1, new VideoOS.Management.Common.MessageParameter(1, "ProductVersion", productVersion) } }};
        }

        /// <summary>
        /// The &apos;{0}&apos; version &apos;{1}&apos; extension manifest is not registered. Restart the recording server and try again. If the problem persists, repair or reinstall the software.
        /// </summary>
        public static VmoServerServiceException VMO60288_VmoServerServiceException(String productName, String productVersion, Exception innerException)
        {
            return new VmoServerServiceException(String.Format(System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60288, productName, productVersion), innerException){ErrorCode = 60288, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "ProductName", productName) }, { 1, new VideoOS.Management.Common.MessageParameter(1, "ProductVersion", productVersion) } }};
        }

        /// <summary>
        /// Required base configuration version is missing on the recording server. Restart the recording server and try again. If the problem persists the repair or re-install the software.
        /// </summary>
        public static VmoServerServiceException VMO60289_VmoServerServiceException()
        {
            // Codes 60289 and 60291 have identical summary text. Only the ErrorCode separates
            // them.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60289){ErrorCode = 60289};
        }

        /// <summary>
        /// Required base configuration version is missing on the recording server. Restart the recording server and try again. If the problem persists the repair or re-install the software.
        /// </summary>
        public static VmoServerServiceException VMO60289_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60289, innerException){ErrorCode = 60289};
        }

        /// <summary>
        /// The &apos;{0}&apos; version &apos;{1}&apos; extension is unable to parse manifest. Check the manifest file and try again. If the problem persists, contact customer support.
        /// </summary>
        public static VmoServerServiceException VMO60290_VmoServerServiceException(String productName, String productVersion)
        {
            // Same two-parameter pattern. ProductName fills {0} and ProductVersion fills {1},
            // under code 60290.
            return new VmoServerServiceException(String.Format(System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60290, productName, productVersion)){ErrorCode = 60290, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "ProductName", productName) }, { 1, new VideoOS.Management.Common.MessageParameter(1, "ProductVersion", productVersion) } }};
        }

        /// <summary>
        /// The &apos;{0}&apos; version &apos;{1}&apos; extension is unable to parse manifest. Check the manifest file and try again. If the problem persists, contact customer support.
        /// </summary>
        public static VmoServerServiceException VMO60290_VmoServerServiceException(String productName, String productVersion, Exception innerException)
        {
            return new VmoServerServiceException(String.Format(System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60290, productName, productVersion), innerException){ErrorCode = 60290, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "ProductName", productName) }, { 1, new VideoOS.Management.Common.MessageParameter(1, "ProductVersion", productVersion) } }};
        }

        /// <summary>
        /// Required base configuration version is missing on the recording server. Restart the recording server and try again. If the problem persists the repair or re-install the software.
        /// </summary>
        public static VmoServerServiceException VMO60291_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60291){ErrorCode = 60291};
        }

        /// <summary>
        /// Required base configuration version is missing on the recording server. Restart the recording server and try again. If the problem persists the repair or re-install the software.
        /// </summary>
        public static VmoServerServiceException VMO60291_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60291, innerException){ErrorCode = 60291};
        }

        /// <summary>
        /// The &apos;{0}&apos; version &apos;{1}&apos; extension is not registered on recording server. Restart the recording server and try again. If the problem persists, reinstall the software.
        /// </summary>
        public static VmoServerServiceException VMO60292_VmoServerServiceException(String productName, String productVersion)
        {
            // Same two-parameter pattern under code 60292. The text differs from 60286 and 60288,
            // but the parameter names and indices are identical, so a client can read them the
            // same way for all three codes.
            return new VmoServerServiceException(String.Format(System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60292, productName, productVersion)){ErrorCode = 60292, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "ProductName", productName) }, { 1, new VideoOS.Management.Common.MessageParameter(1, "ProductVersion", productVersion) } }};
        }

        /// <summary>
        /// The &apos;{0}&apos; version &apos;{1}&apos; extension is not registered on recording server. Restart the recording server and try again. If the problem persists, reinstall the software.
        /// </summary>
        public static VmoServerServiceException VMO60292_VmoServerServiceException(String productName, String productVersion, Exception innerException)
        {
            return new VmoServerServiceException(String.Format(System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60292, productName, productVersion), innerException){ErrorCode = 60292, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "ProductName", productName) }, { 1, new VideoOS.Management.Common.MessageParameter(1, "ProductVersion", productVersion) } }};
        }

        /// <summary>
        /// Invalid Access Code. Authentication failure.
        /// </summary>
        public static VmoServerServiceException VMO60293_VmoServerServiceException()
        {
            // 60293 and 60325 both describe an invalid access code, but under separate codes and
            // resource entries. A client matching on one will not match the other.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60293){ErrorCode = 60293};
        }

        /// <summary>
        /// Invalid Access Code. Authentication failure.
        /// </summary>
        public static VmoServerServiceException VMO60293_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60293, innerException){ErrorCode = 60293};
        }

        /// <summary>
        /// Configuration update failed for device.
        /// </summary>
        public static VmoServerServiceException VMO60294_VmoServerServiceException()
        {
            // 60294 to 60298 all concern device configuration updates. Each has its own code so a
            // client can tell the failing part apart: general update, stream XML, metadata XML,
            // input events XML, or hardware fields.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60294){ErrorCode = 60294};
        }

        /// <summary>
        /// Configuration update failed for device.
        /// </summary>
        public static VmoServerServiceException VMO60294_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60294, innerException){ErrorCode = 60294};
        }

        /// <summary>
        /// Stream configuration containing XML elements are not valid.
        /// </summary>
        public static VmoServerServiceException VMO60295_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60295){ErrorCode = 60295};
        }

        /// <summary>
        /// Stream configuration containing XML elements are not valid.
        /// </summary>
        public static VmoServerServiceException VMO60295_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60295, innerException){ErrorCode = 60295};
        }

        /// <summary>
        /// Metadata configuration containing XML elements are not valid.
        /// </summary>
        public static VmoServerServiceException VMO60296_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60296){ErrorCode = 60296};
        }

        /// <summary>
        /// Metadata configuration containing XML elements are not valid.
        /// </summary>
        public static VmoServerServiceException VMO60296_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60296, innerException){ErrorCode = 60296};
        }

        /// <summary>
        /// Input events configuration containing XML elements are not valid.
        /// </summary>
        public static VmoServerServiceException VMO60297_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60297){ErrorCode = 60297};
        }

        /// <summary>
        /// Input events configuration containing XML elements are not valid.
        /// </summary>
        public static VmoServerServiceException VMO60297_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60297, innerException){ErrorCode = 60297};
        }

        /// <summary>
        /// Hardware: Some fields are missing or invalid for a configuration update
        /// </summary>
        public static VmoServerServiceException VMO60298_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60298){ErrorCode = 60298};
        }

        /// <summary>
        /// Hardware: Some fields are missing or invalid for a configuration update
        /// </summary>
        public static VmoServerServiceException VMO60298_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60298, innerException){ErrorCode = 60298};
        }

        /// <summary>
        /// Required node must be created manually before creating any child nodes.
        /// </summary>
        public static VmoServerServiceException VMO60299_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60299){ErrorCode = 60299};
        }

        /// <summary>
        /// Required node must be created manually before creating any child nodes.
        /// </summary>
        public static VmoServerServiceException VMO60299_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60299, innerException){ErrorCode = 60299};
        }

        /// <summary>
        /// Invalid device or device types.
        /// </summary>
        public static VmoServerServiceException VMO60300_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60300){ErrorCode = 60300};
        }

        /// <summary>
        /// Invalid device or device types.
        /// </summary>
        public static VmoServerServiceException VMO60300_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60300, innerException){ErrorCode = 60300};
        }

        /// <summary>
        /// Duplicate settings mode for migration and edge.
        /// </summary>
        public static VmoServerServiceException VMO60301_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60301){ErrorCode = 60301};
        }

        /// <summary>
        /// Duplicate settings mode for migration and edge.
        /// </summary>
        public static VmoServerServiceException VMO60301_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60301, innerException){ErrorCode = 60301};
        }

        /// <summary>
        /// Retention type is invalid.
        /// </summary>
        public static VmoServerServiceException VMO60302_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60302){ErrorCode = 60302};
        }

        /// <summary>
        /// Retention type is invalid.
        /// </summary>
        public static VmoServerServiceException VMO60302_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60302, innerException){ErrorCode = 60302};
        }

        /// <summary>
        /// Duplicate settings for COD and migration.
        /// </summary>
        public static VmoServerServiceException VMO60303_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60303){ErrorCode = 60303};
        }

        /// <summary>
        /// Duplicate settings for COD and migration.
        /// </summary>
        public static VmoServerServiceException VMO60303_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60303, innerException){ErrorCode = 60303};
        }

        /// <summary>
        /// Failed to update device component credentials.
        /// </summary>
        public static VmoServerServiceException VMO60304_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60304){ErrorCode = 60304};
        }

        /// <summary>
        /// Failed to update device component credentials.
        /// </summary>
        public static VmoServerServiceException VMO60304_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60304, innerException){ErrorCode = 60304};
        }

        /// <summary>
        /// Standby and COD are not supported for non-SaaS edge servers.
        /// </summary>
        public static VmoServerServiceException VMO60305_VmoServerServiceException()
        {
            // Like the other parameterless codes, this sets only ErrorCode, with no
            // MessageParameters. A client has nothing but the code and the fixed text to work
            // with.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60305){ErrorCode = 60305};
        }

        /// <summary>
        /// Standby and COD are not supported for non-SaaS edge servers.
        /// </summary>
        public static VmoServerServiceException VMO60305_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60305, innerException){ErrorCode = 60305};
        }

        /// <summary>
        /// Virtual permission is not active. Migration failed.
        /// </summary>
        public static VmoServerServiceException VMO60306_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60306){ErrorCode = 60306};
        }

        /// <summary>
        /// Virtual permission is not active. Migration failed.
        /// </summary>
        public static VmoServerServiceException VMO60306_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60306, innerException){ErrorCode = 60306};
        }

        /// <summary>
        /// Too many invalid attempts. Retry later or reboot the recording server to try again.
        /// </summary>
        public static VmoServerServiceException VMO60307_VmoServerServiceException()
        {
            // 60307 carries its own code, separate from the plain password and access-code
            // failures above. A client can therefore tell a lockout apart from a single wrong
            // value.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60307){ErrorCode = 60307};
        }

        /// <summary>
        /// Too many invalid attempts. Retry later or reboot the recording server to try again.
        /// </summary>
        public static VmoServerServiceException VMO60307_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60307, innerException){ErrorCode = 60307};
        }

        /// <summary>
        /// Remote provision error. Check the connection or local configuration.
        /// </summary>
        public static VmoServerServiceException VMO60308_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60308){ErrorCode = 60308};
        }

        /// <summary>
        /// Remote provision error. Check the connection or local configuration.
        /// </summary>
        public static VmoServerServiceException VMO60308_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60308, innerException){ErrorCode = 60308};
        }

        /// <summary>
        /// The recording server could not be added. Maybe timeout during waiting for configuration.
        /// </summary>
        public static VmoServerServiceException VMO60309_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60309){ErrorCode = 60309};
        }

        /// <summary>
        /// The recording server could not be added. Maybe timeout during waiting for configuration.
        /// </summary>
        public static VmoServerServiceException VMO60309_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60309, innerException){ErrorCode = 60309};
        }

        /// <summary>
        /// Internal Error. Contact customer support.
        /// </summary>
        public static VmoServerServiceException VMO60310_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60310){ErrorCode = 60310};
        }

        /// <summary>
        /// Internal Error. Contact customer support.
        /// </summary>
        public static VmoServerServiceException VMO60310_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60310, innerException){ErrorCode = 60310};
        }

        /// <summary>
        /// The &apos;{0}&apos; function is not supported. Upgrade the software to use this function.
        /// </summary>
        public static VmoFunctionNotSupportedException VMO60311_VmoFunctionNotSupportedException(String functionName)
        {
            // Unlike most codes here, the returned type is VmoFunctionNotSupportedException.
            // Handlers that match on that type receive it, so changing the return type changes
            // which handlers match. FunctionName is stored at index 0 to fill the single {0}
            // placeholder.
            return new VmoFunctionNotSupportedException(String.Format(System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60311, functionName)){ErrorCode = 60311, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "FunctionName", functionName) } }};
        }

        /// <summary>
        /// The &apos;{0}&apos; function is not supported. Upgrade the software to use this function.
        /// </summary>
        public static VmoFunctionNotSupportedException VMO60311_VmoFunctionNotSupportedException(String functionName, Exception innerException)
        {
            // This builds the same text and FunctionName parameter as the overload above, with the
            // inner exception added as the cause.
            return new VmoFunctionNotSupportedException(String.Format(System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60311, functionName), innerException){ErrorCode = 60311, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "FunctionName", functionName) } }};
        }

        /// <summary>
        /// The specified device is already authorized and is connected to a recording server.
        /// </summary>
        public static VmoServerServiceException VMO60312_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60312){ErrorCode = 60312};
        }

        /// <summary>
        /// The specified device is already authorized and is connected to a recording server.
        /// </summary>
        public static VmoServerServiceException VMO60312_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60312, innerException){ErrorCode = 60312};
        }

        /// <summary>
        /// Invalid or unknown target recording server.
        /// </summary>
        public static VmoServerServiceException VMO60313_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60313){ErrorCode = 60313};
        }

        /// <summary>
        /// Invalid or unknown target recording server.
        /// </summary>
        public static VmoServerServiceException VMO60313_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60313, innerException){ErrorCode = 60313};
        }

        /// <summary>
        /// The specified image is reserved in database and can&apos;t be deleted.
        /// </summary>
        public static VmoServerServiceException VMO60314_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60314){ErrorCode = 60314};
        }

        /// <summary>
        /// The specified image is reserved in database and can&apos;t be deleted.
        /// </summary>
        public static VmoServerServiceException VMO60314_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60314, innerException){ErrorCode = 60314};
        }

        /// <summary>
        /// System monitor configuration is not authorized.
        /// </summary>
        public static VmoServerServiceException VMO60315_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60315){ErrorCode = 60315};
        }

        /// <summary>
        /// System monitor configuration is not authorized.
        /// </summary>
        public static VmoServerServiceException VMO60315_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60315, innerException){ErrorCode = 60315};
        }

        /// <summary>
        /// The &apos;{{Name}}&apos; object was not found.
        /// </summary>
        public static ObjectNotFoundException VMO60316_ObjectNotFoundException()
        {
            // The returned type is ObjectNotFoundException rather than VmoServerServiceException.
            // Handlers that match on that type receive it; the code 60316 is still set the same
            // way as the others.
            return new ObjectNotFoundException(VideoOS.Management.Server.Properties.VmoResources.VMO60316){ErrorCode = 60316};
        }

        /// <summary>
        /// The &apos;{{Name}}&apos; object was not found.
        /// </summary>
        public static ObjectNotFoundException VMO60316_ObjectNotFoundException(Exception innerException)
        {
            return new ObjectNotFoundException(VideoOS.Management.Server.Properties.VmoResources.VMO60316, innerException){ErrorCode = 60316};
        }

        /// <summary>
        /// Session not found error.
        /// </summary>
        public static VmoServerServiceException VMO60317_VmoServerServiceException()
        {
            // 60317 (session not found) and 60318 (invalid session) are separate codes. A client
            // can distinguish a missing session from one that exists but is rejected.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60317){ErrorCode = 60317};
        }

        /// <summary>
        /// Session not found error.
        /// </summary>
        public static VmoServerServiceException VMO60317_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60317, innerException){ErrorCode = 60317};
        }

        /// <summary>
        /// Invalid session.
        /// </summary>
        public static VmoServerServiceException VMO60318_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60318){ErrorCode = 60318};
        }

        /// <summary>
        /// Invalid session.
        /// </summary>
        public static VmoServerServiceException VMO60318_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60318, innerException){ErrorCode = 60318};
        }

        /// <summary>
        /// Invalid certificate.
        /// </summary>
        public static VmoServerServiceException VMO60319_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60319){ErrorCode = 60319};
        }

        /// <summary>
        /// Invalid certificate.
        /// </summary>
        public static VmoServerServiceException VMO60319_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60319, innerException){ErrorCode = 60319};
        }

        /// <summary>
        /// Name: &apos;{0}&apos; already exists.
        /// </summary>
        public static DevicePtzPresetNameKeyConflictException VMO60320_DevicePtzPresetNameKeyConflictException(String name)
        {
            // The returned type is DevicePtzPresetNameKeyConflictException. The conflicting name
            // fills {0} and is kept as parameter 0 named "Name", so a client can point at the
            // duplicate entry without parsing the message.
            return new DevicePtzPresetNameKeyConflictException(String.Format(System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60320, name)){ErrorCode = 60320, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "Name", name) } }};
        }

        /// <summary>
        /// Name: &apos;{0}&apos; already exists.
        /// </summary>
        public static DevicePtzPresetNameKeyConflictException VMO60320_DevicePtzPresetNameKeyConflictException(String name, Exception innerException)
        {
            // This builds the same text and Name parameter as the overload above, with the inner
            // exception kept as the cause.
            return new DevicePtzPresetNameKeyConflictException(String.Format(System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60320, name), innerException){ErrorCode = 60320, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "Name", name) } }};
        }

        /// <summary>
        /// No enabled child device for &apos;{0}&apos;.
        /// </summary>
        public static VmoServerServiceException VMO60321_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60321){ErrorCode = 60321};
        }

        /// <summary>
        /// No enabled child device for &apos;{0}&apos;.
        /// </summary>
        public static VmoServerServiceException VMO60321_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60321, innerException){ErrorCode = 60321};
        }

        /// <summary>
        /// Missing   configuration update payload request.
        /// </summary>
        public static VmoServerServiceException VMO60322_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60322){ErrorCode = 60322};
        }

        /// <summary>
        /// Missing   configuration update payload request.
        /// </summary>
        public static VmoServerServiceException VMO60322_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60322, innerException){ErrorCode = 60322};
        }

        /// <summary>
        /// Payload contains invalid  configuration change in fields Modified as true. Only clear credentials with Modified attribute is supported in this method.
        /// </summary>
        public static VmoServerServiceException VMO60323_VmoServerServiceException()
        {
            // The message is the resource text unchanged. This code sets only ErrorCode and no
            // MessageParameters.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60323){ErrorCode = 60323};
        }

        /// <summary>
        /// Payload contains invalid  configuration change in fields Modified as true. Only clear credentials with Modified attribute is supported in this method.
        /// </summary>
        public static VmoServerServiceException VMO60323_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60323, innerException){ErrorCode = 60323};
        }

        /// <summary>
        /// Failed to update &apos;{0}&apos; device(s) clear credentials.
        /// </summary>
        public static VmoServerServiceException VMO60324_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60324){ErrorCode = 60324};
        }

        /// <summary>
        /// Failed to update &apos;{0}&apos; device(s) clear credentials.
        /// </summary>
        public static VmoServerServiceException VMO60324_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60324, innerException){ErrorCode = 60324};
        }

        /// <summary>
        /// Invalid access code.
        /// </summary>
        public static VmoServerServiceException VMO60325_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60325){ErrorCode = 60325};
        }

        /// <summary>
        /// Invalid access code.
        /// </summary>
        public static VmoServerServiceException VMO60325_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60325, innerException){ErrorCode = 60325};
        }

        /// <summary>
        /// Failed to clear credentials for &apos;{0}&apos; due to invalid payload.
        /// </summary>
        public static VmoServerServiceException VMO60326_VmoServerServiceException(String hardwareName)
        {
            // HardwareName fills {0} and is stored as parameter 0. The parameter name, not only
            // the formatted text, is what a client can read back to find the affected hardware.
            return new VmoServerServiceException(String.Format(System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60326, hardwareName)){ErrorCode = 60326, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "HardwareName", hardwareName) } }};
        }

        /// <summary>
        /// Failed to clear credentials for &apos;{0}&apos; due to invalid payload.
        /// </summary>
        public static VmoServerServiceException VMO60326_VmoServerServiceException(String hardwareName, Exception innerException)
        {
            // This builds the same text and HardwareName parameter as the overload without an
            // inner exception.
            return new VmoServerServiceException(String.Format(System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60326, hardwareName), innerException){ErrorCode = 60326, MessageParameters = { { 0, new VideoOS.Management.Common.MessageParameter(0, "HardwareName", hardwareName) } }};
        }

        /// <summary>
        /// Invalid AuthorizeType.
        /// </summary>
        public static VmoServerServiceException VMO60327_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60327){ErrorCode = 60327};
        }

        /// <summary>
        /// Invalid AuthorizeType.
        /// </summary>
        public static VmoServerServiceException VMO60327_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60327, innerException){ErrorCode = 60327};
        }

        /// <summary>
        /// Connect Center related services are not registered in the Management Application.
        /// </summary>
        public static VmoServerServiceException VMO60328_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60328){ErrorCode = 60328};
        }

        /// <summary>
        /// Connect Center related services are not registered in the Management Application.
        /// </summary>
        public static VmoServerServiceException VMO60328_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60328, innerException){ErrorCode = 60328};
        }

        /// <summary>
        /// Failed to determine the edge license.
        /// </summary>
        public static VmoServerServiceException VMO60329_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60329){ErrorCode = 60329};
        }

        /// <summary>
        /// Failed to determine the edge license.
        /// </summary>
        public static VmoServerServiceException VMO60329_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60329, innerException){ErrorCode = 60329};
        }

        /// <summary>
        /// Tag Specified by tagGuid is not registered in Server.
        /// </summary>
        public static VmoServerServiceException VMO60330_VmoServerServiceException()
        {
            // 60330, 60331 and 60332 cover tags: not registered, failed to save, and invalid data.
            // Each keeps a distinct code so a client can react to each case separately.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60330){ErrorCode = 60330};
        }

        /// <summary>
        /// Tag Specified by tagGuid is not registered in Server.
        /// </summary>
        public static VmoServerServiceException VMO60330_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60330, innerException){ErrorCode = 60330};
        }

        /// <summary>
        /// Tag Failed to save.
        /// </summary>
        public static VmoServerServiceException VMO60331_VmoServerServiceException()
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60331){ErrorCode = 60331};
        }

        /// <summary>
        /// Tag Failed to save.
        /// </summary>
        public static VmoServerServiceException VMO60331_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60331, innerException){ErrorCode = 60331};
        }

        /// <summary>
        /// Tag data Invalid.
        /// </summary>
        public static VmoServerServiceException VMO60332_VmoServerServiceException()
        {
            // This sets only ErrorCode 60332 on the fixed resource text; no message parameters are
            // attached.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60332){ErrorCode = 60332};
        }
    }
}
