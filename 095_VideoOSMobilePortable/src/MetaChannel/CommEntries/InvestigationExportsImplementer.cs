using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// Contains exports' IDs for one or more cameras during an investigation.
    /// </summary>
    public class InvestigationExportsImplementer : IInvestigationExports
    {
        #region Private Data

        /// <summary>
        /// Holds the seven wrappers in a fixed order: origin database, database, avi, mkv, jpeg,
        /// png, binary. Code that walks ExportIds sees them in that order, so a new export type has
        /// to be added here as well as in the dictionary.
        /// </summary>
        private List<GetSetWrapper<Guid>> _exportIds;

        /// <summary>
        /// Maps each ExportType to the same wrapper instances that _exportIds holds, so a value
        /// written through either view lands in the one backing property.
        /// </summary>
        private Dictionary<ExportType, GetSetWrapper<Guid>> _exportTypeIds;

        #endregion

        #region IInvestigationExports attributes

        /// <summary>
        /// Gets or sets the id of the export in the origin database format.
        /// </summary>
        /// <value>
        /// The id of the origin database export.
        /// </value>
        public Guid OriginDbExportId { get; set; }

        /// <summary>
        /// Gets or sets the id of the exported videos with the MobileDB format.
        /// </summary>
        /// <value>
        /// The id of the exported MobileDBs.
        /// </value>
        public Guid DbExportId { get; set; }

        /// <summary>
        /// Gets or sets id of the export for avi.
        /// Currently, video can be exported to either avi or mkv, so only one of AviExportId and MkvExportId will have a valid ID. 
        /// Which one it will be is driven by the Media Gateway of the particular client.
        /// </summary>
        /// <value>
        /// The id of the export for avi.
        /// </value>
        public Guid AviExportId { get; set; }

        /// <summary>
        /// Gets or sets the id of the exported mkv video file.  
        /// Currently, video can be exported to either avi or mkv, so only one of AviExportId and MkvExportId will have a valid ID. 
        /// Which one it will be is driven by the Media Gateway of the particular client.
        /// </summary>
        /// <value>
        /// The id of the exported mkv.
        /// </value>
        public Guid MkvExportId { get; set; }

        /// <summary>
        /// Gets or sets the id of the exported Jpeg evidences.
        /// </summary>
        /// <value>
        /// The id of the exported Jpeg evidences.
        /// </value>
        public Guid JpegExportId { get; set; }

        /// <summary>
        /// Gets or sets the id of the exported Png evidences.
        /// </summary>
        /// <value>
        /// The id of the exported Png evidences.
        /// </value>
        public Guid PngExportId { get; set; }

        /// <summary>
        /// Gets or sets the id of the exported binary evidences.
        /// </summary>
        /// <value>
        /// The id of the exported binary evidences.
        /// </value>
        public Guid BinaryExportId { get; set; }

        #endregion

        /// <summary>
        /// Return all the export ids in a list.
        /// </summary>
        /// <value>
        /// All export ids. 
        /// </value>
        public IEnumerable<GetSetWrapper<Guid>> ExportIds => _exportIds;

        /// <summary>
        /// Return all the export ids in a dictionary maps the ExportType to the export id.
        /// </summary>
        /// <value>
        /// All export ids. 
        /// </value>
        public IEnumerable<KeyValuePair<ExportType, GetSetWrapper<Guid>>> ExportTypeIds => _exportTypeIds;

        /// <summary>
        ///     Combination of Getter and Setter methods for <see cref="OriginDbExportId" />.
        /// </summary>
        /// <value>
        ///     The <see cref="GetSetWrapper{T}" /> for the backing <see cref="OriginDbExportId" /> of
        ///     <see cref="Guid" /> type.
        /// </value>
        public GetSetWrapper<Guid> OriginDbExportIdGetSetWrapper { get; private set; }

        /// <summary>
        ///     Combination of Getter and Setter methods for <see cref="DbExportId" />.
        /// </summary>
        /// <value>
        ///     The <see cref="GetSetWrapper{T}" /> for the backing <see cref="DbExportId" /> of <see cref="Guid" /> type.
        /// </value>
        public GetSetWrapper<Guid> DbExportIdGetSetWrapper { get; private set; }

        /// <summary>
        ///     Combination of Getter and Setter methods for <see cref="AviExportId" />.
        /// </summary>
        /// <value>The <see cref="GetSetWrapper{T}" /> for the backing <see cref="AviExportId" /> of <see cref="Guid" /> type.</value>
        public GetSetWrapper<Guid> AviExportIdGetSetWrapper { get; private set; }

        /// <summary>
        ///     Combination of Getter and Setter methods for <see cref="MkvExportId" />.
        /// </summary>
        /// <value>The <see cref="GetSetWrapper{T}" /> for the backing <see cref="MkvExportId" /> of <see cref="Guid" /> type.</value>
        public GetSetWrapper<Guid> MkvExportIdGetSetWrapper { get; private set; }

        /// <summary>
        ///     Combination of Getter and Setter methods for <see cref="JpegExportId" />.
        /// </summary>
        /// <value>
        ///     The <see cref="GetSetWrapper{T}" /> for the backing <see cref="JpegExportId" /> of
        ///     <see cref="Guid"> type.
        ///     </see>
        /// </value>
        public GetSetWrapper<Guid> JpegExportIdGetSetWrapper { get; private set; }

        /// <summary>
        ///     Combination of Getter and Setter methods for <see cref="PngExportId" />.
        /// </summary>
        /// <value>
        ///     The <see cref="GetSetWrapper{T}" /> for the backing <see cref="PngExportId" /> of
        ///     <see cref="Guid"> type. </see>
        /// </value>
        public GetSetWrapper<Guid> PngExportIdGetSetWrapper { get; private set; }

        /// <summary>
        ///     Gets or sets the Getter and Setter for the
        ///     <see cref="BinaryExportId" />.
        /// </summary>
        /// <value>The <see cref="GetSetWrapper{T}" /> for the backing <see cref="BinaryExportId"/> of <see cref="Guid" /> type.</value>
        public GetSetWrapper<Guid> BinaryExportIdGetSetWrapper { get; private set; }

        /// <summary>
        /// Initializer for all constructors.
        /// </summary>
        void InternalInit()
        {
            // Each wrapper reads and writes the public auto-property through closures rather than
            // copying its value, so a later change to OriginDbExportId shows up through the
            // wrapper and the other way round.
            OriginDbExportIdGetSetWrapper = new GetSetWrapper<Guid>
            {
                Getter = () => OriginDbExportId,
                Setter = id =>
                {
                    OriginDbExportId = id;
                }
            };

            DbExportIdGetSetWrapper = new GetSetWrapper<Guid>
            {
                Getter = () => DbExportId,
                Setter = id =>
                {
                    DbExportId = id;
                }
            };

            AviExportIdGetSetWrapper = new GetSetWrapper<Guid>
            {
                Getter = () => AviExportId,
                Setter = id =>
                {
                    AviExportId = id;
                }
            };

            MkvExportIdGetSetWrapper = new GetSetWrapper<Guid>
            {
                Getter = () => MkvExportId,
                Setter = id =>
                {
                    MkvExportId = id;
                }
            };

            JpegExportIdGetSetWrapper = new GetSetWrapper<Guid>
            {
                Getter = () => JpegExportId,
                Setter = id =>
                {
                    JpegExportId = id;
                }
            };

            PngExportIdGetSetWrapper = new GetSetWrapper<Guid>
            {
                Getter = () => PngExportId,
                Setter = id =>
                {
                    PngExportId = id;
                }
            };

            BinaryExportIdGetSetWrapper = new GetSetWrapper<Guid>
            {
                Getter = () => BinaryExportId,
                Setter = id =>
                {
                    BinaryExportId = id;
                }
            };

            // Built only after every wrapper above exists; moving this before them would fill the
            // list with nulls.
            _exportIds = new List<GetSetWrapper<Guid>>
            {
                OriginDbExportIdGetSetWrapper,
                DbExportIdGetSetWrapper,
                AviExportIdGetSetWrapper,
                MkvExportIdGetSetWrapper,
                JpegExportIdGetSetWrapper,
                PngExportIdGetSetWrapper,
                BinaryExportIdGetSetWrapper
            };

            // The collection initializer calls Add, so a repeated ExportType key would throw
            // ArgumentException while the object is being constructed.
            _exportTypeIds = new Dictionary<ExportType, GetSetWrapper<Guid>>()
            {
                { ExportType.OriginDb, OriginDbExportIdGetSetWrapper },
                { ExportType.Db, DbExportIdGetSetWrapper },
                { ExportType.Avi, AviExportIdGetSetWrapper },
                { ExportType.Mkv, MkvExportIdGetSetWrapper },
                { ExportType.Jpeg, JpegExportIdGetSetWrapper },
                { ExportType.Png, PngExportIdGetSetWrapper },
                { ExportType.Binary, BinaryExportIdGetSetWrapper }
            };

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvestigationExportsImplementer"/> class.
        /// </summary>
        public InvestigationExportsImplementer()
        {
            // Both constructors must run InternalInit, because the wrapper properties, ExportIds
            // and ExportTypeIds are all null until it has run.
            InternalInit();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvestigationExportsImplementer"/> class from an implementation of IInvestigationExports interface.
        /// </summary>
        /// <param name="implementer">The implementer.</param>
        public InvestigationExportsImplementer(IInvestigationExports implementer)
        {
            // Runs before InitFrom so the wrappers already exist; since they read the properties
            // live, they report the copied values without any further step.
            InternalInit();
            // A null implementer is passed through, leaves every id at Guid.Empty and does not
            // throw here.
            InitFrom(implementer);
        }

        /// <summary>
        /// Get the export id according to the export type. 
        /// </summary>
        /// <param name="type">Export type. </param>
        /// <returns></returns>
        public Guid GetExportId(ExportType type)
        {
            // Reads the properties directly instead of going through _exportTypeIds. A new
            // ExportType therefore needs a case here as well as a dictionary entry, or it falls
            // through to Guid.Empty.
            switch (type)
            {
                case ExportType.Avi:
                    return AviExportId;
                case ExportType.OriginDb:
                    return OriginDbExportId;
                case ExportType.Db:
                    return DbExportId;
                case ExportType.Mkv:
                    return MkvExportId;
                case ExportType.Jpeg:
                    return JpegExportId;
                case ExportType.Png:
                    return PngExportId;
                case ExportType.Binary:
                    return BinaryExportId;
                default:
                    // Guid.Empty is also the value of an id that was never set, so a caller cannot
                    // tell an unmapped type from an unassigned export.
                    return System.Guid.Empty;
            }

        }

        /// <summary>
        /// Inits from an implementation of IInvestigationExports interface.
        /// </summary>
        /// <param name="implementer">The implementer.</param>
        void InitFrom(IInvestigationExports implementer)
        {
            // Without a source, the ids keep their defaults and the object is still usable.
            if (implementer != null)
            {
                OriginDbExportId = implementer.OriginDbExportId;
                DbExportId = implementer.DbExportId;
                AviExportId = implementer.AviExportId;
                MkvExportId = implementer.MkvExportId;
                JpegExportId = implementer.JpegExportId;
                PngExportId = implementer.PngExportId;
                BinaryExportId = implementer.BinaryExportId;
            }
        }
    }
}
