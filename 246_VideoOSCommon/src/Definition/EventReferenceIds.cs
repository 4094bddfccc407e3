namespace VideoOS.Common.Definition {
    using System;

    /// <summary>
    ///   Reference ids for input events.
    /// </summary>
    public static class EventReferenceIds {

        /// <summary>
        ///   Reference id for a rising input signal.
        /// </summary>
        public static readonly Guid InputRising = new Guid("836CA458-A833-4742-8EE0-64B2380984BD");

        /// <summary>
        ///   Reference id for a falling input signal.
        /// </summary>
        public static readonly Guid InputFalling = new Guid("8666E3DC-57A7-4F38-9611-51D774EE7358");
    }
}
