/*
 * Helpers around Exception.HResult: SetHresultException is an exception created with a given
 * HResult, and GetHresultException wraps an existing exception and reads its HResult back.
 */
using System;
using System.Reflection;

namespace VideoOS.Mobile.Utilities
{
    public class ExceptionHelper
    {
    }

    /// <summary>
    /// The message comes from the parameterless base constructor; only HResult is set.
    /// </summary>
    public class SetHresultException : Exception
    {
        public SetHresultException(int hresult)
        {
            HResult = hresult;
        }
    }

    public class GetHresultException
    {
        public Exception Inner
        {
            get { return _base; }
        }

        /// <summary>
        /// Reads Exception.HResult through reflection as an instance property, public or not; any
        /// failure, including a null exception, yields 0.
        /// </summary>
        public int GetHresult
        {
            get
            {
                int hResult = 0;

                try
                {
                    // If no matching property is found, pi is null and the call below throws,
                    // which the empty catch turns into 0.
                    var pi = typeof(Exception).GetProperty("HResult",
                                                           BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                                           BindingFlags.GetProperty);

                    hResult = (int) pi.GetValue(_base, null);
                }
                catch (Exception)
                {
                }                

                return hResult;
            }
        }
        
        /// <summary>
        /// Stores the exception exactly as given, null included; Inner returns the same instance.
        /// </summary>
        public GetHresultException(Exception exception)
        {
            _base = exception;
        }

        private readonly Exception _base;

    }
}
