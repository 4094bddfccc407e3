/*
 * Three string keys (general, int and name) that make up one composite update key.
 */
namespace VideoOS.EventServer.Alarms.Infrastructure.Entities
{
    public interface IUpdateCompositeKey
    {
        string GeneralKey { get; }
        string IntKey { get; }
        string NameKey { get; }
    }
}
