using System;

namespace VideoOS.Mobile.Helpers
{
    /// <summary>
    /// The application id that the mobile server's HTTP.sys certificate bindings are recorded with, which marks
    /// a binding as the mobile server's own.
    /// </summary>
    public static class WellKnownAppIds
    {
        public static readonly Guid MobileServerApiService = new Guid("5A3F6B8E-2C47-4D1A-9E0B-7F1C3D9A6E24");
    }
}
