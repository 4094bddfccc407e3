#pragma warning disable 1591
namespace VideoOS.Management.Common
{
    #region All Privacy enumerators
    /// <summary>
    /// This Privacy Masking parts are regarded as a part of the Device.
    /// Hence a device consists of several kinds of elements, each extracted into own base class
    /// </summary>
    public enum MaskType
    {
        /// <summary>
        /// Value 0, so it is the default mask type.
        /// </summary>
        Solid,
        Blurring,
    }
    #endregion
}
#pragma warning restore
