/*
 * Holds the lowercase XML element names of the image server protocol. They cover the method call
 * and response envelope, request id and credentials, connect parameters, image format and
 * transcoding options, time restrictions, server capabilities and signatures, and live status
 * items with user rights.
 */
namespace Calbevia.AxWrapper.ImageServer;


// Tag names as per image server API

/// <summary>
/// Tag names as per image server API.
/// </summary>
public static class TagNames
{
	// constants for xml tags
	public const string MethodCall					= "methodcall";
	/// <summary>
	/// Envelope elements: a call and its response, the method name, and the request id.
	/// </summary>
	public const string MethodResponse				= "methodresponse";
	public const string MethodName					= "methodname";
	public const string RequestId					= "requestid";
	public const string Username					= "username";
	public const string Password					= "password";
	public const string CameraId					= "cameraid";
	public const string ConnectParam				= "connectparam";
	public const string Id							= "id";
	public const string StreamId					= "streamid";
	public const string ConnectionToken				= "connectiontoken";
	/// <summary>
	/// The value is "alwaysstdjpeg" and does not spell out the constant's name, so a search for the
	/// wire text must use the value.
	/// </summary>
	public const string AlwaysStandardJpeg			= "alwaysstdjpeg";

	/// <summary>
	/// Flags that ask for extra data to be included.
	/// </summary>
	public const string IncludeSequenceNumber		= "includesequencenumber";
	public const string IncludeHasMotionFlags		= "includehasmotionflags";
	public const string IncludeSignatures			= "includesignatures";
	public const string ClientCapabilities			= "clientcapabilities";

	/// <summary>
	/// Elements for privacy mask, multipart data and data restriction, followed by transcoding
	/// options: frame selection, upsizing, aspect ratio, width, height, depth and frame rate.
	/// </summary>
	public const string PrivacyMask					= "privacymask";
	public const string MultipartData				= "multipartdata";
	public const string DataRestriction				= "datarestriction";
	public const string Transcode					= "transcode";
	public const string AllFrames					= "allframes";
	public const string AllowUpsizing				= "allowupsizing";
	public const string KeepAspectRatio				= "keepaspectratio";
	public const string Width						= "width";
	public const string Height						= "height";
	public const string Depth						= "depth";
	/// <summary>
	/// On the wire the frame rate element is "fps".
	/// </summary>
	public const string FramesPerSecond				= "fps";

	/// <summary>
	/// A time restriction holds a start time and an end time element.
	/// </summary>
	public const string TimeRestriction				= "timerestriction";
	public const string StartTime					= "starttime";
	public const string EndTime						= "endtime";

	/// <summary>
	/// Elements for server capabilities, connect update, signatures, connection state, error reason
	/// and camera or audio device description.
	/// </summary>
	public const string ServerCapabilities			= "servercapabilities";
	/// <summary>
	/// The same text "connectupdate" is also MethodNames.ConnectUpdate; one names an element and
	/// the other a method.
	/// </summary>
	public const string ConnectUpdate				= "connectupdate";
	public const string Signatures					= "signatures";
	public const string Connected					= "connected";
	public const string ErrorReason					= "errorreason";
	public const string Camera						= "camera";
	public const string AudioDevice					= "audiodevice";
	public const string DisplayName					= "displayname";
	public const string Guid						= "guid";
	public const string SendInitialImage			= "sendinitialimage";

	/// <summary>
	/// Elements for attributes, live packages and status items.
	/// </summary>
	public const string Attributes					= "attributes";
	public const string LivePackage					= "livepackage";
	public const string Status						= "status";
	public const string StatusTime					= "statustime";
	public const string StatusItems					= "statusitems";
	public const string StatusItem					= "statusitem";
	public const string Start						= "start";
	/// <summary>
	/// "stop" also appears as MethodNames.Stop.
	/// </summary>
	public const string Stop						= "stop";
	public const string Time						= "time";
	public const string CompressionRate				= "compressionrate";
	public const string KeyFramesOnly				= "keyframesonly";
	/// <summary>
	/// User rights hold the live and browse elements that follow.
	/// </summary>
	public const string UserRights					= "userrights";
	public const string Live						= "live";
	public const string Browse						= "browse";
}
