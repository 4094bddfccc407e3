using System;

namespace VideoOS.Central.PlugIn
{
	/// <summary>
	/// Contains a specific named parameter for this plug-in type. Provides a single configuration parameter
	/// for the plug-in. Used by the plug-in type as a whole and the plug-in control to share a global namespace
	/// of parameter values for configuring plug-ins globally
	/// </summary>
	[Serializable]
	public class PlugInParameter
	{
		/// <summary>
		/// Zero by default, so parameters left without an explicit order all share the same display
		/// position.
		/// </summary>
		private int _order;
		private string _key="";
		/// <summary>
		/// Defaults to string so a parameter built with the empty constructor matches its
		/// empty-string default value below.
		/// </summary>
		private System.Type _type=typeof(string);
		private string _label="";
		/// <summary>
		/// Starts as an empty string rather than null, so readers of Parameter get a value until
		/// one is assigned.
		/// </summary>
		private object _parameter="";



        /// <summary>
        /// Create an empty parameter object
        /// </summary>
        public PlugInParameter()
        {
        }

        /// <summary>
        /// Create an empty parameter object with values for all parameters.
        /// Parameters must be in this order and prepopulated in the plug-in, they cannot be changed.
        /// </summary>
        /// <param name="key">Alphanumeric key identifying the parameter.</param>
        /// <param name="type">Type of the parameter.</param>
        /// <param name="label">Label for this parameter.</param>
        /// <param name="parameter">The current value.</param>
        /// <param name="order">The display order.</param>
        public PlugInParameter(string key,System.Type type,string label,object parameter,int order)
		{
			// Values are stored as given, with no null or type check, so a null type or a value
			// not matching Type is accepted here.
			_key=key;
			_type=type;
			_label=label;
			_parameter=parameter;
			_order=order;
		}
		
		/// <summary>
		/// The key used to locate the parameter in the dictionary
		/// </summary>
		public string Key 
		{ 
			get {return _key;}
			set {_key = value;} 
		} 

		/// <summary>
		/// The type of the parameter being passed
		/// </summary>
		public System.Type Type 
		{ 
			get {return _type;}
			set {_type = value;} 
		} 

		/// <summary>
		/// The label to show for this control (if rendered)
		/// </summary>
		public string Label 
		{ 
			get {return _label;}
			set {_label = value;} 
		} 

		/// <summary>
		/// The parameter if object
		/// </summary>
		public object Parameter 
		{ 
			get {return _parameter;}
			set {_parameter = value;} 
		} 
		/// <summary>
		/// Display position of the parameter; nothing here enforces uniqueness, so equal orders are
		/// possible.
		/// </summary>
		public int Order
		{
			get { return _order; }
			set { _order = value; }
		}
	}
}
