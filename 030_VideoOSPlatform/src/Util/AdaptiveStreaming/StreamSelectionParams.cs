namespace VideoOS.Platform.Util.AdaptiveStreaming
{
    /// <summary>
    /// Class to help setting surveillance stream parameters
    /// </summary>
    internal class StreamSelectionParams : IStreamSelectionParams
    {
        private StreamSelectionType _streamSelectionType;
        /// <summary>
        /// Defaults to 1920x1080 until SetStreamAdaptiveResolution is called.
        /// </summary>
        private int _width = 1920;
        private int _height = 1080;

        /// <summary>
        /// Create a new <see cref="StreamSelectionParams"/> object
        /// </summary>
        public StreamSelectionParams()
        {
            // Changed starts false, and setting it false is left to the caller.
            Changed = false;
        }

        /// <summary>
        /// StreamSelectionType property
        /// </summary>
        public StreamSelectionType StreamSelectionType
        {
            get { return _streamSelectionType; }
            set 
            { 
                var old = _streamSelectionType;
                _streamSelectionType = value;
                // Setting the same type again leaves Changed as it was.
                if (old != _streamSelectionType)
                    Changed = true;
            }
        }

        /// <summary>
        /// Set width and height for adaptive stream.
        /// Used when <see cref="StreamSelectionType"/> is <see cref="StreamSelectionType.AdaptiveToResolution"/>
        /// </summary>
        /// <param name="width">Width in pixels</param>
        /// <param name="height">Height in pixels</param>
        public void SetStreamAdaptiveResolution(int width, int height)
        {
            _width = width;
            _height = height;

            // A new size counts as a change only in AdaptiveToResolution mode; otherwise it is
            // kept silently for later.
            if (_streamSelectionType == StreamSelectionType.AdaptiveToResolution)
                Changed = true;
        }

        /// <summary>
        /// Get width and height for adaptive stream
        /// </summary>
        /// <param name="width">Output for width</param>
        /// <param name="height">Output for height</param>
        public void GetStreamAdaptiveResolution(out int width, out int height)
        {
            width = _width;
            height = _height;
        }

        /// <summary>
        /// Whether any parameters have been changed
        /// </summary>
        public bool Changed { get; set; }
    }
}
