/*
 * Two kinds of security attribute: Device at 0 and Application at 1.
 */
namespace VideoOS.Shared.Security
{
    #region Exposed Enumerated Types

    public enum SecurityAttributeType
    {
        Device,
        Application
    }

    #endregion
}
