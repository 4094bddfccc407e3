using VideoOS.Platform;

namespace VideoOS.Mobile.Administrator.Common
{
    /// <summary>
    /// Base of the mobile server's plug-ins: Init starts the plug-in's log first.
    /// </summary>
    public abstract class BasePluginDefinition : PluginDefinition
    {
        public override void Init()
        {
            InitLog();
        }

        protected abstract void InitLog();
    }
}
