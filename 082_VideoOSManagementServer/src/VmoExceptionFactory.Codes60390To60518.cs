using System;
namespace VideoOS.Management.Server {
    internal static partial class VmoExceptionFactory {
        /// <summary>
        /// Creates a new instance of DeviceStreamConfigurationException. ErrorCode = 60390.
        /// </summary>
        public static DeviceStreamConfigurationException VMO60390_DeviceStreamConfigurationException(global::System.Exception innerException) {
            // Every factory in this class follows one rule: the number in the method name, the
            // VmoResources property it reads and the ErrorCode it sets are the same. Here all
            // three are 60390. A copy-and-paste edit that updates only one of them gives an
            // exception whose code and text disagree. ErrorCode is set in an object initializer,
            // which runs after the constructor returns, so code inside the exception constructor
            // sees the default ErrorCode, not 60390. Each factory only builds and returns the
            // exception; throwing it is up to the caller.
            return new DeviceStreamConfigurationException(VideoOS.Management.Server.Properties.VmoResources.VMO60390, innerException){
                ErrorCode = 60390
            };
        }

        /// <summary>
        /// Creates a new instance of DeviceStreamConfigurationException. ErrorCode = 60391.
        /// </summary>
        public static DeviceStreamConfigurationException VMO60391_DeviceStreamConfigurationException() {
            // Overloads without parameters pass the resource text straight to the constructor
            // without String.Format. Any braces in such a template therefore appear literally.
            // Adding a {0} slot to one of these resources gives a message that shows "{0}" instead
            // of a value, unless the factory is changed to format it.
            return new DeviceStreamConfigurationException(VideoOS.Management.Server.Properties.VmoResources.VMO60391){
                ErrorCode = 60391
            };
        }

        /// <summary>
        /// Creates a new instance of DeviceStreamConfigurationException. ErrorCode = 60391.
        /// </summary>
        public static DeviceStreamConfigurationException VMO60391_DeviceStreamConfigurationException(global::System.Exception innerException) {
            // Same text and code as the overload without innerException; only the cause is added.
            // For each code, the pair of overloads must keep the same resource and ErrorCode.
            return new DeviceStreamConfigurationException(VideoOS.Management.Server.Properties.VmoResources.VMO60391, innerException){
                ErrorCode = 60391
            };
        }

        /// <summary>
        /// Creates a new instance of DeviceStreamConfigurationException. ErrorCode = 60392.
        /// </summary>
        public static DeviceStreamConfigurationException VMO60392_DeviceStreamConfigurationException() {
            // 60392 follows the same pattern: the VMO60392 text unformatted and ErrorCode 60392.
            return new DeviceStreamConfigurationException(VideoOS.Management.Server.Properties.VmoResources.VMO60392){
                ErrorCode = 60392
            };
        }

        /// <summary>
        /// Creates a new instance of DeviceStreamConfigurationException. ErrorCode = 60392.
        /// </summary>
        public static DeviceStreamConfigurationException VMO60392_DeviceStreamConfigurationException(global::System.Exception innerException) {
            // Same text and code as the 60392 overload without innerException.
            return new DeviceStreamConfigurationException(VideoOS.Management.Server.Properties.VmoResources.VMO60392, innerException){
                ErrorCode = 60392
            };
        }

        /// <summary>
        /// Creates a new instance of DeviceStreamConfigurationException. ErrorCode = 60393.
        /// </summary>
        public static DeviceStreamConfigurationException VMO60393_DeviceStreamConfigurationException() {
            // 60393: the number in the name, resource and ErrorCode must stay equal.
            return new DeviceStreamConfigurationException(VideoOS.Management.Server.Properties.VmoResources.VMO60393){
                ErrorCode = 60393
            };
        }

        /// <summary>
        /// Creates a new instance of DeviceStreamConfigurationException. ErrorCode = 60393.
        /// </summary>
        public static DeviceStreamConfigurationException VMO60393_DeviceStreamConfigurationException(global::System.Exception innerException) {
            // Same text and code as the 60393 overload above, with the cause attached.
            return new DeviceStreamConfigurationException(VideoOS.Management.Server.Properties.VmoResources.VMO60393, innerException){
                ErrorCode = 60393
            };
        }

