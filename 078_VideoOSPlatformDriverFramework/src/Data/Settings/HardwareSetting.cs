/*
 * A driver-wide setting with no extra scope, so matching depends on the key alone.
 */
namespace VideoOS.Platform.DriverFramework.Data.Settings
{
    public sealed class HardwareSetting : Setting<HardwareSetting>
    {
        public HardwareSetting(string key, string value) : base(key, value) { }

        protected override bool CheckMatches(HardwareSetting setting)
        {
            return true;
        }
    }
}
