namespace VideoOS.Central.ClientControl.Util
{
    /// <summary>
    /// A method without arguments or result, such as one that is invoked on the UI thread.
    /// </summary>
    public delegate void VoidFunctionDelegate();
}
