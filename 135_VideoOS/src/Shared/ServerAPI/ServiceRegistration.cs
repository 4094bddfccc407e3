using System;
using System.Collections.Generic;

namespace VideoOS.Shared.ServerAPI
{
	/// <summary>
	/// Object used to store and maintain the information about a registered service on the server.
	/// </summary>
	public class ServiceRegistration
	{
        private Guid _type;
        private List<string> _uri;
        private string _name;
        private string _servicData;
        private string _description;
        private Guid _instance;
		private bool _trusted;

        /// <summary>
        /// Type of the service, to allow filtering on this, but also to use in code to use the value - like "74ED3F9C-26CB-4d8f-98BD-E12A3951F41F" for the Status APIs.
        /// </summary>
        public Guid Type
		{
			get { return _type; }
		}

        /// <summary>
        /// Service description if defined.
        /// </summary>
        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// Instance Id specific for the registered service (if multiple of same type is available).
        /// </summary>
        public Guid Instance
        {
            get { return _instance; }
        }

		/// <summary>
		/// Defines if the service registration is trusted or not.
		/// </summary>
		public bool Trusted
        {
            get { return _trusted; }
        }


		/// <summary>
		/// Name is the full service name - used for displaying/presentation in the UI.
		/// </summary>
		public string Name
		{
			get { return _name; }
		}


		/// <summary>
		/// URI is the end point uris supported by the service.
		/// </summary>
		public List<string> URIs
		{
			get
			{
				return _uri;
			}
		}

		/// <summary>
		/// Service Data is the internal dynamic data used - only needed/used by external service plugins with very special/specific needs.
		/// Can for MobileServer be used to determine the MobileWeb port.
		/// </summary>
		public string ServiceData
		{
			get
            {
                return _servicData;
            }
		}
		/// <summary>
		/// Create ServiceRegistration object for use internally or externally
		/// </summary>
		public ServiceRegistration(Guid type, string[] uri, string name, string serviceData, Guid instance, string description, bool trusted)
        {
			_type = type;
			// Copies the array, so later changes to the caller's array do not show here; a null
			// array throws ArgumentNullException.
			_uri = new List<string>(uri);
            _name = name;
			_servicData = serviceData;
            _instance = instance;
            _description = description;
			_trusted = trusted;
		}
	}

	/// <summary>
	/// Encapsulating the management of <see cref="ServiceRegistration"/> objects.
	/// </summary>
	public class ServiceRegistrations
	{
		/// <summary>
		/// Registrations are kept in insertion order and duplicates are not removed.
		/// </summary>
		private List<ServiceRegistration> _serviceRegistrations = new List<ServiceRegistration>();

		/// <summary>
		/// Create ServiceRegistrations object for management of such objects
		/// </summary>
		public ServiceRegistrations()
		{
		}

        /// <summary>
        /// Add another <see cref="ServiceRegistration"/> to the list of supported Service Registrations
        /// </summary>
        public void AddServiceRegistration(ServiceRegistration serviceRegistration)
        {
            // Null entries are accepted and stored as they are.
            _serviceRegistrations.Add(serviceRegistration);
        }

        /// <summary>
        /// Add a list of <see cref="ServiceRegistration"/> to the list of supported Service Registrations
        /// </summary>
        public void AddServiceRegistration(List<ServiceRegistration> serviceRegistrations)
        {
            // A null list throws ArgumentNullException from AddRange.
            _serviceRegistrations.AddRange(serviceRegistrations);
        }

        /// <summary>
        /// Get a read only list of all the <see cref="ServiceRegistration"/>.
        /// </summary>
        /// <returns>A read only list of registered services</returns>
        public System.Collections.ObjectModel.ReadOnlyCollection<ServiceRegistration> GetServiceRegistrations()
        {
            // The wrapper is a live view: registrations added later show up through it.
            return new System.Collections.ObjectModel.ReadOnlyCollection<ServiceRegistration>(_serviceRegistrations);
        }

        /// <summary>
        /// Get a read only list with <see cref="ServiceRegistration"/> that has the specific Service Registration Type.
        /// The overloaded method can be used if no filtering is needed.
        /// </summary>
        /// <param name="serviceType">Service Registration Type to filter on</param>
        /// <returns>Filtered list of registered services</returns>
        public System.Collections.ObjectModel.ReadOnlyCollection<ServiceRegistration> GetServiceRegistrations(Guid serviceType)
        {
			// Unlike the unfiltered overload, this returns a snapshot that later additions do not
			// change.
			List<ServiceRegistration> filteredList = new List<ServiceRegistration>();
			foreach(ServiceRegistration serviceRegistration in _serviceRegistrations)
            {
				// A null entry in the list would throw here when its Type is read.
				if(serviceRegistration.Type == serviceType)
                {
					filteredList.Add(serviceRegistration);
                }
            }
			return new System.Collections.ObjectModel.ReadOnlyCollection<ServiceRegistration>(filteredList);
        }
    }
}
