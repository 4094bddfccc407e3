/*
 * Signature of the UpdateNotification events raised by the update actions.
 */
namespace EventServerDbUpdate
{
    public delegate void UpdateEventHandler(object o, UpdateEventArgs e);
}
