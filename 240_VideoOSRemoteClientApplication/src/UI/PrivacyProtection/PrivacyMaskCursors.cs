/*
 * Loads two custom mouse cursors from .cur files embedded as application resources, each built
 * once by a static field initializer.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;

namespace VideoOS.RemoteClient.Application.UI.PrivacyProtection
{
    public static class PrivacyMaskCursors
    {
        static Cursor LoadCursor(string resourceUri)
        {
           // The using block disposes the resource stream once the Cursor has been constructed
           // from it.
           using (var stream = System.Windows.Application.GetResourceStream(new Uri(resourceUri, UriKind.Absolute)).Stream)
           {
               return new Cursor(stream);
           }
        }

        #region ADD

        private const string AddCursorResourceUri = "pack://application:,,,/VideoOS.RemoteClient.Application;component/UI/PrivacyProtection/resources/add_cursor_32x32.cur";
        /// <summary>
        /// The initializers run when the class is first used, so a missing resource shows up then
        /// as a type-initialization failure.
        /// </summary>
        public static readonly Cursor Add = LoadCursor(AddCursorResourceUri);
        #endregion ADD

        #region SUBTRACT
        private const string SubtractCursorResourceUri = "pack://application:,,,/VideoOS.RemoteClient.Application;component/UI/PrivacyProtection/resources/subtract_cursor_32x32.cur";
        public static readonly Cursor Subtract = LoadCursor(SubtractCursorResourceUri);
        #endregion SUBTRACT
    }
}
