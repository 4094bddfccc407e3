/*
 * Collection of MatrixView items over the dataset's Matrix table, built on CollectionBase.
 */
using System;
using System.Collections;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    public class MatrixViews : CollectionBase
    {
        public MatrixViews(ConfigurationManager  manager) : base(manager, manager.Dataset.Matrix)
        {
        }

        public new MatrixView this [Guid id] 
        {
            get 
            {
                // Returns null both for an unknown id and for an item that is not a MatrixView.
                return base[id] as MatrixView;
            }
        }

        public MatrixView Add(Guid matrixId, string name, string description, string address, int port, string password)
        {
            // Creates the row with the ID as a string and the current UTC time, then goes through
            // the base Add, so the new view is keyed and marked as a change. Joining automatic
            // groups is skipped because no groups are passed to the base.
            return Add(_configurationManager.Dataset.Matrix.AddMatrixRow(matrixId.ToString() ,name, description, address, port, password, DateTime.UtcNow)) as MatrixView;
        }

        /// <summary>
        /// Create a new MatrixView from ConfigurationDataSet.MatrixRow
        /// </summary>
        protected override IConfigurationItem GetInstance ( DataRow row )
        {
            return new MatrixView ( _configurationManager , row as ConfigurationDataSet.MatrixRow ) ;
        }
    }
}
