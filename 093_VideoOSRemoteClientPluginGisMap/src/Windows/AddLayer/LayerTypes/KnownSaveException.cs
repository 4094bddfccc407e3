/*
 * Carries a message already translated for display, thrown by the shape-file copy step for known
 * file problems.
 */
using System;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer.LayerTypes
{
    [Serializable]
    internal class KnownSaveException : Exception
    {
        internal string TranslatedErrorMessage { get; private set; }

        public KnownSaveException(string translatedErrorMessage) : base(translatedErrorMessage)
        {
            this.TranslatedErrorMessage = translatedErrorMessage;
        }
    }
}
