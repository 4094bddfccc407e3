using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Utilities
{
    public class RegistryHelper
    {
        public static RegistryHelperBase Instance;

        /// <summary>
        /// Only the first call takes effect; later keys are ignored.
        /// </summary>
        public static void Initialize(string key)
        {
            if (Instance == null)
            {
                Instance = new RegistryHelperBase
                {
                    SubKeyName = key
                };
            }
        }
    }
}
