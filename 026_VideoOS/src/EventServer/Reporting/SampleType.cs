
namespace VideoOS.EventServer.Reporting
{
    /// <summary>
    /// The members take their values from their order, so Minute is 0 and Month is 1. Inserting or
    /// reordering members changes the values already stored or sent.
    /// </summary>
    public enum SampleType
    {
        Minute,

        Month
    }
}
