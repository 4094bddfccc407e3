/*
 * Holds fixed Guid values for the states a visual element can show: Ok, Error, Warning, Disabled
 * and Unknown. The status elements assign these to State and compare child states against them
 * with Equals.
 */
using System;


namespace VideoOS.Event.Server.Map.Data
{
    public static class VisualElementStateTypes
    {
        /// <summary>
        /// Exposed only through getter properties, so the values stay constant.
        /// </summary>
        private static Guid _ok = new Guid("8f889129-4002-49be-9a35-34b4a9afd465");
        public static Guid Ok
        {
            get => _ok;
        }

        private static Guid _error = new Guid("d2ed62fc-34f4-4b3f-bef8-1b3e55ac879a");
        public static Guid Error
        {
            get => _error;
        }

        private static Guid _warning = new Guid("ce718d04-7e4b-4183-9bd1-204923d48c29");
        public static Guid Warning
        {
            get => _warning;
        }

        private static Guid _disabled = new Guid("28606af3-8e94-4103-b4d1-390f38d97ef0");
        public static Guid Disabled
        {
            get => _disabled;
        }

        private static Guid _unknown = new Guid("1bd9473c-40fd-48ec-9391-395756c0f130");
        public static Guid Unknown
        {
            get => _unknown;
        }
    }
}
