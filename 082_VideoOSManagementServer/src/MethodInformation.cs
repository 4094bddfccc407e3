using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Represents information about a Web method invocation or a set of Web method invocations
    /// </summary>
    public sealed class MethodInformation
    {
        /// <summary>
        /// Creates a MethodInformation without providing any web method parameters
        /// </summary>              
        /// <param name="webMethodName">Name of the invoked web method</param>       
        public MethodInformation([CallerMemberName] string webMethodName = null)
            : this(webMethodName, MethodType.Normal, EstimatedMethodCost.Low, new TimeSpan())
        {
        }

        /// <summary>
        /// Creates a MethodInformation initialized with the provided web method parameters
        /// </summary>
        /// <param name="webMethodName">Name of the invoked web method</param>
        /// <param name="methodType">The type of the method: reading, changing, gateway. Used by the Driver to determine the connection to the SQL</param>
        /// <param name="estimatedCost">The estimated cost of the method. Used by the GatewayDriver when calling other web services</param> 
        /// <param name="timeout">when to timeout. Used by the GatewayDriver when calling other web services</param>
        public MethodInformation(
            string webMethodName,
            MethodType methodType,
            EstimatedMethodCost estimatedCost,
            TimeSpan timeout)
        {
            _webMethodName = webMethodName;
            _methodType = methodType;
            _estimatedCost = estimatedCost;
            _timeout = timeout;
            // Parameters is never null and starts empty. The short constructor supplies Normal,
            // Low and a zero timeout, and CallerMemberName fills in the calling member's name.
            _parameters = new NameValueCollection();
        }

        /// <summary>
        /// Used by GeminiServerDriver
        /// </summary>
        internal bool InProgress { get; set; }

        private string _webMethodName;
        /// <summary>
        /// Name of the invoked web method
        /// </summary>
        public string Name
        {
            get
            {
                return _webMethodName;
            }
        }

        private MethodType _methodType;

        public MethodType MethodType
        {
            get
            {
                return _methodType;
            }
        }

        private EstimatedMethodCost _estimatedCost;
        /// <summary>
        /// Estimated Cost of the Method
        /// </summary>
        public EstimatedMethodCost EstimatedCost
        {
            get
            {
                return _estimatedCost;
            }
        }

        /// <summary>
        /// Timeout - used for the Gateway
        /// </summary>
        public TimeSpan Timeout
        {
            get
            {
                return _timeout;
            }
        }

        /// <summary>
        /// Added a few methodInformation public API that will provide user the ability to add his web method parameters before calling into BeginRequest. 
        /// These web method parameters will be logged to the log when ManagementServer.Server log level is set to Info.
        /// </summary>
        /// <param name="parameterName">The method parameter name</param>
        /// <param name="parameterValue">The method parameter value</param>
        public void AddParameter(string parameterName, Object parameterValue)
        {
            // A null value is stored as the text "null", so it looks the same as a string holding
            // "null".
            string parameterValueString = "null"; // any null object
            if (parameterValue != null) // for objects
            {
                try
                {
                    parameterValueString = parameterValue.ToString();
                }
                // most likely not gonna happen, still protecting driver methodinformation loggin address from possibly breaking the Gateway driver.
                catch (Exception e)
                {
                    // A failing ToString is traced and its message stored as the value, so adding
                    // a parameter never throws from here.
                    GeminiTrace.Error("MethodInformation.AddParameter can't ToString on value passed", e);
                    parameterValueString = e.Message;
                }
            }
            // The indexer replaces an earlier value with the same name rather than adding a second
            // one. The default NameValueCollection compares keys case-insensitively, so "Id" and
            // "ID" are the same entry.
            _parameters[parameterName] = parameterValueString;
        }

        /// <summary>
        /// Added a few methodInformation public API that will provide user the ability to add his web method parameters before calling into BeginRequest. 
        /// These web method parameters will be logged to the log when ManagementServer.Server log level is set to Info
        /// </summary>
        /// <param name="parameterName">The method parameter name</param>
        /// <param name="parameterArray">The method list parameter value</param>
        public void AddArrayParameter(string parameterName, IEnumerable parameterArray)
        {
            // A null collection records nothing, not even a count.
            if (parameterArray != null)
            {
                int index = 0;
                foreach (object paramVal in parameterArray)
                {
                    // At most ten elements are recorded, as name[0] to name[9]. Count is capped
                    // too: a 25-item list stores "Count=10" under the bare name.
                    if (index >= 10)
                        break; // max number of array parameters logged is 10.
                    AddParameter(string.Format(CultureInfo.InvariantCulture, "{0}[{1}]", parameterName, index), paramVal);
                    index++;
                }

                AddParameter(parameterName, string.Format(CultureInfo.InvariantCulture, "Count={0}", index));
            }
        }


        /// <summary>
        /// Added a few methodInformation public API that will provide user the ability to add his web method parameters before calling into BeginRequest. 
        /// These web method parameters will be logged to the log when ManagementServer.Server log level is set to Info
        /// </summary>
        /// <param name="parameterName">The method parameter name</param>
        /// <param name="parameterArray">The method list parameter value</param>
        public void AddArrayParameter<T>(string parameterName, IList<T> parameterArray)
        {
            // The list must also implement the non-generic IList, as List<T> and arrays do;
            // otherwise the cast throws InvalidCastException. A null passes through and records
            // nothing.
            AddArrayParameter(parameterName, (IList)parameterArray);
        }


        /// <summary>
        /// Added a few methodInformation public API that will provide user the ability to add his web method parameters before calling into BeginRequest. 
        /// These web method parameters will be logged to the log when ManagementServer.Server log level is set to Info
        /// </summary>
        /// <param name="parameterName">The method parameter name</param>
        /// <param name="parameterArray">The method list parameter value</param>

        public void AddArrayArrayParameter(string parameterName, IList<IList> parameterArray)
        {
            if (parameterArray != null)
            {
                // Null inner lists are skipped by AddArrayParameter.
                foreach (IList paramValue in parameterArray)
                {
                    AddArrayParameter(parameterName, paramValue);
                }
            }
        }

        private TimeSpan _timeout;
        /// <summary>
        /// The method parameter name and value that will be logged
        /// </summary>
        private NameValueCollection _parameters;
        /// <summary>
        /// The method parameter name and value that will be logged
        /// </summary>
        public NameValueCollection Parameters
        {
            // The live collection is returned, so changes made through it change what gets logged.
            get
            {
                return _parameters;
            }
        }
    }                                                                             
}
