/*
 * Immutable set of the three update-dictionary key names for one composite field: the Guid key,
 * the number key and the name key.
 */
namespace VideoOS.EventServer.Alarms.Infrastructure.Entities
{
    internal sealed class UpdateCompositeKey: IUpdateCompositeKey
    {
        public string GeneralKey { get; }

        public string IntKey { get; }

        public string NameKey { get; }

        public UpdateCompositeKey(string generalKey, string intKey, string nameKey)
        {
            GeneralKey = generalKey;
            IntKey = intKey;
            NameKey = nameKey;
        }
    }
}
