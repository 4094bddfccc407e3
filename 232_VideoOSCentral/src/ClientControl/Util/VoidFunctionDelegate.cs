namespace VideoOS.Central.ClientControl.Util
{
    /// <summary>
    /// A method without arguments or result, such as one that is invoked on the UI thread.
    /// </summary>
    public delegate void VoidFunctionDelegate();

    /// <summary>
    /// A method without arguments that tells whether it did its work.
    /// </summary>
    public delegate bool BoolFunctionDelegate();

    /// <summary>
    /// A panel's handler of a status content reply, as it is invoked on the UI thread.
    /// </summary>
    public delegate void StatusContentHandlerDelegate(VideoOS.Central.Shared.Command.StatusContentResponse scr);
}