        /// <summary>
        /// Creates a new instance of DeviceStreamConfigurationException. ErrorCode = 60394.
        /// </summary>
        public static DeviceStreamConfigurationException VMO60394_DeviceStreamConfigurationException() {
            // 60394 is still a DeviceStreamConfigurationException; 60395 is the last code of that
            // type here.
            return new DeviceStreamConfigurationException(VideoOS.Management.Server.Properties.VmoResources.VMO60394){
                ErrorCode = 60394
            };
        }

        /// <summary>
        /// Creates a new instance of DeviceStreamConfigurationException. ErrorCode = 60394.
        /// </summary>
        public static DeviceStreamConfigurationException VMO60394_DeviceStreamConfigurationException(global::System.Exception innerException) {
            // Same text and code as the 60394 overload above, plus innerException.
            return new DeviceStreamConfigurationException(VideoOS.Management.Server.Properties.VmoResources.VMO60394, innerException){
                ErrorCode = 60394
            };
        }

        /// <summary>
        /// Creates a new instance of DeviceStreamConfigurationException. ErrorCode = 60395.
        /// </summary>
        public static DeviceStreamConfigurationException VMO60395_DeviceStreamConfigurationException() {
            // 60395 is the last DeviceStreamConfigurationException in this range before the switch
            // to VmoServerServiceException at 60396.
            return new DeviceStreamConfigurationException(VideoOS.Management.Server.Properties.VmoResources.VMO60395){
                ErrorCode = 60395
            };
        }

