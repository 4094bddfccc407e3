using System;

namespace VideoOS.WebService.Common;

/// <summary>
/// An exeception handler, that handles webservice exceptions.
/// </summary>
public interface IWebServiceManagerExceptionHandler
{
    /// <summary>
    /// Implement this method to define, how exception should be handled, and determine, if the exception can be ignored or rethrown.
    /// </summary>
    /// <returns>Return false, if adapter should swallow exception, return true otherwise</returns>
    bool HandleException(Exception ex);
}
