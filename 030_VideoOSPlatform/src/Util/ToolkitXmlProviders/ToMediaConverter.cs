using System;

namespace VideoOS.Platform.Util.ToolkitXmlProviders
{
    /// <summary>
    /// Helper class to convert <see cref="Item"/>/<see cref="FQID"/>/<see cref="Guid"/> to string MediaProcessing specific equivalent.
    /// </summary>
    public static class ToMediaConverter
    {
        /// <summary>
        /// Converts <see cref="Item"/> to media type string.
        /// </summary>
        /// <param name="item"><see cref="Item"/> to be converted.</param>
        /// <returns>String representation of media type enum.</returns>
        public static string ToMedia(this Item item)
        {
            return ToMedia(item.FQID);
        }

        /// <summary>
        /// Converts <see cref="FQID"/> to media type string.
        /// </summary>
        /// <param name="fqid"><see cref="FQID"/> to be converted.</param>
        /// <returns>String representation of media type enum.</returns>
        public static string ToMedia(this FQID fqid)
        {
            return ToMedia(fqid.Kind);
        }

        /// <summary>
        /// Converts <see cref="Guid"/> to media type string.
        /// </summary>
        /// <param name="kind"><see cref="Guid"/> Kind to be converted.</param>
        /// <returns>String representation of media type enum.</returns>
        public static string ToMedia(this Guid kind)
        {
            if (kind == Kind.Camera)
            {
                return "VIDEO";
            }
            if (kind == Kind.Microphone || kind == Kind.Speaker)
            {
                return "AUDIO";
            }
            if (kind == Kind.Metadata)
            {
                return "METADATA";
            }

            throw new DRARIVELException("Toolkit: Unknown media type");
        }
    }
}
