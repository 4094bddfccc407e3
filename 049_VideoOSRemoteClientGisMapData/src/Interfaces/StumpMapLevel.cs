using VideoOS.RemoteClient.GisMapData.MapBuildings;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    ///  A "dummy" level to use for example when a layer is made visible before it's content is downloaded
    /// </summary>
    public class StumpMapLevel : MapLevel
	{
		public StumpMapLevel(IMapBuilding mapBuilding) : base(mapBuilding)
		{
			// The fixed name marks this as the placeholder level.
			Name = "StumpLevel";
		}
	}
}
