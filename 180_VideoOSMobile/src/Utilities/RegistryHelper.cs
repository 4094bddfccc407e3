using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Utilities
{
    public class RegistryHelper : IRegistryProvider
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

        /// <summary>The helper over the server's key (the key Initialize named).</summary>
        public IRegistryHelper GetRegistryInstance()
        {
            return Instance ?? new RegistryHelperBase();
        }

        /// <summary>The server's own key (the key Initialize named).</summary>
        public static ModifyRegistry GetRegistry()
        {
            return new ModifyRegistry(Instance?.SubKeyName);
        }

        /// <summary>A key below the server's own key; before Initialize, the name is taken as it is.</summary>
        public static ModifyRegistry GetRelativeRegistryEntry(string relativeSubKeyName)
        {
            return new ModifyRegistry(string.IsNullOrEmpty(Instance?.SubKeyName)
                ? relativeSubKeyName
                : Instance.SubKeyName + "\\" + relativeSubKeyName);
        }
    }
}
