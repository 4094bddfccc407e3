/*
 * Declares the alarm and event web-service data contracts and turns their query filters into SQL
 * text. EventFilter and AlarmFilter map each condition's and order's Target to a database column,
 * through EventDataFieldManager and AlarmDataFieldManager respectively. They join conditions with
 * AND into a WHERE body and build an ORDER BY clause. Condition.GetSqlString supplies each
 * predicate's operator and literal. Targets without a column are skipped, and ordering falls back
 * to timestamp descending. The remaining classes are serializable rows, history items, faults and
 * statistics, each keeping unknown members in ExtensionData.
 */
using System;
using System.Linq;
using VideoOS.Event.Server.Alarm;

namespace VideoOS.Event.Server.WebService.Alarm {
    /// <summary>
    /// Used for querying on eventlines
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="EventFilter", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class EventFilter : System.Runtime.Serialization.IExtensibleDataObject {
        
        /// <summary>
        /// Holds members found in incoming serialized data that this contract does not declare, so
        /// they are written back out when the object is serialized again.
        /// </summary>
        protected System.Runtime.Serialization.ExtensionDataObject _extensionData;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Condition[] Conditions {
            get;
            set;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public OrderBy[] Orders {
            get;
            set;
        }
        
        public virtual System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this._extensionData;
            }
            set {
                this._extensionData = value;
            }
        }

        /// <summary>
        /// Any Order other than Descending, including an undefined enum value, gives ASC. Both
        /// keywords are padded with spaces so they can be concatenated directly after a column
        /// name.
        /// </summary>
        protected string GetOrderByString(Order order)
        {
            string res;
            if (order == Order.Descending)
                res = " DESC ";
            else
                res = " ASC ";
            return res;
        }

