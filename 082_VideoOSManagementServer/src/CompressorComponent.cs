using System;

using System.Collections.Generic;
using System.Data;

using VideoOS.Utilities.Database;


namespace VideoOS.Management.Server
{
    /// <summary>
    /// Contains SQL methods for CompressorComponent.
    /// </summary>
    internal sealed class CompressorComponent : GeminiResourceComponent, ICompressorComponent
    {
        #region Compressors methods

        /// <summary>
        /// Object keeps column order from query responses to dataset.
        /// It is assumed that callers passes columns in this particular order
        /// and calling methods later can rely on this
        /// </summary>
        static class CompressorColumns
        {
            static DatabaseColumnBinder Handler = new DatabaseColumnBinder("Handler");
            static DatabaseColumnBinder IDCodec = new DatabaseColumnBinder("IDCodec");
            static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            static DatabaseColumnBinder Flags = new DatabaseColumnBinder("Flags");
            static DatabaseColumnBinder Quality = new DatabaseColumnBinder("Quality");
            static DatabaseColumnBinder DataRate = new DatabaseColumnBinder("DataRate");
            static DatabaseColumnBinder KeyFrames = new DatabaseColumnBinder("KeyFrames");
            static DatabaseColumnBinder Configdata = new DatabaseColumnBinder("ConfigData");
            
            public static Compressors Bind(DatabaseDataReader reader)
            {
                // IdCodec must hold GUID text; a null value with false passed, or text that is not
                // a GUID, makes the Guid constructor throw.
                return new Compressors(){
                    LastModified = LastModified.GetDateTime(reader),
                    IdCodec = new Guid(IDCodec.GetString(reader, false)),
                    Handler = Handler.GetInt32(reader),
                    Flags = Flags.GetInt32(reader),
                    Quality = Quality.GetInt32(reader),
                    DataRate = DataRate.GetInt32(reader),
                    KeyFrames = KeyFrames.GetInt32(reader),
                    ConfigData = Configdata.GetBinary(reader, true)};
            }
        }

        
        /// <summary>
        /// Remove a Compressors from the table.
        /// </summary>
        /// <param name="handler">The handler for the specific Compressor.</param>
        public void DeleteCompressor(long handler)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("delete_compressor");
                    // Handler is bound as a long, while Bind reads it back with GetInt32.
                    BindLong("@handler", handler);

                    ExecuteNonQuery();
                }
            );
        }

        /// <summary>
        /// Query a Compressors based on parameter <see cref="handler"/>.
        /// </summary>
        /// <param name="handler">The handler for the specific Compressor.</param>
        /// <returns>A <see cref="Compressors"/> instance.</returns>
        public Compressors QueryCompressor(long handler)
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("query_compressor");
                    BindLong("@handler", handler);

                    DatabaseDataReader reader = ExecuteReader();
                    // Unlike the other single-item queries, a missing handler returns null instead
                    // of throwing.
                    Compressors result = null;
                    if (reader.Read())
                    {
                        result = CompressorColumns.Bind(reader);
                    }
                    if (reader.NextResult())
                    {
                        // extra result sets may exist if the stored proc is not written correctly
                        throw new DatabaseConfigExtraRowsException();
                    }
                    return result;
                }
            );
        }

        /// <summary>
        /// Query all Compressors.
        /// </summary>
        /// <returns>A <see cref="Compressors"/> array instance.</returns>
        public Compressors[] QueryCompressors()
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("query_all_compressor");
                    DatabaseDataReader reader = ExecuteReader();

                    // Read Compressors
                    List<Compressors> list = new List<Compressors>();
                    while (reader.Read())
                    {
                        list.Add(CompressorColumns.Bind(reader));
                    }
                    // There is no check for extra result sets here, so this query does not fail if
                    // more are returned.
                    return (list.ToArray());
                }
            );
        }

        /// <summary>
        /// Update a new Compressors.
        /// </summary>
        /// <param name="handler">The handler for the specific Compressor.</param>
        /// <param name="idCodec">Identification id for a compressor setting.</param>
        /// <param name="flags">Compressor flag.</param>
        /// <param name="quality">Compressor quality.</param>
        /// <param name="keyFrames">If it is Keyframe.</param>
        /// <param name="dataRate">Compressor dataRate.</param>
        /// <param name="configData">Compressor Configuration.</param>
        public void UpdateCompressor(long handler, Guid idCodec, int flags, int quality, int keyFrames, int dataRate, byte[] configData)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("update_compressor");
                    BindLong("@handler", handler);
                    BindGuid("@idCodec", idCodec);
                    BindInt("@flags", flags);
                    BindInt("@quality", quality);
                    BindInt("@keyFrames", keyFrames);
                    BindInt("@dataRate", dataRate);
                    // The parameter name is lowercase configdata, while the column read back is
                    // ConfigData.
                    BindByteArray("@configdata", configData, false);
                    ExecuteNonQuery();
                }
            );
        }
        #endregion
    }
}
