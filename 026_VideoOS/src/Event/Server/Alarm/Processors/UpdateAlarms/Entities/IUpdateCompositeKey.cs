/*
 * Supplies the general, int and name keys of one composite update.
 */
namespace VideoOS.Event.Server.Alarm.Processors.UpdateAlarms.Entities
{
    interface IUpdateCompositeKey
    {
        string GeneralKey { get; }
        string IntKey { get; }
        string NameKey { get; }
    }
}
