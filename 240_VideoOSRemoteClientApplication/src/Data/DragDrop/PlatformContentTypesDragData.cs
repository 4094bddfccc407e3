using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.Data.DragDrop
{
    /// <summary>
    /// This class holds information about platform content types needed for DragDrop between clients
    /// </summary>
    [Serializable]
    public class PlatformContentTypesDragData : DragDataBase
    {

        /// <summary>
        /// Properties are a free-form key/value list, so new property names travel without any
        /// change to the JSON format.
        /// </summary>
        [Serializable]
        public class ContentType
        {
            /// <summary>
            /// Property values belong to a specific platform content type is stored here
            /// </summary>
            [Serializable]
            public class ContentTypeProperty
            {
                /// <summary>
                /// This property shows with the property name
                /// </summary>
                public string Key { get; set; }

                /// <summary>
                /// This is the value which corresponds with the key
                /// </summary>
                public string Value { get; set; }
            }

            /// <summary>
            /// Holds the id of the content type
            /// </summary>
            public string Id { get; set; }

            /// <summary>
            /// Properties are stored here for this content type
            /// </summary>
            public List<ContentTypeProperty> Properties { get; set; } = new List<ContentTypeProperty>();
        }

        /// <summary>
        /// Overriding with a default puts the type name into every serialized instance, which is
        /// what Deserialize uses to pick this class.
        /// </summary>
        public override string DragDataTypeName { get; set; } = "PlatformContentTypesDragData";

        /// <summary>
        /// Source platform content types are stored here.
        /// </summary>
        public List<ContentType> ContentTypes { get; set; } = new List<ContentType>();

        /// <summary>
        /// True: Dropping is allowed when the target platform is in non-setup mode.
        /// False: Dropping is not allowed when the target platform is in non-setup mode.
        /// </summary>
        public bool AllowDropInNonSetupMode { get; set; } = true;
    }
}
