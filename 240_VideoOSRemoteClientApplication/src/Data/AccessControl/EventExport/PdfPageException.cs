/*
 * Exception that PageHelper.GetPage raises when asked for a page number outside the range from 1
 * to the page count. It is a standard serializable exception whose GetObjectData override only
 * calls the base class.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    [Serializable]
    public class PdfPageException : Exception
    {
        public PdfPageException() { }
        public PdfPageException(string message) : base(message) { }
        public PdfPageException(string message, Exception inner) : base(message, inner) { }
        protected PdfPageException(
            SerializationInfo info,
            StreamingContext context) : base(info, context) { }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
