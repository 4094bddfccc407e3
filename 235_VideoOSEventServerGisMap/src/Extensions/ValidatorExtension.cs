/*
 * Lets any object, even a null one, call ValidateNotNull, which throws ArgumentNullException for
 * null and otherwise does nothing.
 */
using System;
using System.Linq.Expressions;

namespace VideoOS.EventServer.GisMap.Extensions
{
    public static class ValidatorExtension
    {
        public static void ValidateNotNull(this object value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException("Argument cannot be null: " + name);
            }
        }
    }
}
