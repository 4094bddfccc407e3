using System;

namespace VideoOS.Management.Server.Extensions
{
    /// <summary>
    /// Argument guards of the LPR match list methods and validators (as the driver framework's
    /// development extensions have them).
    /// </summary>
    internal static class ArrayExtensions
    {
        public static void NullCheck(this object objectToCheck)
        {
            if (objectToCheck == null)
            {
                throw new ArgumentException("Argument cannot be null!");
            }
        }
    }
}
