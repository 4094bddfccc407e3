/*
 * Holds three settable string properties, each initialized to empty rather than null.
 */
namespace VideoOS.RemoteClient.GisMapData.Utilities
{
    public class OptionalFeatureKeyInfo
    {
        public string ClientId { get; set; } = string.Empty;
        public string PrivateKey { get; set; } = string.Empty;
        public string SigningSecret { get; set; } = string.Empty;
    }
}
