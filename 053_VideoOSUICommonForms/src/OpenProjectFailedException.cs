/*
 * Marker exception whose type alone signals that opening a project failed.
 */
using System;

namespace VideoOS.UI.Common.Forms
{
    internal class OpenProjectFailedException : Exception
    {
        public OpenProjectFailedException()
        {
        }
    }
}
