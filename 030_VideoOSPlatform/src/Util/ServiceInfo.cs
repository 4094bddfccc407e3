/*
 * Defines data-contract types for a service registration record and turns its endpoint list into
 * registration endpoint objects. ServiceInfo's ServiceEndpoints getter walks endpoints and, when
 * uri is present, builds each address from the first uri entry through
 * EndpointDefinition.GetEndpointUri. ArrayOfEndpointDefinition goes the other way, turning
 * registration endpoints back into definitions whose ServerProvidedUri then wins over any host
 * address.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Util
{
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration")]
    public class ServiceInfo
    {
        /// <summary>
        /// IsRequired makes deserialization fail when this element is absent.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid type;

        [DataMember(IsRequired = true,Order = 1)]
        public Guid instance;

        /// <summary>
        /// With EmitDefaultValue false, a null uri is left out of the serialized output.
        /// </summary>
        [DataMember(EmitDefaultValue=false,Order = 2)]
        public ArrayOfString uri;

        [DataMember(EmitDefaultValue=false,Order = 3)]
        public string name;

        [DataMember(EmitDefaultValue=false,Order = 4)]
        public string description;

        [DataMember(IsRequired = true,Order = 5)]
        public bool trusted;

        [DataMember(EmitDefaultValue=true,Order = 6)]
        public string endpointDefinitions;

        [DataMember(EmitDefaultValue=true,Order = 7)]
        public ArrayOfEndpointDefinition endpoints;

        /// <summary>
        /// Builds the ServiceEndpoint objects using the three service endpoint implementations
        /// </summary>
        public List<Configuration.RegistrationServiceEndpoint> ServiceEndpoints
        {
            get
            {
                var result = new List<Configuration.RegistrationServiceEndpoint>();
                if (endpoints != null)
                {
                    foreach(var ep in endpoints)
                    {
                        string epuri = ep.ServicePath;
                        // Without a uri list the endpoint keeps its bare ServicePath as Uri;
                        // otherwise only the first address is combined with it.
                        if (uri!=null)
                        {
                            epuri = ep.GetEndpointUri(uri[0]);
                        }
                        result.Add(new Configuration.RegistrationServiceEndpoint()
                        {
                            Authentication = ep.AuthenticationType,
                            Description = ep.Description,
                            Name = ep.Name,
                            Uri = epuri
                        });
                    }
                }

                return result;
            }

        }
    }

    [CollectionDataContract(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration")]
    public class ArrayOfString : List<String>
    {
        public ArrayOfString()
        {
        }

        public ArrayOfString(String[] strings)
        {
            foreach (var s in strings)
            {
                Add(s);
            }
        }
    }

    [CollectionDataContract(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration")]
    public class ArrayOfEndpointDefinition : List<EndpointDefinition>
    {
        public ArrayOfEndpointDefinition()
        {
        }

        public ArrayOfEndpointDefinition(List<Configuration.RegistrationServiceEndpoint> ep)
        {
            foreach (var s in ep)
            {
                Add(new EndpointDefinition(s.Uri, s.Authentication, s.Name, s.Description));
            }
        }
    }

    public class EndpointDefinition
    {
        public String ServicePath { get; set; }
        public String AuthenticationType { get; set; }
        public String Name { get; set; }
        public String Description { get; set; }
        public String Protocol { get; set; }
        public Uri ServerProvidedUri { get; set; }

        public string GetEndpointUri(string address)
        {
            if (ServerProvidedUri!=null)
            {
                return ServerProvidedUri.ToString();
            }

            // new Uri throws UriFormatException for a relative or malformed address.
            return GetEndpointUri((new Uri(address)));
        }
        public string GetEndpointUri(Uri uri)
        {
            var authority = Protocol == Uri.UriSchemeHttps ? uri.Host : uri.Authority;
            return string.Format(CultureInfo.InvariantCulture, "{0}://{1}/{2}", Protocol.ToString(), authority, ServicePath);
        }

        public EndpointDefinition()
        {
        }

        public EndpointDefinition(String url, String authenticationType, String name, String description)
        {
            // UriBuilder accepts a url without a scheme and then defaults to http.
            var uri = new UriBuilder(url).Uri;

            // ServicePath is taken from the path, without its leading "/".
            ServicePath = uri.AbsolutePath.TrimStart('/');
            AuthenticationType = authenticationType;
            Name = name;
            Description = description;
            Protocol = uri.Scheme;
            // Because this is always set here, GetEndpointUri(string) returns this full uri for
            // such definitions and ignores the address it is given.
            ServerProvidedUri = uri;
        }
    }
}
