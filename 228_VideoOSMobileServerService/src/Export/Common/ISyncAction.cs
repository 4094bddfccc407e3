namespace VideoOS.Mobile.Server.Service.Export.Common
{
    /// <summary>
    /// An action on the export work folder that runs while the entry managers are stopped: prepared
    /// before they stop, done while they are stopped, and concluded before they start again.
    /// </summary>
    internal interface ISyncAction
    {
        void PreActionStep();

        void DoAction();

        void PostActionStep();
    }
}
