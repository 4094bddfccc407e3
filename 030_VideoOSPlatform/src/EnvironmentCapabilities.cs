/*
 * Holds one public string constant that other code can reference by name.
 */
namespace VideoOS.Platform
{
    public class EnvironmentCapabilities
    {
        /// <summary>
        /// The constant's value is exactly its own name.
        /// </summary>
        public const string DynamicSecurityActions = "DynamicSecurityActions";
    }
}
