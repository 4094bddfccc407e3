/*
 * Exposes the static AlarmSecurityHandler checks through the IAlarmSecurityHandler interface,
 * passing each user array on unchanged, so all checking and throwing happen in the static handler.
 */
namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    internal class AlarmSecurityHandlerWrapper : VideoOS.EventServer.Alarms.Domain.IAlarmSecurityHandler
    {
        public void CheckReadAccess(VideoOS.Common.UserAuthentication.IUser[] userIds)
        {
            AlarmSecurityHandler.CheckReadAccess(userIds);
        }

        public void CheckWriteAccess(VideoOS.Common.UserAuthentication.IUser[] userIds)
        {
            AlarmSecurityHandler.CheckWriteAccess(userIds);
        }
    }
}
