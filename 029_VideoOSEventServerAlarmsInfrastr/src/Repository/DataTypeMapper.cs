using System.Collections.Generic;
using System.Data;
using System;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository
{
    /// <summary>
    /// Maps XSD datatypes to Microsoft SQL server datatypes
    /// </summary>
    public class DataTypeMapper
    {
        /// <summary>
        /// Dictionary to maps an xsd type name to a Microsoft SQL server type code
        /// </summary>
        private readonly Dictionary<string, SqlDbType> _xsdToSqlDbMap = new Dictionary<string, SqlDbType>();

        /// <summary>
        /// Dictionary to maps a Microsoft SQL server type code to TSQL type
        /// </summary>
        private readonly Dictionary<SqlDbType, string> _sqlDbToTsqlMap = new Dictionary<SqlDbType, string>();

        /// <summary>
        /// Constructor
        /// </summary>
        public DataTypeMapper()
        {
            //
            // XSD to SQL database datatype mapping
            //
            #region XSD to SQL server datatype mapping

            _xsdToSqlDbMap.Add("xs:string", SqlDbType.VarChar);
            // Keys are matched exactly, since the dictionary uses the default ordinal comparer, so
            // "xs:dateTime" in camel case would not be found here.
            _xsdToSqlDbMap.Add("xs:normalizedString", SqlDbType.VarChar);
            _xsdToSqlDbMap.Add("xs:token", SqlDbType.VarChar);
            _xsdToSqlDbMap.Add("xs:nmtoken", SqlDbType.VarChar);
            _xsdToSqlDbMap.Add("xs:date", SqlDbType.Date);
            _xsdToSqlDbMap.Add("xs:time", SqlDbType.Time);
            _xsdToSqlDbMap.Add("xs:datetime", SqlDbType.DateTime);
            _xsdToSqlDbMap.Add("xs:duration", SqlDbType.VarChar);
            _xsdToSqlDbMap.Add("xs:byte", SqlDbType.TinyInt);
            // xs:decimal is stored as money, so values beyond money's range or with more than four
            // decimal places cannot be kept exactly.
            _xsdToSqlDbMap.Add("xs:decimal", SqlDbType.Money);
            _xsdToSqlDbMap.Add("xs:int", SqlDbType.Int);
            _xsdToSqlDbMap.Add("xs:integer", SqlDbType.Int);
            _xsdToSqlDbMap.Add("xs:long", SqlDbType.BigInt);
            _xsdToSqlDbMap.Add("xs:negativeinteger", SqlDbType.Int);
            _xsdToSqlDbMap.Add("xs:nonnegativeinteger", SqlDbType.Int);
            _xsdToSqlDbMap.Add("xs:nonpositiveinteger", SqlDbType.Int);
            _xsdToSqlDbMap.Add("xs:positiveinteger", SqlDbType.Int);
            _xsdToSqlDbMap.Add("xs:short", SqlDbType.SmallInt);
            _xsdToSqlDbMap.Add("xs:unsignedlong", SqlDbType.BigInt);
            // Unsigned types share the signed column of the same width, so values above the signed
            // maximum, such as 3000000000 for xs:unsignedint, do not fit.
            _xsdToSqlDbMap.Add("xs:unsignedint", SqlDbType.Int);
            _xsdToSqlDbMap.Add("xs:unsignedshort", SqlDbType.SmallInt);
            _xsdToSqlDbMap.Add("xs:unsignedbyte", SqlDbType.TinyInt);
            // Booleans are stored as tinyint, so readers must treat the column as 0 or 1 rather
            // than as a bit.
            _xsdToSqlDbMap.Add("xs:boolean", SqlDbType.TinyInt);
            _xsdToSqlDbMap.Add("xs:base64binary", SqlDbType.VarBinary);
            _xsdToSqlDbMap.Add("xs:hexbinary", SqlDbType.VarBinary);
            _xsdToSqlDbMap.Add("xs:anyuri", SqlDbType.VarChar);
            _xsdToSqlDbMap.Add("xs:double", SqlDbType.Float);
            _xsdToSqlDbMap.Add("xs:float", SqlDbType.Real);

            // Fallback key for values whose schema type is not known; stored as text.
            _xsdToSqlDbMap.Add("xs:unknown", SqlDbType.VarChar);

            // Bare SQL type names are accepted as well, so a caller may pass either an xsd name or
            // a SqlDbType name.
            _xsdToSqlDbMap.Add("NVarChar", SqlDbType.NVarChar);
            _xsdToSqlDbMap.Add("VarChar", SqlDbType.VarChar);
            _xsdToSqlDbMap.Add("Date", SqlDbType.Date);
            _xsdToSqlDbMap.Add("Time", SqlDbType.Time);
            _xsdToSqlDbMap.Add("DateTime", SqlDbType.DateTime);
            _xsdToSqlDbMap.Add("TinyInt", SqlDbType.TinyInt);
            _xsdToSqlDbMap.Add("SmallInt", SqlDbType.SmallInt);
            _xsdToSqlDbMap.Add("Int", SqlDbType.Int);
            _xsdToSqlDbMap.Add("BigInt", SqlDbType.BigInt);
            _xsdToSqlDbMap.Add("Money", SqlDbType.Money);
            _xsdToSqlDbMap.Add("VarBinary", SqlDbType.VarBinary);
            _xsdToSqlDbMap.Add("Float", SqlDbType.Float);
            _xsdToSqlDbMap.Add("Real", SqlDbType.Real);
            _xsdToSqlDbMap.Add("Xml", SqlDbType.Xml);

            #endregion

            //
            // SQL database to TSQL datatype mapping
            //
            #region SQL server to TSQL datatype mapping

            // Map database type to TSQL database
            _sqlDbToTsqlMap.Add(SqlDbType.VarChar, "nvarchar");
            // VarChar also maps to nvarchar, so every string column is created as Unicode.
            _sqlDbToTsqlMap.Add(SqlDbType.NVarChar, "nvarchar");
            _sqlDbToTsqlMap.Add(SqlDbType.Date, "date");
            _sqlDbToTsqlMap.Add(SqlDbType.Time, "time");
            _sqlDbToTsqlMap.Add(SqlDbType.DateTime, "datetime");
            _sqlDbToTsqlMap.Add(SqlDbType.TinyInt, "tinyint");
            _sqlDbToTsqlMap.Add(SqlDbType.SmallInt, "smallint");
            _sqlDbToTsqlMap.Add(SqlDbType.Int, "int");
            _sqlDbToTsqlMap.Add(SqlDbType.BigInt, "bigint");
            _sqlDbToTsqlMap.Add(SqlDbType.Money, "money");
            _sqlDbToTsqlMap.Add(SqlDbType.VarBinary, "varbinary");
            _sqlDbToTsqlMap.Add(SqlDbType.Float, "float");
            _sqlDbToTsqlMap.Add(SqlDbType.Real, "real");

            // Every SqlDbType produced by the first map must have an entry here, or LookupTsqlType
            // throws for it.
            _sqlDbToTsqlMap.Add(SqlDbType.Xml, "xml");

            #endregion
        }

        /// <summary>
        /// Lookup matching sql server data type for a given programming data type
        /// </summary>
        /// <param name="xsdDataType">programming data type</param>
        /// <returns>sql server matching data type</returns>
        public SqlDbType LookupSqlDbType(string xsdDataType)
        {
            // An unmapped or differently cased name throws instead of falling back to xs:unknown.
            if (!_xsdToSqlDbMap.TryGetValue(xsdDataType, out var value))
                throw new Exception("Unable to lookup matching SqlDbType for xsdDataType: " + xsdDataType);

            return value;
        }

        /// <summary>
        /// Lookup matching TSQL type for a give sql server type code
        /// </summary>
        /// <param name="sqlDbType">sql server type code</param>
        /// <returns>tsql type</returns>
        public string LookupTsqlType(SqlDbType sqlDbType)
        {
            if (!_sqlDbToTsqlMap.TryGetValue(sqlDbType, out var tsql))
                throw new Exception(string.Format("Unable to lookup matching TsqlType for SqlDbType: {0}", sqlDbType));

            // The bracketed name is padded to 12 characters, so "[int]" gains seven trailing
            // spaces; names of 12 or more characters, such as "[varbinary]" at 11 plus one space,
            // are not shortened.
            return string.Format("[{0}]", tsql).PadRight(12); // Make sure TSQL types line up for readability purposes
        }
    }

}
