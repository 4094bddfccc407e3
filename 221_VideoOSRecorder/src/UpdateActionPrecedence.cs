/*
 * Combines two update actions into the one with the higher precedence: Remove, then Initialize,
 * Add, Update and NoAction.
 */
namespace VideoOS.Recorder
{
    /// <summary>
    /// Resolves the overall precedence between two UpdateAction.
    /// </summary>
    internal static class UpdateActionPrecedence
    {
        /// <summary>
        /// The order of the checks sets the ranking; for example, Add combined with Initialize
        /// yields Initialize.
        /// </summary>
        public static UpdateAction ResolveToHighestPrecedence(UpdateAction action1, UpdateAction action2)
        {
            if (action1 == UpdateAction.Remove || action2 == UpdateAction.Remove)
                return UpdateAction.Remove;

            if (action1 == UpdateAction.Initialize || action2 == UpdateAction.Initialize)
                return UpdateAction.Initialize;

            if (action1 == UpdateAction.Add || action2 == UpdateAction.Add)
                return UpdateAction.Add;

            if (action1 == UpdateAction.Update || action2 == UpdateAction.Update)
                return UpdateAction.Update;

            // Reached only when neither argument is one of the four ranked actions.
            return UpdateAction.NoAction;
        }
    }
}
