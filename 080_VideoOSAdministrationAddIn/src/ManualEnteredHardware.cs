namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// A hardware that the user entered by hand in the hardware detection wizard. This version of the
    /// wizard keeps the list of them but neither adds to it nor reads it.
    /// </summary>
    internal class ManualEnteredHardware
    {
    }
}
