/*
 * Gives the radii and center of an Ipix hemisphere, read from its record on every access.
 * Ipix.Hemisphere creates a new one per read, or returns null when the record has none.
 */
namespace VideoOS.Shared.ServerAPI;

public sealed class Hemisphere : ConfigurationItem
{
	private VideoOS.Shared.ServerAPI.Interface.ServerAPI.IHemisphereInfo _hemisphereInfo;

	public double RadiusX => _hemisphereInfo.RadiusX;

	public double RadiusY => _hemisphereInfo.RadiusY;

	public double CenterX => _hemisphereInfo.CenterX;

	public double CenterY => _hemisphereInfo.CenterY;

	internal Hemisphere(IServerConfiguration serverConfiguration, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IHemisphereInfo hemisphereInfo)
		: base(serverConfiguration)
	{
		_hemisphereInfo = hemisphereInfo;
	}
}
