#region Direktiver

using System;
using System.Collections.Generic;
using System.Data;

#endregion Direktiver

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
	/// <summary>
	/// The DataTypeMapper class provides convenient methods for mapping xml datatype to tsql and ADO.NET SqlDbType in order
	/// to be able to setup the parameter list for the xpath SqlCommand.
	/// </summary>
	public class DataTypeMapper
	{
		#region Instans variabler

		/// <summary>
		/// _xsdToSqlDbMap Dictionary is a mapping between the xml datatype and the ADO.NET SqlDbType.
		/// If interestet in the xml datatypes then look here: http://www.w3.org/TR/xmlschema-2/#built-in-datatypes.
		/// </summary>
		private Dictionary<string, SqlDbType> _xsdToSqlDbMap = new Dictionary<string, SqlDbType>();

		/// <summary>
		/// _sqlDbToTsqlMap Dictionary is a mapping between the ADO.NET SqlDbType and the tsql datatype.
		/// </summary>
		private Dictionary<SqlDbType, string> _sqlDbToTsqlMap = new Dictionary<SqlDbType, string>();

		#endregion Instans variabler

		#region Konstruktør

		/// <summary>
		/// DataTypeMapper constructor.
		/// </summary>
		public DataTypeMapper()
		{
			// xml datatypes mappings
			this._xsdToSqlDbMap.Add("xs:string", SqlDbType.VarChar);
			// Every string-like schema type maps to VarChar. LookupTsqlType then renders VarChar
			// as nvarchar.
			this._xsdToSqlDbMap.Add("xs:normalizedString", SqlDbType.VarChar);
			this._xsdToSqlDbMap.Add("xs:token", SqlDbType.VarChar);
			this._xsdToSqlDbMap.Add("xs:nmtoken", SqlDbType.VarChar);
			this._xsdToSqlDbMap.Add("xs:date", SqlDbType.Date);
			this._xsdToSqlDbMap.Add("xs:time", SqlDbType.Time);
			// Keys are matched exactly and are case-sensitive. Only "xs:datetime" is found here,
			// not the schema spelling "xs:dateTime". The same applies to the other lower-cased
			// names below.
			this._xsdToSqlDbMap.Add("xs:datetime", SqlDbType.DateTime);
			this._xsdToSqlDbMap.Add("xs:duration", SqlDbType.VarChar);

			this._xsdToSqlDbMap.Add("xs:byte", SqlDbType.TinyInt);
			// Decimal is narrowed to Money, which holds at most four fractional digits.
			this._xsdToSqlDbMap.Add("xs:decimal", SqlDbType.Money);
			this._xsdToSqlDbMap.Add("xs:int", SqlDbType.Int);
			this._xsdToSqlDbMap.Add("xs:integer", SqlDbType.Int);
			this._xsdToSqlDbMap.Add("xs:long", SqlDbType.BigInt);
			this._xsdToSqlDbMap.Add("xs:negativeinteger", SqlDbType.Int);
			this._xsdToSqlDbMap.Add("xs:nonnegativeinteger", SqlDbType.Int);
			this._xsdToSqlDbMap.Add("xs:nonpositiveinteger", SqlDbType.Int);
			this._xsdToSqlDbMap.Add("xs:positiveinteger", SqlDbType.Int);
			this._xsdToSqlDbMap.Add("xs:short", SqlDbType.SmallInt);
			// Unsigned 64-bit and 32-bit values can exceed the signed BigInt and Int ranges they
			// are mapped to.
			this._xsdToSqlDbMap.Add("xs:unsignedlong", SqlDbType.BigInt);
			this._xsdToSqlDbMap.Add("xs:unsignedint", SqlDbType.Int);
			this._xsdToSqlDbMap.Add("xs:unsignedshort", SqlDbType.SmallInt);
			this._xsdToSqlDbMap.Add("xs:unsignedbyte", SqlDbType.TinyInt);

			// Boolean is stored as TinyInt, as 0 or 1.
			this._xsdToSqlDbMap.Add("xs:boolean", SqlDbType.TinyInt);
			this._xsdToSqlDbMap.Add("xs:base64binary", SqlDbType.VarBinary);
			this._xsdToSqlDbMap.Add("xs:hexbinary", SqlDbType.VarBinary);
			this._xsdToSqlDbMap.Add("xs:anyuri", SqlDbType.VarChar);

			this._xsdToSqlDbMap.Add("xs:double", SqlDbType.Float);
			this._xsdToSqlDbMap.Add("xs:float", SqlDbType.Real);
			this._xsdToSqlDbMap.Add("xs:unknown", SqlDbType.VarChar);

			// We don't expect anyone to be using these last mappings.
			this._xsdToSqlDbMap.Add("NVarChar", SqlDbType.NVarChar);
			this._xsdToSqlDbMap.Add("VarChar", SqlDbType.VarChar);
			this._xsdToSqlDbMap.Add("Date", SqlDbType.Date);
			this._xsdToSqlDbMap.Add("Time", SqlDbType.Time);
			this._xsdToSqlDbMap.Add("DateTime", SqlDbType.DateTime);
			this._xsdToSqlDbMap.Add("TinyInt", SqlDbType.TinyInt);
			this._xsdToSqlDbMap.Add("SmallInt", SqlDbType.SmallInt);
			this._xsdToSqlDbMap.Add("Int", SqlDbType.Int);
			this._xsdToSqlDbMap.Add("BigInt", SqlDbType.BigInt);
			this._xsdToSqlDbMap.Add("Money", SqlDbType.Money);
			this._xsdToSqlDbMap.Add("VarBinary", SqlDbType.VarBinary);
			this._xsdToSqlDbMap.Add("Float", SqlDbType.Float);
			this._xsdToSqlDbMap.Add("Real", SqlDbType.Real);
			this._xsdToSqlDbMap.Add("Xml", SqlDbType.Xml);

			// sql database datatype to tsql datatype mappings.
			this._sqlDbToTsqlMap.Add(SqlDbType.VarChar, "nvarchar");
			this._sqlDbToTsqlMap.Add(SqlDbType.NVarChar, "nvarchar");
			this._sqlDbToTsqlMap.Add(SqlDbType.Date, "date");
			this._sqlDbToTsqlMap.Add(SqlDbType.Time, "time");
			this._sqlDbToTsqlMap.Add(SqlDbType.DateTime, "datetime");
			this._sqlDbToTsqlMap.Add(SqlDbType.TinyInt, "tinyint");
			this._sqlDbToTsqlMap.Add(SqlDbType.SmallInt, "smallint");
			this._sqlDbToTsqlMap.Add(SqlDbType.Int, "int");
			this._sqlDbToTsqlMap.Add(SqlDbType.BigInt, "bigint");
			this._sqlDbToTsqlMap.Add(SqlDbType.Money, "money");
			this._sqlDbToTsqlMap.Add(SqlDbType.VarBinary, "varbinary");
			this._sqlDbToTsqlMap.Add(SqlDbType.Float, "float");
			this._sqlDbToTsqlMap.Add(SqlDbType.Real, "real");
			this._sqlDbToTsqlMap.Add(SqlDbType.Xml, "xml");
		}

		#endregion Konstruktør

		#region Metoder

		/// <summary>
		/// Convenvinet method for getting SqlDbType from a xml datatype.
		/// </summary>
		/// <param name="xsdDataType">
		/// The xml datatype.
		/// </param>
		/// <returns>
		/// Returns a SqlDbType.
		/// </returns>
		public SqlDbType LookupSqlDbType(string xsdDataType)
		{
			SqlDbType sqldbtype;
			// An unknown type name throws instead of falling back to a default type. "xs:unknown"
			// is the explicit catch-all.
			if (!this._xsdToSqlDbMap.TryGetValue(xsdDataType, out sqldbtype))
			{
				throw new Exception("Unable to lookup matching SqlDbType for xsdDataType: " + xsdDataType);
			}
			return sqldbtype;
		}

		/// <summary>
		/// Convenvinet method for getting TsqlType from a SqlDbType.
		/// </summary>
		/// <param name="sqlDbType">
		/// The SqlDbType.
		/// </param>
		/// <returns>
		/// Returns a tsql datatype
		/// </returns>
		public string LookupTsqlType(SqlDbType sqlDbType)
		{
			string tsqlDataType;
			if (!this._sqlDbToTsqlMap.TryGetValue(sqlDbType, out tsqlDataType))
			{
				throw new Exception("Unable to lookup matching TsqlType for SqlDbType: " + sqlDbType.ToString());
			}
			// The result is bracketed and padded to 12 characters so that generated declarations
			// line up. For example, Int gives "[int]" followed by 7 spaces, and VarBinary gives
			// "[varbinary]" followed by 1 space. Names longer than 12 characters would not be
			// truncated.
			string returnValue = "[" + tsqlDataType + "]";
			return returnValue.PadRight(12);
		}

		#endregion Metoder
	}
}
