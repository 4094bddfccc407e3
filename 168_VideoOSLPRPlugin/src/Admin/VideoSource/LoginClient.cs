/*
 * Defines a SOAP client for the server command service's Login operation and the XML-serialised
 * types of its result. BuildToolkitXml sets Credentials and Url, then calls Login and reads only
 * the Token of the returned LoginInfo. Logout sends nothing.
 */
namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", Justification = "reusing existing code")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "ServerCommandServiceSoap", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public class LoginClient : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", Justification = "reusing existing code")]
        public LoginClient()
        {
            // Default Url. BuildToolkitXml replaces it with the server's ServerCommandService.asmx
            // address before calling Login.
            this.Url = "http://videoos.net/2/MeltaLioCSRecorderCommand";
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://videoos.net/2/MeltaLioCSServerCommand/Login", RequestNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace = "http://videoos.net/2/MeltaLioCSServerCommand", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", Justification = "reusing existing code")]
        public LoginInfo Login(System.Guid instanceId, string currentToken)
        {
            // Invoke sends a wrapped, literal SOAP request with the instance id and the current
            // token in that order. The first result element is then cast to LoginInfo, and a
            // result of another type throws InvalidCastException.
            object[] results = this.Invoke("Login", new object[] {
                        instanceId,
                        currentToken});
            return ((LoginInfo)(results[0]));
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "reusing existing code")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", Justification = "reusing existing code")]
        public void Logout()
        {
        }
    }

    /// <summary>
    /// A duration in microseconds, serialised in the service's namespace.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public class TimeDuration
    {
        private long microSecondsField;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "reusing existing code")]
        public long MicroSeconds
        {
            get
            {
                return this.microSecondsField;
            }
            set
            {
                this.microSecondsField = value;
            }
        }
    }

    /// <summary>
    /// Login result: the token, its registration time and its time to live. The shown code reads
    /// only Token.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", Justification = "reusing existing code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public class LoginInfo
    {
        private string tokenField;
        private System.DateTime registrationTimeField;
        private TimeDuration timeToLiveField;

        public string Token
        {
            get
            {
                return this.tokenField;
            }
            set
            {
                this.tokenField = value;
            }
        }

        public System.DateTime RegistrationTime
        {
            get
            {
                return this.registrationTimeField;
            }
            set
            {
                this.registrationTimeField = value;
            }
        }

        public TimeDuration TimeToLive
        {
            get
            {
                return this.timeToLiveField;
            }
            set
            {
                this.timeToLiveField = value;
            }
        }
    }
}
