namespace VideoOS.LPR.Common.UI.Wizard
{
    public enum NavigationType
    {
        ForwardNavigation,
        BackwardNavigation,
        WizardCancellation,
        // Finishes the wizard from the current page, as its finish button does.
        ForwardExit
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
