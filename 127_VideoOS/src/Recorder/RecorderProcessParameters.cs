namespace VideoOS.Recorder
{
    /// <summary>
    /// Contains process parameters for the Recorder application.
    /// </summary>
    public sealed class RecorderProcessParameters
    {
        /// <summary>
        /// Backing field for RunAsWindow; the accessors add no checks, so false until a caller sets
        /// it.
        /// </summary>
        private bool runAsWindow;
        /// <summary>
        /// Never negative: the InstanceId setter rejects values below zero before storing, and zero
        /// is the default.
        /// </summary>
        private int instanceId;

        /// <summary>
        /// Created lazily by Instance and never reset, so every caller in the process shares the
        /// same options object.
        /// </summary>
        private static RecorderProcessParameters instance;

        /// <summary>
        /// Gets the RecorderProcessParameters singleton instance.
        /// </summary>
        /// <value>The instance.</value>
        public static RecorderProcessParameters Instance
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                // Fast path: once the instance exists, the lock is skipped entirely.
                if (instance != null)
                {
                    return instance;
                }

                // Only the first callers, while the instance is still null, contend for this lock.
                lock (typeof(RecorderProcessParameters))
                {
                    // Checked again inside the lock because another thread may have created the
                    // instance between the first check and taking the lock; without it two
                    // instances could be built and one caller's settings lost.
                    if (instance == null)
                    {
                        instance = new RecorderProcessParameters();
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Gets or sets whether Edge Database should be cleaned.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if the Edge Database should be cleaned; otherwise, <see langword="false"/>.
        /// </value>
        public bool CleanLogs { get; set; }

        /// <summary>
        /// Gets or sets whether the recorder should run as a window instead of a service.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if the recorder should run as a window; otherwise, <see langword="false"/>.
        /// </value>
        public bool RunAsWindow
        {
            get
            {
                return runAsWindow;
            }

            set
            {
                runAsWindow = value;
            }
        }

        /// <summary>
        /// Gets or sets the InstanceId.
        /// </summary>
        public int InstanceId
        {
            get
            {
                return instanceId;
            }

            // Zero is accepted; only negative identifiers are rejected, and a rejected value
            // leaves the previous one unchanged.
            set
            {
                if (value < 0)
                {
                    throw new System.ArgumentOutOfRangeException(nameof(value), "Value must be greater or equal to zero.");
                }

                instanceId = value;
            }
        }

        /// <summary>
        /// Private so that Instance is the only way to obtain an object.
        /// </summary>
        private RecorderProcessParameters()
        {
        }
    }
}
