/*
 * Defines the products a patch can target, the phases a custom action can run in, and the
 * two-phase ICustomAction contract. CustomActionBase gives each phase a default that only writes a
 * trace line naming the concrete type and the phase. The product classes override both phases and
 * call this default first.
 */
using Microsoft.Deployment.WindowsInstaller;

namespace Calbevia.Patch.CustomActions
{
    public enum ProductName
    {
        /// <summary>
        /// Has no entry in CustomActionHelper's map, so it never resolves to an action.
        /// </summary>
        NotSelected = 0,

        ManagementServer,

        RecordingServer,

        ManagementClient,
        
        EventServer,

        MobileServer,

        SmartClient
    }

    public enum ActionTargetName
    {
        BeforeUpdateAction = 0,

        AfterUpdateAction = 1,

        UninstallUpdatesAction = 2
    }

    public interface ICustomAction
    {
        void BeforeUpdateAction(Session session);

        void AfterUpdateAction(Session session);
    }

    public class CustomActionBase : ICustomAction
    {
        public virtual void AfterUpdateAction(Session session)
        {
            ShowDebugMessage(GetType().ToString(), nameof(AfterUpdateAction));
        }

        public virtual void BeforeUpdateAction(Session session)
        {
            ShowDebugMessage(GetType().ToString(), nameof(BeforeUpdateAction));
        }

        private void ShowDebugMessage(string typeName, string methodName)
        {
            System.Diagnostics.Trace.WriteLine("[CA-running] [" + typeName + ":" + methodName + "]");
        }
    }
}
