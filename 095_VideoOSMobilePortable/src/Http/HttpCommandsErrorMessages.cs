/*
 * Provides fixed HTML error pages for the mobile server's HTTP command handling. Each page is
 * paired with its UTF-8 byte array, encoded once when the static fields initialize.
 */
using VideoOS.Mobile.Portable.Utilities;
using PortableSystem = System;

namespace VideoOS.Mobile.Portable.Http
{
    [ExcludeFromCodeCoverage]
    public static class HttpCommandsErrorMessages
    {
        public static readonly string GETResponce = "<HTML><BODY><p><b>Mobile Server - Bad Method Type - Use POST</b></p></BODY></HTML>";
        /// <summary>
        /// Static readonly fields initialize in declaration order, so each string must stay above
        /// its byte array; otherwise GetBytes would receive a null string and throw during type
        /// initialization.
        /// </summary>
        public static readonly byte[] GETResponceBytes = PortableSystem.Text.Encoding.UTF8.GetBytes(GETResponce);
        public static readonly string ParsingError = "<HTML><BODY><p><b>Mobile Server - Incorrect command format - Check syntax</b></p></BODY></HTML>";
        public static readonly byte[] ParsingErrorBytes = PortableSystem.Text.Encoding.UTF8.GetBytes(ParsingError);
        public static readonly string EmptyrequestError = "<HTML><BODY><p><b>Mobile Server - Incorrect command format - No command extracted</b></p></BODY></HTML>";
        public static readonly byte[] EmptyrequestErrorBytes = PortableSystem.Text.Encoding.UTF8.GetBytes(EmptyrequestError);
    }
}
