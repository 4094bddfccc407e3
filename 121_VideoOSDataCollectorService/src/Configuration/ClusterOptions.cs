/*
 * Holds a cluster address and application id, with no validation attributes on either.
 */
namespace VideoOS.DataCollector.Service.Configuration
{
    public class ClusterOptions
    {
        public const string Cluster = "ClusterSettings";

        public string ClusterAddress { get; set; }
        public string ClusterApplicationId { get; set; }
    }
}