        /// <summary>
        /// Builds only the body of a WHERE clause, without the WHERE keyword. Each condition with a
        /// mapped column becomes the column name, a space, and Condition.GetSqlString, joined by
        /// AND. For example, two mapped conditions give "&lt;colA&gt; = 5 AND &lt;colB&gt; LIKE
        /// N'%door%'". A null or empty Conditions array, or one whose targets all lack columns,
        /// returns an empty string.
        /// </summary>
        public string ConvertFilter()
        {
            var result = new System.Text.StringBuilder();

            // Conditions e.g. WHERE
            if (Conditions != null && Conditions.Any())
            {
                // Tracks whether any condition has been written, so AND goes only between emitted
                // predicates and a skipped first condition leaves no leading AND.
                bool isFirst = true;
                for (int i = 0; i < Conditions.Length; ++i)
                {
                    // A target with no database column yields null, and that condition is dropped,
                    // so it does not restrict the query at all.
                    string dbFieldName = EventDataFieldManager.Instance.GetDbField(Conditions[i].Target);
                    if (dbFieldName == null)
                        continue;

                    if (isFirst == false)
                        result.Append(" AND ");

                    // GetSqlString throws InvalidOperationException for an unsupported operator or
                    // value type, which ends the whole conversion.
                    result.Append(dbFieldName + " " + Conditions[i].GetSqlString());
                    isFirst = false;
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Always returns a full ORDER BY clause with a leading space. It contains the mapped
        /// orders separated by commas, or timestamp descending when Orders is null or empty.
        /// </summary>
        public string ConvertOrder()
        {
            var result = new System.Text.StringBuilder();

            // Orders.
            if (Orders != null && Orders.Any())
            {
                // The keyword is written before the loop, so if every order is skipped, the
                // fallback below must supply a column.
                result.Append(" ORDER BY ");
                bool isFirst = true;
                for (int i = 0; i < Orders.Length; ++i)
                {
                    // Orders whose target has no column are skipped, just as in ConvertFilter.
                    string dbFieldName = EventDataFieldManager.Instance.GetDbField(Orders[i].Target);
                    if (dbFieldName == null)
                        continue;

                    if (isFirst == false)
                        result.Append(" , ");

                    result.Append(" " + dbFieldName + " " + GetOrderByString(Orders[i].Order));
                    isFirst = false;
                }
                // isFirst still true means no order was written. For example, a single order on an
                // unmapped target yields " ORDER BY <timestamp column>  DESC " instead of a bare
                // keyword.
                if (isFirst)
                    result.Append(EventDataFieldManager.Instance.GetDbField(Target.Timestamp) + " " + GetOrderByString(Order.Descending));
            }
            else
            {
                // if no order clause default to descending timestamp
                string dbFieldName = EventDataFieldManager.Instance.GetDbField(Target.Timestamp);
                // With no orders requested, the newest rows come first by default.
                result.Append(" ORDER BY " + dbFieldName + " " + GetOrderByString(Order.Descending));
            }

            return result.ToString();
        }
    }

    /// <summary>
    /// One line in the result of a EventQuery()
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="EventLine", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class EventLine : System.Runtime.Serialization.IExtensibleDataObject {
        protected System.Runtime.Serialization.ExtensionDataObject _extensionData;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LocalId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Type { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Timestamp { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CustomTag { get; set; }
       
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SourceName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid SourceId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string VendorName { get; set; }
                
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RuleType { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ObjectValue { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid CameraId { get; set; }

        /// <summary>
        /// Just added to be able to match AlarmLine and EventLine because Alarm uses MessageId
        /// </summary>
        public System.Guid MessageId { get; set; }

        public virtual System.Runtime.Serialization.ExtensionDataObject ExtensionData 
        {
            get 
            {
                return this._extensionData;
            }
            set 
            {
                this._extensionData = value;
            }
        }

    }

    /// <summary>
    /// Data field for use with AlarmFilter
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="AlarmDataField", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class AlarmDataField : DataField, System.Runtime.Serialization.IExtensibleDataObject 
    {
        /// <summary>
        /// Set only through the constructor; the overriding Target and Type properties expose them
        /// read-only.
        /// </summary>
        private VideoOS.Event.Server.WebService.Alarm.Target _target;
        private System.Type _type;

        protected System.Runtime.Serialization.ExtensionDataObject _extensionData;

        /// <summary>
        /// Pairs a query target with the CLR type of its values; no validation is done on either
        /// argument.
        /// </summary>
        public AlarmDataField(Target target, System.Type type)
        {
            this._target = target;
            this._type = type;
        }

        /// <summary>
        /// Returns the target given to the constructor, overriding the abstract DataField member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public override VideoOS.Event.Server.WebService.Alarm.Target Target 
        {
            get
            {
                return _target;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public override System.Type Type
        {
            get 
            {
                return _type;
            }
        }

        public virtual System.Runtime.Serialization.ExtensionDataObject ExtensionData 
        {
            get 
            {
                return this._extensionData;
            }
            set 
            {
                this._extensionData = value;
            }
        }
    }

    /// <summary>
    /// Used for querying on alarms
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="AlarmFilter", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class AlarmFilter : System.Runtime.Serialization.IExtensibleDataObject 
    {
        /// <summary>
        /// Backing arrays read directly by ConvertFilter and ConvertOrder; the setters store the
        /// caller's array reference.
        /// </summary>
        protected Condition[] _conditions;
        protected OrderBy[] _orders;

        protected System.Runtime.Serialization.ExtensionDataObject _extensionData;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Condition[] Conditions 
        {
            get
            {
                return _conditions;
            }
            set
            {
                _conditions = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public OrderBy[] Orders 
        {
            get
            {
                return _orders;
            }
            set
            {
                _orders = value;
            }
        }
        
        public virtual System.Runtime.Serialization.ExtensionDataObject ExtensionData 
        {
            get 
            {
                return this._extensionData;
            }
            set 
            {
                this._extensionData = value;
            }
        }

        /// <summary>
        /// Same mapping as EventFilter: Descending gives DESC, and every other value gives ASC,
        /// both padded with spaces.
        /// </summary>
        string GetOrderByString(Order order)
        {
            string result;
            if (order == Order.Descending)
                result = " DESC ";
            else
                result = " ASC ";
            return result; 
        }

        /// <summary>
        /// Convert from Target type DataField's to db field names.
        /// </summary>
        /// <returns></returns>
        public string ConvertFilter()
        {
            // Follows the same rules as EventFilter.ConvertFilter but builds the text by string
            // concatenation. Columns come from AlarmDataFieldManager, and the predicate uses the
            // mapped field's DbFilterName. An absent, empty or fully unmapped list returns an
            // empty string.
            string result = "";

            // Conditions e.g. WHERE received > getdate()
            if (_conditions != null && _conditions.Length > 0)
            {
                bool isFirst = true;
                for (int i = 0; i < _conditions.Length; ++i)
                {
                    // Looks up the database field for the condition's target; null means the
                    // target has no column for alarms.
                    AlarmDbDataField db = AlarmDataFieldManager.Instance.GetDbField(_conditions[i].Target);
                    // Unmapped targets are skipped, and isFirst ensures AND appears only between
                    // written predicates.
                    if (db == null) continue;

                    if (isFirst == false)
                        result += " AND ";

                    // Example: a DbFilterName of "received" with GreaterThan and a DateTime gives
                    // "received > '<converted time>'".
                    result += db.DbFilterName + " " + _conditions[i].GetSqlString();
                    isFirst = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Produces " ORDER BY " followed by the mapped orders, each a DbFilterName and a padded
        /// ASC or DESC, separated by " , ". It defaults to the timestamp field descending when no
        /// orders are given or none map.
        /// </summary>
        public string ConvertOrder()
        {
            string result = "";

            // Orders. e.g: ORDER BY x ASC , y DESC
            if (_orders != null && _orders.Length > 0)
            {
                result = " ORDER BY ";
                bool isFirst = true;
                for (int i = 0; i < _orders.Length; ++i)
                {
                    // AlarmDataFieldManager.Instance is valid to use here
                    AlarmDbDataField db = AlarmDataFieldManager.Instance.GetDbField(_orders[i].Target);
                    if (db == null) continue;

                    if (isFirst == false)
                        result += " , ";

                    result += " " + db.DbFilterName + " " + GetOrderByString(_orders[i].Order);
                    isFirst = false;
                }
                // Precondition: Target.Timestamp must map in AlarmDataFieldManager, because
                // DbFilterName is read from the lookup result without a null check, both here and
                // in the else branch.
                if (isFirst)
                    result += AlarmDataFieldManager.Instance.GetDbField(VideoOS.Event.Server.WebService.Alarm.Target.Timestamp).DbFilterName + " " + GetOrderByString(Order.Descending);
            }
            else
            {
                // With no orders requested, alarms are sorted newest first by the timestamp field.
                AlarmDbDataField db = AlarmDataFieldManager.Instance.GetDbField(VideoOS.Event.Server.WebService.Alarm.Target.Timestamp);
                result = " ORDER BY " + db.DbFilterName + " " + GetOrderByString(Order.Descending);
            }

            return result;
        }
    }

    /// <summary>
    /// Defines history items on alarms
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="AlarmHistory", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class AlarmHistory : System.Runtime.Serialization.IExtensibleDataObject 
    {
        /// <summary>
        /// State and Priority are plain ints here, whereas AlarmLine carries them as ushort
        /// together with separate display-name fields.
        /// </summary>
        private string _text;
        private int _state;
        private System.DateTime _time;
        private string _author;
        private int _priority;
        private string _assignedTo;

        protected System.Runtime.Serialization.ExtensionDataObject _extensionData;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int State
        {
            get { return _state; }
            set { _state = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Time
        {
            get { return _time; }
            set { _time = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Author
        {
            get { return _author; }
            set { _author = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AssignedTo
        {
            get { return _assignedTo; }
            set { _assignedTo = value; }
        }

        public virtual System.Runtime.Serialization.ExtensionDataObject ExtensionData 
        {
            get 
            {
                return this._extensionData;
            }
            set 
            {
                this._extensionData = value;
            }
        }
    }

    /// <summary>
    /// Defines one row in a query result for a AlarmQuery()
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="AlarmLine", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class AlarmLine : System.Runtime.Serialization.IExtensibleDataObject {
        
        /// <summary>
        /// Starts true, so a line whose FilterMatch is never assigned counts as matching.
        /// FilterMatch and Modified are marked IsRequired = false, so incoming data may omit them.
        /// </summary>
        private bool _filterMatch = true;

        protected System.Runtime.Serialization.ExtensionDataObject _extensionData;

        private string _assignedTo;
        private ushort _state;
        private string _stateName;
        private ushort _category;
        private string _categoryName;
        private string _location;
        private string _description;
        private ushort _priority;
        private string _priorityName;
        private int _localId;
        private System.Guid _id;
        private string _name;
        private string _type;
        private System.DateTime _timestamp;
        private string _message;
        private string _customTag;
        private string _sourceName;
        private System.Guid _sourceId;
        private string _vendorName;
        private string _ruleType;
        private string _objectValue;
        private System.Guid _cameraId;
        private System.DateTime _modified;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int LocalId {
            get { return _localId; }
            set { _localId = value; }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Has no DataMember attribute, so it is not part of the serialized AlarmLine contract.
        /// </summary>
        public System.Guid MessageId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get { return _name; }
            set { _name = value; }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Type {
            get { return _type; }
            set { _type = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Timestamp {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message {
            get { return _message; }
            set { _message = value; }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CustomTag {
            get { return _customTag; }
            set { _customTag = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SourceName {
            get { return _sourceName; }
            set { _sourceName = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid SourceId {
            get { return _sourceId; }
            set { _sourceId = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string VendorName {
            get { return _vendorName; }
            set { _vendorName = value; }
        }               
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RuleType {
            get { return _ruleType; }
            set { _ruleType = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ObjectValue {
            get { return _objectValue; }
            set { _objectValue = value; }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid CameraId {
            get { return _cameraId; }
            set { _cameraId = value; }
        }
                
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AssignedTo
        {
            get { return _assignedTo; }
            set { _assignedTo = value; }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ushort State
        {
            get { return _state; }
            set { _state = value; }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string StateName
        {
            get { return _stateName; }
            set { _stateName = value; }
        }
                
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ushort Category
        {
            get { return _category; }
            set { _category = value; }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CategoryName
        {
            get { return _categoryName; }
            set { _categoryName = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Location
        {
            get { return _location; }
            set { _location = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ushort Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PriorityName
        {
            get { return _priorityName; }
            set { _priorityName = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false)]
        public System.DateTime Modified
        {
            get { return _modified; }
            set { _modified = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute(IsRequired = false)]
        public bool FilterMatch
        {
            get { return _filterMatch; }
            set { _filterMatch = value; }
        }

        public virtual System.Runtime.Serialization.ExtensionDataObject ExtensionData 
        {
            get 
            {
                return this._extensionData;
            }
            set 
            {
                this._extensionData = value;
            }
        }
    }

    /// <summary>
    /// Exception used in Alarm webservice 
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "AlarmServiceFault", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class AlarmServiceFault : System.Runtime.Serialization.IExtensibleDataObject
    {

        private string _errorDescription;
        private AlarmFaultType _faultType;

        protected System.Runtime.Serialization.ExtensionDataObject _extensionData;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ErrorDescription
        {
            get { return _errorDescription; }
            set {_errorDescription = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlarmFaultType ErrorReason
        {
            get { return _faultType; }
            set {_faultType = value; }
        }

        public virtual System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this._extensionData;
            }
            set
            {
                this._extensionData = value;
            }
        }

        /// <summary>
        /// Serializable fault payload pairing a text description with an AlarmFaultType reason;
        /// both values come only from this constructor or the setters.
        /// </summary>
        public AlarmServiceFault(string errorDescription, AlarmFaultType errorReason) 
        {
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }

    }

    /// <summary>
    /// CLR exception carrying the same description and reason as AlarmServiceFault. The description
    /// is also passed to the base constructor, so Message holds the same text.
    /// </summary>
    public class AlarmServiceFaultException : System.Exception
    {

        private string _errorDescription;
        private AlarmFaultType _faultType;

        public string ErrorDescription
        {
            get { return _errorDescription; }
            set { _errorDescription = value; }
        }

        public AlarmFaultType ErrorReason
        {
            get { return _faultType; }
            set { _faultType = value; }
        }

        public AlarmServiceFaultException(string errorDescription, AlarmFaultType errorReason)
        :base(errorDescription)
        {
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }

        /// <summary>
        /// Keeps the causing exception as InnerException while recording the same description and
        /// reason.
        /// </summary>
        public AlarmServiceFaultException(string errorDescription, AlarmFaultType errorReason, System.Exception innerException)
            : base(errorDescription, innerException)
        {
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }
    }

    /// <summary>
    /// Abstract pairing of a query Target with the CLR type of its values; AlarmDataField
    /// implements it.
    /// </summary>
    public abstract class DataField {
        public abstract VideoOS.Event.Server.WebService.Alarm.Target Target
        {
            get;
        }
                
        public abstract System.Type Type
        {
            get;
        }
    }

    /// <summary>
    /// Condition used to query o events.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="Condition", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class Condition : System.Runtime.Serialization.IExtensibleDataObject {
        
        protected System.Runtime.Serialization.ExtensionDataObject _extensionData;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Operator Operator {
            get;
            set;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Target Target {
            get;
            set;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public object Value {
            get;
            set;
        }
        
        public virtual System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this._extensionData;
            }
            set {
                this._extensionData = value;
            }
        }

        /// <summary>
        /// Returns the operator and literal of one predicate, without the column, which the filter
        /// classes prepend. For example, Equals with 5 gives "= 5"; Contains with "O'Hara" gives
        /// "LIKE N'%O''Hara%'"; BeginsWith with "cam" gives "LIKE N'cam%'".
        /// </summary>
        public string GetSqlString()
        {
            // The operator is resolved first, so an unsupported Operator throws before the value's
            // type is examined.
            string opString = GetOperatorString();
            string formatString = GetFormatString();
            // The format string is chosen from the original Value's type, while the converted
            // value is the one inserted into it.
            object val = GetSafeValue();

            // The invariant culture keeps numbers and dates free of locale-specific separators,
            // whatever the server's regional settings are.
            return String.Format(System.Globalization.CultureInfo.InvariantCulture, formatString, opString, val);
        }

        /// <summary>
        /// Prepares Value for insertion into the format string. DateTime values pass through the
        /// SQL UTC converter from EventServer.Common.Domain. Strings have each single quote doubled
        /// so the text stays inside N'...'. Ints, Guids and other values are returned unchanged.
        /// </summary>
        private object GetSafeValue()
        {
            object val = Value;
            // Only the runtime type matters here; a boxed long or a string holding a date is not
            // treated as int or DateTime.
            if (val is DateTime)
                val = VideoOS.EventServer.Common.Domain.DateTimeToSQLRepresentableUTCValueConverter.Convert((DateTime)val);
            else if (val is string)
                val = ((string)val).Replace("'", "''");

            return val;
        }

        /// <summary>
        /// Chooses a format by Value's runtime type, where {0} is the operator and {1} is the
        /// value. An int is written unquoted. A string or Guid becomes an N-prefixed Unicode
        /// literal. A DateTime is written as quoted text with milliseconds. Any other type,
        /// including null, throws InvalidOperationException.
        /// </summary>
        private string GetFormatString()
        {
            if (Value is int)
                return "{0} {1}";
            else if (Value is string || Value is Guid)
            {
                // Contains wraps the text in % on both sides and BeginsWith appends % only; this
                // pairs with the LIKE chosen in GetOperatorString. A Guid value gets the same
                // wildcard treatment as a string.
                if (Operator == Operator.Contains)
                    return "{0} N'%{1}%'";
                else if (Operator == Operator.BeginsWith)
                    return "{0} N'{1}%'";
                else
                    return "{0} N'{1}'";
            }
            else if (Value is DateTime)
                return "{0} '{1:yyyy-MM-ddTHH:mm:ss.fff}'";
            else
                throw new InvalidOperationException();
        }

        /// <summary>
        /// Contains and BeginsWith both map to LIKE and differ only in where GetFormatString puts
        /// %. Any Operator value not listed here throws InvalidOperationException.
        /// </summary>
        private string GetOperatorString()
        {
            switch (Operator)
			{
                case Operator.Equals:
                    return "=";
                case Operator.NotEquals:
                    return "!=";
                case Operator.LessThan:
                    return "<";
                case Operator.GreaterThan:
                    return ">";
                case Operator.Contains:
                case Operator.BeginsWith:
                    return "LIKE";
                default:
                    throw new InvalidOperationException();
        	}
        }
    }

    /// <summary>
    /// Represents an order.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="OrderBy", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class OrderBy : System.Runtime.Serialization.IExtensibleDataObject {
        
        /// <summary>
        /// Target and sort direction for one ORDER BY entry; the filters resolve the target to a
        /// column and ignore entries whose target has no column.
        /// </summary>
        private VideoOS.Event.Server.WebService.Alarm.Target _target;
        private VideoOS.Event.Server.WebService.Alarm.Order _order;

        protected System.Runtime.Serialization.ExtensionDataObject _extensionData;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Event.Server.WebService.Alarm.Target Target
        {
            get { return _target; }
            set { _target = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Event.Server.WebService.Alarm.Order Order
        {
            get { return _order; }
            set { _order = value; }
        }
        
        public virtual System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this._extensionData;
            }
            set {
                this._extensionData = value;
            }
        }
    }
    
    /// <summary>
    /// Statistic to collect from a AlarmStatisticQuery().
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="Statistic", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class Statistic : System.Runtime.Serialization.IExtensibleDataObject 
    {
        private int _num;
        private StatisticType _type;
        private int _value;

        protected System.Runtime.Serialization.ExtensionDataObject _extensionData;

        /// <summary>
        /// Sets all three members at once; each can also be changed later through its property.
        /// </summary>
        public Statistic(int num, StatisticType type, int value)
        {
            _num = num;
            _type = type;
            _value = value;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Number
        {
            get { return _num; }
            set { _num = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public StatisticType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public virtual System.Runtime.Serialization.ExtensionDataObject ExtensionData 
        {
            get 
            {
                return this._extensionData;
            }
            set 
            {
                this._extensionData = value;
            }
        }
    }

}
