namespace Calbevia.AxWrapper
{
    /// <summary>
    /// Calbevia Enterprise API Error Handler Delegate Reference
    /// </summary>
    /// <param name="sender">Object Sender</param>
    /// <param name="exception">Exception</param>
    /// <param name="userObject">User State Object</param>
    public delegate void DisposeExceptionHandler(System.IDisposable sender, System.Exception exception, object userObject);

    /// <summary>
    /// Calbevia Enterprise API Error Handler Delegate Reference
    /// </summary>
    /// <param name="sender">Object Sender</param>
    /// <param name="exeption">Exception</param>
    /// <param name="userObject">User State Object</param>
    public delegate void DisposeExceptionHandler<TDisposable, TException, TUserObject>(TDisposable sender, TException exeption, TUserObject userObject)
        where TDisposable : System.IDisposable
        where TException : System.Exception;
}
