/*
 * Exposes an ImmerVision lens profile (field of view, name and profile strings), read from the
 * record on each access. PanoramicLens.ImmerVision makes a new one per read, or returns null when
 * absent.
 */
namespace VideoOS.Shared.ServerAPI;

public sealed class ImmerVision : ConfigurationItem
{
	private VideoOS.Shared.ServerAPI.Interface.ServerAPI.IImmerVisionInfo _immerVisionInfo;

	public double LensProfileFieldOfView => _immerVisionInfo.LensProfileFieldOfView;

	public string LensProfileRpl => _immerVisionInfo.LensProfileRpl;

	public string LensProfileName => _immerVisionInfo.LensProfileName;

	public string LensProfileData => _immerVisionInfo.LensProfileData;

	internal ImmerVision(IServerConfiguration serverConfiguration, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IImmerVisionInfo immerVisionInfo)
		: base(serverConfiguration)
	{
		_immerVisionInfo = immerVisionInfo;
	}
}
