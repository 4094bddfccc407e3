/*
 * Asks whether the server has a named capability at a given generation.
 */
namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    public interface IGisMapServerCapabilities
    {
        bool HasCapability(string name, int generation);
    }
}
