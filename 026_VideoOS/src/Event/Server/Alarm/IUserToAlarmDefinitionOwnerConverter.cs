/*
 * Turns a user string into an alarm definition owner string.
 */
namespace VideoOS.Event.Server.Alarm
{
    interface IUserToAlarmDefinitionOwnerConverter
    {
        string Convert(string user);
    }
}
