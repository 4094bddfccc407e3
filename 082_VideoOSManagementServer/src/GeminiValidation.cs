using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Checks the preconditions are fulfilled.
    /// Throws exceptions if the precondition is not met. 
    /// </summary>
    public static class GeminiValidation
    {
        /// <summary>
        /// Checks whether a variable is null or not.
        /// </summary>
        /// <param name="var">The variable we want to check.</param>
        /// <param name="varName">The name of the variable.</param>
        /// <exception cref="ArgumentNullException">Raised if the variable is null</exception>
        public static void CheckForNull(Object var, string varName)
        {
            // Only null fails; empty strings and default values pass.
            if (var == null)
            {
                // varName becomes the exception's ParamName, so callers should pass the
                // parameter's own name.
                throw new ArgumentNullException(varName);
            }
        }
    }
}
