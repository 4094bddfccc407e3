using System;

namespace NmMediaProcessing
{
    /// <summary>
    /// The media engine's error, as its managed callers catch it (the smart search of the recording
    /// server (221) around a motion query). The stand-in engine reports failures by its results and
    /// raises none.
    /// </summary>
    [Serializable]
    public class Error : Exception
    {
        public Error(string message)
            : base(message)
        {
        }
    }
}
