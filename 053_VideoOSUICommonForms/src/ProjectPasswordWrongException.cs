/*
 * Marker exception whose type alone signals a wrong project password.
 */
using System;

namespace VideoOS.UI.Common.Forms
{
    internal class ProjectPasswordWrongException : Exception
    {
        public ProjectPasswordWrongException()
        {
        }
    }
}
