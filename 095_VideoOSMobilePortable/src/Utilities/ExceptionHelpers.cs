/*
 * Exception helpers built around HResult: one exception type is created with a given HResult, and
 * a wrapper reads the HResult of any exception through reflection.
 */
using System;
using System.Reflection;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.Portable.Utilities
{
    public class SetHresultException : Exception
    {
        public SetHresultException(int hresult) : base()
        {
            // HResult is set in the constructor body because none of Exception's constructors
            // takes an HResult.
            this.HResult = hresult;
        }
    }

    public class GetHresultException
    {
        private readonly Exception _base;

        public Exception Inner
        {
            get
            {
                return _base;
            }
        }

        public int GetHresult
        {
            get
            {
                // Any failure in the lookup, such as a missing property or a null wrapped
                // exception, is swallowed and leaves the result at 0.
                int result = 0;

                try
                {
                    PropertyInfo propertyInfo = typeof(Exception).GetRuntimeProperty("HResult");
                    // The value is read only when the getter is an instance getter, whatever its
                    // visibility; a static getter leaves the result at 0.
                    if (!propertyInfo.GetMethod.IsStatic)
                    {
                        result = (int)propertyInfo.GetValue(_base);
                    }
                }
                catch (Exception) { }
                return result;
            }
        }

        public GetHresultException(Exception exception)
        {
            _base = exception;
        }
    }
}