        /// <summary>
        /// Creates a new instance of DeviceStreamConfigurationException. ErrorCode = 60395.
        /// </summary>
        public static DeviceStreamConfigurationException VMO60395_DeviceStreamConfigurationException(global::System.Exception innerException) {
            // Same text and code as the 60395 overload above, plus innerException.
            return new DeviceStreamConfigurationException(VideoOS.Management.Server.Properties.VmoResources.VMO60395, innerException){
                ErrorCode = 60395
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60396.
        /// </summary>
        public static VmoServerServiceException VMO60396_VmoServerServiceException() {
            // From 60396 onward, the factories return VmoServerServiceException instead of
            // DeviceStreamConfigurationException. The exception type is fixed for each code, so
            // catch blocks that select by type see a different class for codes below and above
            // this point.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60396){
                ErrorCode = 60396
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60396.
        /// </summary>
        public static VmoServerServiceException VMO60396_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60396, innerException){
                ErrorCode = 60396
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60397.
        /// </summary>
        public static VmoServerServiceException VMO60397_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60397){
                ErrorCode = 60397
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60397.
        /// </summary>
        public static VmoServerServiceException VMO60397_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60397, innerException){
                ErrorCode = 60397
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60398.
        /// </summary>
        public static VmoServerServiceException VMO60398_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60398){
                ErrorCode = 60398
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60398.
        /// </summary>
        public static VmoServerServiceException VMO60398_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60398, innerException){
                ErrorCode = 60398
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60399.
        /// </summary>
        public static VmoServerServiceException VMO60399_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60399){
                ErrorCode = 60399
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60399.
        /// </summary>
        public static VmoServerServiceException VMO60399_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60399, innerException){
                ErrorCode = 60399
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60400.
        /// </summary>
        public static VmoServerServiceException VMO60400_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60400){
                ErrorCode = 60400
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60400.
        /// </summary>
        public static VmoServerServiceException VMO60400_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60400, innerException){
                ErrorCode = 60400
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60401.
        /// </summary>
        public static VmoServerServiceException VMO60401_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60401){
                ErrorCode = 60401
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60401.
        /// </summary>
        public static VmoServerServiceException VMO60401_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60401, innerException){
                ErrorCode = 60401
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60402.
        /// </summary>
        public static VmoServerServiceException VMO60402_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60402){
                ErrorCode = 60402
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60402.
        /// </summary>
        public static VmoServerServiceException VMO60402_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60402, innerException){
                ErrorCode = 60402
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60403.
        /// </summary>
        public static VmoServerServiceException VMO60403_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60403){
                ErrorCode = 60403
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60403.
        /// </summary>
        public static VmoServerServiceException VMO60403_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60403, innerException){
                ErrorCode = 60403
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60404.
        /// </summary>
        public static VmoServerServiceException VMO60404_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60404){
                ErrorCode = 60404
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60404.
        /// </summary>
        public static VmoServerServiceException VMO60404_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60404, innerException){
                ErrorCode = 60404
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60405.
        /// </summary>
        public static VmoServerServiceException VMO60405_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60405){
                ErrorCode = 60405
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60405.
        /// </summary>
        public static VmoServerServiceException VMO60405_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60405, innerException){
                ErrorCode = 60405
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60406.
        /// </summary>
        public static VmoServerServiceException VMO60406_VmoServerServiceException(string fromSite, string toSite) {
            // The {0} and {1} slots in the VMO60406 template, the order of fromSite and toSite in
            // the Format call, and the key and index of each MessageParameter must all agree. For
            // fromSite "North" and toSite "South", "North" fills {0} and is stored under key 0 as
            // (0, "FromSite", "North"), and "South" fills {1} and is stored under key 1 as (1,
            // "ToSite", "South"). Swapping the arguments in only one of these places leaves the
            // message text and the parameters describing different sites. String.Format throws
            // FormatException if the template names a slot above {1}. A null site shows as an
            // empty string in the text, but it is passed on to MessageParameter as null. The
            // braces after MessageParameters are a collection initializer: they call Add on the
            // collection the constructor already holds, so the constructor must leave
            // MessageParameters non-null, or this line throws NullReferenceException.
            return new VmoServerServiceException(global::System.String.Format(global::System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60406, fromSite, toSite)){
                ErrorCode = 60406,
                MessageParameters = {
                    {
                        0, 
                        new global::VideoOS.Management.Common.MessageParameter(0, "FromSite", fromSite)
                    }, 
                    {
                        1, 
                        new global::VideoOS.Management.Common.MessageParameter(1, "ToSite", toSite)
                    }
                }
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60406.
        /// </summary>
        public static VmoServerServiceException VMO60406_VmoServerServiceException(string fromSite, string toSite, global::System.Exception innerException) {
            // Builds the same text as the overload above from the same two sites and adds the same
            // parameters, so both overloads give one Message for one pair of sites; the only
            // difference is innerException. Edit both overloads together, or the text and
            // parameters will depend on whether a cause was supplied. As above, fromSite must stay
            // at {0} and key 0, and toSite at {1} and key 1.
            return new VmoServerServiceException(global::System.String.Format(global::System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60406, fromSite, toSite), innerException){
                ErrorCode = 60406,
                MessageParameters = {
                    {
                        0, 
                        new global::VideoOS.Management.Common.MessageParameter(0, "FromSite", fromSite)
                    }, 
                    {
                        1, 
                        new global::VideoOS.Management.Common.MessageParameter(1, "ToSite", toSite)
                    }
                }
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60407.
        /// </summary>
        public static VmoServerServiceException VMO60407_VmoServerServiceException() {
            // 60407 goes back to the unformatted form after 60406, which formats two sites.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60407){
                ErrorCode = 60407
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60407.
        /// </summary>
        public static VmoServerServiceException VMO60407_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60407, innerException){
                ErrorCode = 60407
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60408.
        /// </summary>
        public static VmoServerServiceException VMO60408_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60408){
                ErrorCode = 60408
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60408.
        /// </summary>
        public static VmoServerServiceException VMO60408_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60408, innerException){
                ErrorCode = 60408
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60409.
        /// </summary>
        public static VmoServerServiceException VMO60409_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60409){
                ErrorCode = 60409
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60409.
        /// </summary>
        public static VmoServerServiceException VMO60409_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60409, innerException){
                ErrorCode = 60409
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60410.
        /// </summary>
        public static VmoServerServiceException VMO60410_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60410){
                ErrorCode = 60410
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60410.
        /// </summary>
        public static VmoServerServiceException VMO60410_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60410, innerException){
                ErrorCode = 60410
            };
        }

        /// <summary>
        /// Creates a new instance of ObjectNotFoundException. ErrorCode = 60411.
        /// </summary>
        public static ObjectNotFoundException VMO60411_ObjectNotFoundException() {
            // 60411, 60412 and 60414 return ObjectNotFoundException, but 60413 between them
            // returns VmoServerServiceException. The type is chosen per code, not by numeric
            // range, so a number range alone cannot tell you the type.
            return new ObjectNotFoundException(VideoOS.Management.Server.Properties.VmoResources.VMO60411){
                ErrorCode = 60411
            };
        }

        /// <summary>
        /// Creates a new instance of ObjectNotFoundException. ErrorCode = 60411.
        /// </summary>
        public static ObjectNotFoundException VMO60411_ObjectNotFoundException(global::System.Exception innerException) {
            return new ObjectNotFoundException(VideoOS.Management.Server.Properties.VmoResources.VMO60411, innerException){
                ErrorCode = 60411
            };
        }

        /// <summary>
        /// Creates a new instance of ObjectNotFoundException. ErrorCode = 60412.
        /// </summary>
        public static ObjectNotFoundException VMO60412_ObjectNotFoundException() {
            return new ObjectNotFoundException(VideoOS.Management.Server.Properties.VmoResources.VMO60412){
                ErrorCode = 60412
            };
        }

        /// <summary>
        /// Creates a new instance of ObjectNotFoundException. ErrorCode = 60412.
        /// </summary>
        public static ObjectNotFoundException VMO60412_ObjectNotFoundException(global::System.Exception innerException) {
            return new ObjectNotFoundException(VideoOS.Management.Server.Properties.VmoResources.VMO60412, innerException){
                ErrorCode = 60412
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60413.
        /// </summary>
        public static VmoServerServiceException VMO60413_VmoServerServiceException() {
            // 60413 is a VmoServerServiceException, even though the codes on either side of it
            // produce ObjectNotFoundException.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60413){
                ErrorCode = 60413
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60413.
        /// </summary>
        public static VmoServerServiceException VMO60413_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60413, innerException){
                ErrorCode = 60413
            };
        }

        /// <summary>
        /// Creates a new instance of ObjectNotFoundException. ErrorCode = 60414.
        /// </summary>
        public static ObjectNotFoundException VMO60414_ObjectNotFoundException() {
            // Back to ObjectNotFoundException for 60414. The text comes from VMO60414 like the
            // other codes, with nothing added.
            return new ObjectNotFoundException(VideoOS.Management.Server.Properties.VmoResources.VMO60414){
                ErrorCode = 60414
            };
        }

        /// <summary>
        /// Creates a new instance of ObjectNotFoundException. ErrorCode = 60414.
        /// </summary>
        public static ObjectNotFoundException VMO60414_ObjectNotFoundException(global::System.Exception innerException) {
            return new ObjectNotFoundException(VideoOS.Management.Server.Properties.VmoResources.VMO60414, innerException){
                ErrorCode = 60414
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60415.
        /// </summary>
        public static VmoServerServiceException VMO60415_VmoServerServiceException() {
            // 60415 returns VmoServerServiceException again, after the ObjectNotFoundException for
            // 60414.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60415){
                ErrorCode = 60415
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60415.
        /// </summary>
        public static VmoServerServiceException VMO60415_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60415, innerException){
                ErrorCode = 60415
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60416.
        /// </summary>
        public static VmoServerServiceException VMO60416_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60416){
                ErrorCode = 60416
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60416.
        /// </summary>
        public static VmoServerServiceException VMO60416_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60416, innerException){
                ErrorCode = 60416
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60417.
        /// </summary>
        public static VmoServerServiceException VMO60417_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60417){
                ErrorCode = 60417
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60417.
        /// </summary>
        public static VmoServerServiceException VMO60417_VmoServerServiceException(global::System.Exception innerException) {
            // The next code defined after 60417 is 60451. Codes are not consecutive, and each
            // ErrorCode is a literal, so nothing depends on the numbers forming a sequence.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60417, innerException){
                ErrorCode = 60417
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60451.
        /// </summary>
        public static VmoServerServiceException VMO60451_VmoServerServiceException(string id) {
            // Only {0} may appear in the VMO60451 template, because id is the only argument. A
            // higher slot makes String.Format throw FormatException. id is stored as (0, "Id", id)
            // under key 0. A null id shows as an empty string in the message, but the parameter
            // receives null.
            return new VmoServerServiceException(global::System.String.Format(global::System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60451, id)){
                ErrorCode = 60451,
                MessageParameters = {
                    {
                        0, 
                        new global::VideoOS.Management.Common.MessageParameter(0, "Id", id)
                    }
                }
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60451.
        /// </summary>
        public static VmoServerServiceException VMO60451_VmoServerServiceException(string id, global::System.Exception innerException) {
            // Same text and single "Id" parameter as the overload above, plus innerException. Keep
            // the two in step.
            return new VmoServerServiceException(global::System.String.Format(global::System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60451, id), innerException){
                ErrorCode = 60451,
                MessageParameters = {
                    {
                        0, 
                        new global::VideoOS.Management.Common.MessageParameter(0, "Id", id)
                    }
                }
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60452.
        /// </summary>
        public static VmoServerServiceException VMO60452_VmoServerServiceException() {
            // 60452 takes no values, so its template is passed through unformatted, unlike 60451
            // just above, which formats an id into {0}.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60452){
                ErrorCode = 60452
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60452.
        /// </summary>
        public static VmoServerServiceException VMO60452_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60452, innerException){
                ErrorCode = 60452
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60453.
        /// </summary>
        public static VmoServerServiceException VMO60453_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60453){
                ErrorCode = 60453
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60453.
        /// </summary>
        public static VmoServerServiceException VMO60453_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60453, innerException){
                ErrorCode = 60453
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60454.
        /// </summary>
        public static VmoServerServiceException VMO60454_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60454){
                ErrorCode = 60454
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60454.
        /// </summary>
        public static VmoServerServiceException VMO60454_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60454, innerException){
                ErrorCode = 60454
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60455.
        /// </summary>
        public static VmoServerServiceException VMO60455_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60455){
                ErrorCode = 60455
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60455.
        /// </summary>
        public static VmoServerServiceException VMO60455_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60455, innerException){
                ErrorCode = 60455
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60456.
        /// </summary>
        public static VmoServerServiceException VMO60456_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60456){
                ErrorCode = 60456
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60456.
        /// </summary>
        public static VmoServerServiceException VMO60456_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60456, innerException){
                ErrorCode = 60456
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60460.
        /// </summary>
        public static VmoServerServiceException VMO60460_VmoServerServiceException() {
            // The codes jump from 60456 to 60460. As elsewhere, the literal 60460 must match both
            // the method name and the VMO60460 resource.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60460){
                ErrorCode = 60460
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60460.
        /// </summary>
        public static VmoServerServiceException VMO60460_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60460, innerException){
                ErrorCode = 60460
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60461.
        /// </summary>
        public static VmoServerServiceException VMO60461_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60461){
                ErrorCode = 60461
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60461.
        /// </summary>
        public static VmoServerServiceException VMO60461_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60461, innerException){
                ErrorCode = 60461
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60464.
        /// </summary>
        public static VmoServerServiceException VMO60464_VmoServerServiceException() {
            // The codes jump from 60461 to 60464; the number is still repeated in the name,
            // resource and ErrorCode.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60464){
                ErrorCode = 60464
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60464.
        /// </summary>
        public static VmoServerServiceException VMO60464_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60464, innerException){
                ErrorCode = 60464
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60465.
        /// </summary>
        public static VmoServerServiceException VMO60465_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60465){
                ErrorCode = 60465
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60465.
        /// </summary>
        public static VmoServerServiceException VMO60465_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60465, innerException){
                ErrorCode = 60465
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60470.
        /// </summary>
        public static VmoServerServiceException VMO60470_VmoServerServiceException() {
            // The codes jump from 60465 to 60470; the same three-way match applies.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60470){
                ErrorCode = 60470
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60470.
        /// </summary>
        public static VmoServerServiceException VMO60470_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60470, innerException){
                ErrorCode = 60470
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60471.
        /// </summary>
        public static VmoServerServiceException VMO60471_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60471){
                ErrorCode = 60471
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60471.
        /// </summary>
        public static VmoServerServiceException VMO60471_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60471, innerException){
                ErrorCode = 60471
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60472.
        /// </summary>
        public static VmoServerServiceException VMO60472_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60472){
                ErrorCode = 60472
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60472.
        /// </summary>
        public static VmoServerServiceException VMO60472_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60472, innerException){
                ErrorCode = 60472
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60473.
        /// </summary>
        public static VmoServerServiceException VMO60473_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60473){
                ErrorCode = 60473
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60473.
        /// </summary>
        public static VmoServerServiceException VMO60473_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60473, innerException){
                ErrorCode = 60473
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60474.
        /// </summary>
        public static VmoServerServiceException VMO60474_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60474){
                ErrorCode = 60474
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60474.
        /// </summary>
        public static VmoServerServiceException VMO60474_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60474, innerException){
                ErrorCode = 60474
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60475.
        /// </summary>
        public static VmoServerServiceException VMO60475_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60475){
                ErrorCode = 60475
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60475.
        /// </summary>
        public static VmoServerServiceException VMO60475_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60475, innerException){
                ErrorCode = 60475
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60476.
        /// </summary>
        public static VmoServerServiceException VMO60476_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60476){
                ErrorCode = 60476
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60476.
        /// </summary>
        public static VmoServerServiceException VMO60476_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60476, innerException){
                ErrorCode = 60476
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60477.
        /// </summary>
        public static VmoServerServiceException VMO60477_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60477){
                ErrorCode = 60477
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60477.
        /// </summary>
        public static VmoServerServiceException VMO60477_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60477, innerException){
                ErrorCode = 60477
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60480.
        /// </summary>
        public static VmoServerServiceException VMO60480_VmoServerServiceException() {
            // The codes jump from 60477 to 60480. 60481, which follows, is the first code in this
            // range that formats values into its message.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60480){
                ErrorCode = 60480
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60480.
        /// </summary>
        public static VmoServerServiceException VMO60480_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60480, innerException){
                ErrorCode = 60480
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60481.
        /// </summary>
        public static VmoServerServiceException VMO60481_VmoServerServiceException(string id, string name) {
            // id fills {0} and name fills {1}. The parameters are (0, "Id", id) and (1, "Name",
            // name), both capitalised, unlike the lower-case names used for 60510 and 60511. For
            // id "7" and name "Lobby", "7" goes to slot and key 0 and "Lobby" to slot and key 1.
            return new VmoServerServiceException(global::System.String.Format(global::System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60481, id, name)){
                ErrorCode = 60481,
                MessageParameters = {
                    {
                        0, 
                        new global::VideoOS.Management.Common.MessageParameter(0, "Id", id)
                    }, 
                    {
                        1, 
                        new global::VideoOS.Management.Common.MessageParameter(1, "Name", name)
                    }
                }
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60481.
        /// </summary>
        public static VmoServerServiceException VMO60481_VmoServerServiceException(string id, string name, global::System.Exception innerException) {
            // Same two slots and parameters as the overload above, with innerException added. The
            // argument order id, name must match in the Format call and in the keys.
            return new VmoServerServiceException(global::System.String.Format(global::System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60481, id, name), innerException){
                ErrorCode = 60481,
                MessageParameters = {
                    {
                        0, 
                        new global::VideoOS.Management.Common.MessageParameter(0, "Id", id)
                    }, 
                    {
                        1, 
                        new global::VideoOS.Management.Common.MessageParameter(1, "Name", name)
                    }
                }
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60482.
        /// </summary>
        public static VmoServerServiceException VMO60482_VmoServerServiceException(string name) {
            // Here "Name" sits at index 0, while for 60481 it sits at index 1. The index follows
            // the argument's position in this message's Format call, not the parameter name. Do
            // not copy indexes between codes.
            return new VmoServerServiceException(global::System.String.Format(global::System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60482, name)){
                ErrorCode = 60482,
                MessageParameters = {
                    {
                        0, 
                        new global::VideoOS.Management.Common.MessageParameter(0, "Name", name)
                    }
                }
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60482.
        /// </summary>
        public static VmoServerServiceException VMO60482_VmoServerServiceException(string name, global::System.Exception innerException) {
            // Same template, argument and parameter as the overload above, plus innerException.
            return new VmoServerServiceException(global::System.String.Format(global::System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60482, name), innerException){
                ErrorCode = 60482,
                MessageParameters = {
                    {
                        0, 
                        new global::VideoOS.Management.Common.MessageParameter(0, "Name", name)
                    }
                }
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60483.
        /// </summary>
        public static VmoServerServiceException VMO60483_VmoServerServiceException() {
            // 60483 has no parameters, unlike its neighbours 60482 and 60484, so its template is
            // used as-is and braces in it are not replaced.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60483){
                ErrorCode = 60483
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60483.
        /// </summary>
        public static VmoServerServiceException VMO60483_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60483, innerException){
                ErrorCode = 60483
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60484.
        /// </summary>
        public static VmoServerServiceException VMO60484_VmoServerServiceException(string idEventType) {
            // The parameter name is "IDEventType" with that exact capitalisation, and the argument
            // is idEventType. The name is stored as written. idEventType is the only value, so the
            // template may only use {0}.
            return new VmoServerServiceException(global::System.String.Format(global::System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60484, idEventType)){
                ErrorCode = 60484,
                MessageParameters = {
                    {
                        0, 
                        new global::VideoOS.Management.Common.MessageParameter(0, "IDEventType", idEventType)
                    }
                }
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60484.
        /// </summary>
        public static VmoServerServiceException VMO60484_VmoServerServiceException(string idEventType, global::System.Exception innerException) {
            // Same text and "IDEventType" parameter as the overload above, with innerException
            // added.
            return new VmoServerServiceException(global::System.String.Format(global::System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60484, idEventType), innerException){
                ErrorCode = 60484,
                MessageParameters = {
                    {
                        0, 
                        new global::VideoOS.Management.Common.MessageParameter(0, "IDEventType", idEventType)
                    }
                }
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60501.
        /// </summary>
        public static VmoServerServiceException VMO60501_VmoServerServiceException() {
            // The codes jump from 60484 to 60501; the name, resource and code still agree.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60501){
                ErrorCode = 60501
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60501.
        /// </summary>
        public static VmoServerServiceException VMO60501_VmoServerServiceException(global::System.Exception innerException) {
            // Same text and code as the 60501 overload above, with innerException passed to the
            // constructor.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60501, innerException){
                ErrorCode = 60501
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60502.
        /// </summary>
        public static VmoServerServiceException VMO60502_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60502){
                ErrorCode = 60502
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60502.
        /// </summary>
        public static VmoServerServiceException VMO60502_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60502, innerException){
                ErrorCode = 60502
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60510.
        /// </summary>
        public static VmoServerServiceException VMO60510_VmoServerServiceException(string address, string name, string exceptionMessage) {
            return new VmoServerServiceException(global::System.String.Format(global::System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60510, address, name, exceptionMessage)){
                ErrorCode = 60510,
                MessageParameters = {
                    {
                        0, 
                        new global::VideoOS.Management.Common.MessageParameter(0, "address", address)
                    }, 
                    {
                        1, 
                        new global::VideoOS.Management.Common.MessageParameter(1, "name", name)
                    }, 
                    {
                        2, 
                        new global::VideoOS.Management.Common.MessageParameter(2, "exceptionMessage", exceptionMessage)
                    }
                }
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60510.
        /// </summary>
        public static VmoServerServiceException VMO60510_VmoServerServiceException(string address, string name, string exceptionMessage, global::System.Exception innerException) {
            // exceptionMessage and innerException are independent arguments. This code does not
            // read one from the other, so the text in the message can differ from
            // innerException.Message if the caller passes different values. Apart from the cause,
            // the text and the three parameters are built exactly as in the overload above, and
            // the two overloads should change together.
            return new VmoServerServiceException(global::System.String.Format(global::System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60510, address, name, exceptionMessage), innerException){
                ErrorCode = 60510,
                MessageParameters = {
                    {
                        0, 
                        new global::VideoOS.Management.Common.MessageParameter(0, "address", address)
                    }, 
                    {
                        1, 
                        new global::VideoOS.Management.Common.MessageParameter(1, "name", name)
                    }, 
                    {
                        2, 
                        new global::VideoOS.Management.Common.MessageParameter(2, "exceptionMessage", exceptionMessage)
                    }
                }
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60511.
        /// </summary>
        public static VmoServerServiceException VMO60511_VmoServerServiceException(string address, string name) {
            // address fills {0} and name fills {1}, stored as (0, "address", address) and (1,
            // "name", name) in lower case, matching 60510. Unlike 60510, there is no
            // exceptionMessage here, so a {2} slot in this template would make String.Format throw
            // FormatException.
            return new VmoServerServiceException(global::System.String.Format(global::System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60511, address, name)){
                ErrorCode = 60511,
                MessageParameters = {
                    {
                        0, 
                        new global::VideoOS.Management.Common.MessageParameter(0, "address", address)
                    }, 
                    {
                        1, 
                        new global::VideoOS.Management.Common.MessageParameter(1, "name", name)
                    }
                }
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60511.
        /// </summary>
        public static VmoServerServiceException VMO60511_VmoServerServiceException(string address, string name, global::System.Exception innerException) {
            // Same two slots and lower-case parameters as the overload above, plus innerException.
            return new VmoServerServiceException(global::System.String.Format(global::System.Globalization.CultureInfo.InvariantCulture, VideoOS.Management.Server.Properties.VmoResources.VMO60511, address, name), innerException){
                ErrorCode = 60511,
                MessageParameters = {
                    {
                        0, 
                        new global::VideoOS.Management.Common.MessageParameter(0, "address", address)
                    }, 
                    {
                        1, 
                        new global::VideoOS.Management.Common.MessageParameter(1, "name", name)
                    }
                }
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60512.
        /// </summary>
        public static VmoServerServiceException VMO60512_VmoServerServiceException() {
            // 60512 returns to the parameterless form after 60510 and 60511, which format an
            // address and a name.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60512){
                ErrorCode = 60512
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60512.
        /// </summary>
        public static VmoServerServiceException VMO60512_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60512, innerException){
                ErrorCode = 60512
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60513.
        /// </summary>
        public static VmoServerServiceException VMO60513_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60513){
                ErrorCode = 60513
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60513.
        /// </summary>
        public static VmoServerServiceException VMO60513_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60513, innerException){
                ErrorCode = 60513
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60514.
        /// </summary>
        public static VmoServerServiceException VMO60514_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60514){
                ErrorCode = 60514
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60514.
        /// </summary>
        public static VmoServerServiceException VMO60514_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60514, innerException){
                ErrorCode = 60514
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60515.
        /// </summary>
        public static VmoServerServiceException VMO60515_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60515){
                ErrorCode = 60515
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60515.
        /// </summary>
        public static VmoServerServiceException VMO60515_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60515, innerException){
                ErrorCode = 60515
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60516.
        /// </summary>
        public static VmoServerServiceException VMO60516_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60516){
                ErrorCode = 60516
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60516.
        /// </summary>
        public static VmoServerServiceException VMO60516_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60516, innerException){
                ErrorCode = 60516
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60517.
        /// </summary>
        public static VmoServerServiceException VMO60517_VmoServerServiceException() {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60517){
                ErrorCode = 60517
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60517.
        /// </summary>
        public static VmoServerServiceException VMO60517_VmoServerServiceException(global::System.Exception innerException) {
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60517, innerException){
                ErrorCode = 60517
            };
        }

        /// <summary>
        /// Creates a new instance of VmoServerServiceException. ErrorCode = 60518.
        /// </summary>
        public static VmoServerServiceException VMO60518_VmoServerServiceException() {
            // For 60518 only the parameterless factory is defined. It sets ErrorCode 60518 and
            // uses the VMO60518 text without formatting.
            return new VmoServerServiceException(VideoOS.Management.Server.Properties.VmoResources.VMO60518){
                ErrorCode = 60518
            };
        }
    }
}
