using System;

namespace VideoOS.Utilities.Validation
{
    /// <summary>
    /// Argument checks that can be chained, e.g. <c>_model = model.NullCheck(nameof(model));</c>
    /// </summary>
    public static class ValidationExtensions
    {
        /// <summary>
        /// Throws <see cref="ArgumentNullException"/> when <paramref name="argument"/> is null;
        /// otherwise returns it unchanged.
        /// </summary>
        /// <param name="argument">The value to check.</param>
        /// <param name="parameterName">The name of the parameter that holds the value.</param>
        /// <param name="methodName">The method that received the value, put in the message when given.</param>
        /// <returns><paramref name="argument"/></returns>
        public static T NullCheck<T>([ValidatedNotNull] this T argument, string parameterName = null, string methodName = null)
        {
            if (argument == null)
            {
                if (methodName == null)
                {
                    throw new ArgumentNullException(parameterName);
                }
                throw new ArgumentNullException(parameterName, "Value cannot be null in " + methodName + ".");
            }
            return argument;
        }

        /// <summary>
        /// The same check with the call site that a compile-time rewrite passes (the source file and line that
        /// made the call); the message names the method, as the check above does.
        /// </summary>
        public static T NullCheck<T>([ValidatedNotNull] this T argument, string parameterName, string methodName, string sourceFilePath, int sourceLineNumber)
        {
            return argument.NullCheck(parameterName, methodName);
        }
    }
}
