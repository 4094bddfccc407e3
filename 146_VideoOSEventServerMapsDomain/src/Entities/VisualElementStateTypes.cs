/*
 * Five fixed GUIDs for the states a visual element can be in: ok, error, warning, disabled and
 * unknown. Each is exposed by a read-only static property over a private field that is never
 * reassigned.
 */
using System;

namespace VideoOS.EventServer.Maps.Domain.Entities
{
    public static class VisualElementStateTypes
    {
        /// <summary>
        /// Guid parsing ignores letter case, so mixed case in these strings does not change the
        /// values. Unlike VisualElementObjectTypes.All, there is no collection of all states.
        /// </summary>
        private static Guid _ok = new Guid("8F889129-4002-49BE-9A35-34B4A9AFD465");
        private static Guid _error = new Guid("D2ED62FC-34F4-4b3f-BEF8-1B3E55AC879A");
        private static Guid _warning = new Guid("CE718D04-7E4B-4183-9BD1-204923D48C29");
        private static Guid _disabled = new Guid("28606AF3-8E94-4103-B4D1-390F38D97EF0");
        private static Guid _unknown = new Guid("1BD9473C-40FD-48ec-9391-395756C0F130");

        public static Guid Ok
        {
            get
            {
                return _ok;
            }
        }

        public static Guid Error
        {
            get
            {
                return _error;
            }
        }
        public static Guid Warning
        {
            get
            {
                return _warning;
            }
        }
        public static Guid Disabled
        {
            get
            {
                return _disabled;
            }
        }
        public static Guid Unknown
        {
            get
            {
                return _unknown;
            }
        }
    }
}
