namespace VideoOS.LPR.Common.UI.Wizard
{
    public enum NavigationType
    {
        ForwardNavigation,
        BackwardNavigation,
        WizardCancellation
    }

    /// <summary>
    /// Overall state of a wizard run.
    /// </summary>
    public enum WizardResult
    {
        InProgress,
        Canceled,
        Completed
    }
}
