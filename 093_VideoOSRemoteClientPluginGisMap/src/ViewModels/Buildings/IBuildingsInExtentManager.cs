namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings
{
    /// <summary>
    /// The buildings in the map's current extent with their selected floors (BuildingsInExtentManager).
    /// </summary>
    public interface IBuildingsInExtentManager
    {
    }
}
