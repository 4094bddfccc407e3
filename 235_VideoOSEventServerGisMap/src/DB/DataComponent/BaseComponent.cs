/*
 * Gives map data components a shared base. Each constructor stores a service container for
 * subclasses and chooses how the base is built: with no arguments, or with the caller's connection
 * and transaction. A nested helper turns the current row of a data reader into a BrowseMap with
 * Id, Name and Note.
 */
namespace VideoOS.EventServer.GisMap.DB.DataComponent
{
    using System.Data;
    using System.Data.SqlClient;
    using BusinessObjects;
    #region PortedCode
    using BusinessObjects.Expressions;
    #endregion
    using BusinessObjects.Maps;
    using DataAccessFramework;

    public class BaseComponent : SqlPropertyComponent
    {
        private IServiceContainer _serviceContainer;

        #region Constructor
        public BaseComponent(IServiceContainer serviceContainer)
        {
            _serviceContainer = serviceContainer;
        }

        public BaseComponent(IServiceContainer serviceContainer, SqlConnection connection, SqlTransaction transaction) 
            : base(connection, transaction)
        {
            _serviceContainer = serviceContainer;
        }
        #endregion

        protected IServiceContainer ServiceContainer
        {
            get { return _serviceContainer; }
        }

        protected static class BrowseMapColumns
        {
            private static SqlColumnBinder Id = new SqlColumnBinder("Id");

            private static SqlColumnBinder Name = new SqlColumnBinder("Name");

            private static SqlColumnBinder Note = new SqlColumnBinder("Note");

            /// <summary>
            /// Reads only the current row, so the caller must already have advanced the reader. The
            /// column binders are static and shared by every call.
            /// </summary>
            public static IBrowseMap Bind(SqlDataReader reader)
            {
                var mapId = Id.GetUniqueIdentifier(reader);
                var mapName = Name.GetString(reader, true);
                var mapNote = Note.GetString(reader, true);

                var map = new BrowseMap
                {
                    Id = mapId,
                    Name = mapName,
                    Note = mapNote
                };

                return map;
            }
        }
    }
}
