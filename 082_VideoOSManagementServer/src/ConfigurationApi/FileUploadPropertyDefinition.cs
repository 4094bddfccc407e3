/*
 * Creates the property descriptors for a chunked file upload: transfer id, chunk data, chunk
 * offset, total size, checksum and storage id. Every descriptor is settable. Names come from
 * nameof on the upload types, except "TransferId" and "Checksum", which are literals, so renaming
 * those types' members changes the wire names of the others. Numeric values are formatted with the
 * invariant culture, so their text does not depend on the server's regional settings.
 */
using System;
using System.Globalization;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal static class FileUploadPropertyDefinition
    {
        /// <summary>
        /// The Guid is labelled as a String type. Only this descriptor uses Summary importance, and
        /// it sets no SortKey, ItemReference or ServerValidation, so those keep the Property
        /// defaults.
        /// </summary>
        public static ConfigurationAPI.Property TransferIdProperty(Guid id)
        {
            return new ConfigurationAPI.Property("TransferId", id.GetValue())
            {
                ValueType = "String",
                DisplayName = ConfigurationApiResources.PropertyUploadFileTransferId,
                TranslationId = "PropertyUploadFileTransferId",
                ToolTipTranslationId = "PropertyUploadFileTransferIdToolTip",
                IsSettable = true,
                UIImportance = ConfigurationAPI.UIImportance.Summary
            };
        }

        public static ConfigurationAPI.Property ChunkDataProperty(string data)
        {
            // The chunk payload is passed through as a string without conversion.
            return new ConfigurationAPI.Property(nameof(FileUploadChunk.ChunkData), data)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyUploadFileChunkData,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyUploadFileChunkData",
                ToolTipTranslationId = "PropertyUploadFileChunkDataTooltip",
                UIImportance = ConfigurationAPI.UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// The offset is formatted with the invariant culture, so for example 4096 becomes "4096".
        /// </summary>
        public static ConfigurationAPI.Property ChunkOffsetProperty(int value)
        {
            return new ConfigurationAPI.Property(nameof(FileUploadChunk.Offset), value.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Int",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyUploadFileChunkOffset,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyUploadFileChunkOffset",
                ToolTipTranslationId = "PropertyUploadFileChunkOffsetToolTip",
                UIImportance = ConfigurationAPI.UIImportance.Default,
                SortKey = 100
            };
        }

        public static ConfigurationAPI.Property FileSizeProperty(long value)
        {
            // The long size is written in full under the same Int type label as the offset. For
            // example, 5000000000 becomes "5000000000".
            return new ConfigurationAPI.Property(nameof(FileUploadBeginTransferStatusResponse.Size), value.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Int",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyUploadFileSize,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyUploadFileSize",
                ToolTipTranslationId = "PropertyUploadFileSizeToolTip",
                UIImportance = ConfigurationAPI.UIImportance.Default,
                SortKey = 100
            };
        }

        public static ConfigurationAPI.Property FileChecksumProperty(string data)
        {
            // The checksum uses a literal name rather than nameof, so no type member drives it.
            return new ConfigurationAPI.Property("Checksum", data)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyUploadFileChecksum,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyUploadFileChecksum",
                ToolTipTranslationId = "PropertyUploadFileChecksumToolTip",
                UIImportance = ConfigurationAPI.UIImportance.Default,
                SortKey = 100
            };
        }

        public static ConfigurationAPI.Property FileStorageIdProperty(string data)
        {
            // The storage id string is passed through unchanged.
            return new ConfigurationAPI.Property(nameof(FileUploadCompleteStatusResponse.StorageId), data)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyUploadFileStorageId,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyUploadFileStorageId",
                ToolTipTranslationId = "PropertyUploadFileStorageIdToolTip",
                UIImportance = ConfigurationAPI.UIImportance.Default,
                SortKey = 100
            };
        }
    }
}
