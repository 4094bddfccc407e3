/*
 * Holds the lowercase method names sent to the image server, in three groups: connection and
 * playback navigation, PTZ control, and presets, outputs and AVI information. They are constants,
 * so each value is compiled into every place that uses it.
 */
namespace Calbevia.AxWrapper.ImageServer;


// Method names as per image server API

/// <summary>
/// Method names as per image server API.
/// </summary>
public static class MethodNames
{
	/// <summary>
	/// Each value is the exact protocol string, so a change in spelling or case changes what any
	/// request built from it names.
	/// </summary>
	public const string Connect							= "connect";
	public const string ConnectUpdate					= "connectupdate";
	public const string GoTo							= "goto";
	public const string Next							= "next";
	public const string Previous						= "previous";
	public const string NextSequence					= "nextsequence";
	public const string PreviousSequence				= "previoussequence";
	public const string Begin							= "begin";
	public const string End								= "end";
	public const string Alarms							= "alarms";
	public const string Live							= "live";
	public const string ChangeLiveCompressionRate		= "changelivecompressionrate";
	public const string Stop							= "stop";

	/// <summary>
	/// Names for PTZ camera control.
	/// </summary>
	public const string PTZ								= "ptz";
	public const string PTZCenter						= "ptzcenter";
	public const string PTZGetAbsolutePosition			= "ptzgetabsoluteposition";
	public const string PTZSetAbsolutePosition			= "ptzsetabsoluteposition";
	public const string PTZRectangle					= "ptzrectangle";

	/// <summary>
	/// Names for presets, outputs and AVI information.
	/// </summary>
	public const string GetPresetList					= "getpresetlist";
	public const string Preset							= "preset";
	public const string Output							= "output";
	public const string AviInformation					= "aviinformation";
}
