/*
 * Converts database values to nullable booleans, treating DBNull as null.
 */
namespace VideoOS.Administration.AddIn
{
    using System;

    public static class Extensions
    {
        public static Boolean? AsNullableBool(this Object value)
        {
            if (Convert.IsDBNull(value))
                return null;

            // Unboxing cast that throws unless value is null or a boxed Boolean.
            return (Boolean?)value;
        }
    }
}
