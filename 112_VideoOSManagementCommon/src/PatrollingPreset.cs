/*
 * Holds the preset key string that a patrolling position reads and writes as PresetKey.
 */
namespace VideoOS.Management.Common
{
    internal class PatrollingPreset
    {
        private string _key;

        public string Key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
            }
        }
    }
}
