namespace VideoOS.RemoteClient.Application
{
    /// <summary>
    /// Shared fixed values. The selection border thickness is unscaled, so callers apply DPI
    /// scaling themselves.
    /// </summary>
    internal class Constants
    {
        private const int _selectionBorderThickness = 2;

        internal const string OidcClientId = "VmsClient";

        internal const string OidcGrantValidatorClientId = "GrantValidatorClient";

        /// <summary>
        /// Gets the thickness (pixels) of borders used to visually distinguish selected views and cameras.
        /// This is the base value before any DPI scaling is applied.
        /// </summary>
        internal static int SelectionBorderThickness => _selectionBorderThickness;

        internal const string FormatTwoDigitsPattern = "D2"; // e.g. new DateTime(2021,1,1).Month.ToString(Constants.FormatTwoDigitsPattern) -> "01"
    }
}
