namespace VideoOS.Recorder
{
	using System;
	using System.Collections;

	using VideoOS.Management.Common;
	using PatrollingSchema = VideoOS.Common.Integration.PatrollingSchema;
	using VideoOS.Recorder.ObjectModel;

	/// <summary>
	/// Holder of all data related to patrolling per ptz-device.
	/// </summary>
	internal sealed class PtzManagerDataHolder : IPtzManagerDataHolder
	{
		/// <summary>
		/// Only source of devices; controllers bind to a device lazily through it, so it must be
		/// set before any lookup.
		/// </summary>
		private IRecorderEnvironment _environment;

		// Lock mandatory: lock on the table itself.
		private Hashtable _patrollingSchemas = new Hashtable();

		// Lock mandatory: lock on the table itself.
		private Hashtable _ptzControllers = new Hashtable();

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOS.Recorder.PtzManagerDataHolder"/> class.
        /// </summary>
        /// <param name="environment">Recorder environment</param>
        public PtzManagerDataHolder(IRecorderEnvironment environment)
		{
			if (environment == null)
			{
				throw new ArgumentNullException("environment");
			}
            _environment = environment;
		}

        /// <summary>
        /// Hash of patrolling id and patrolling schema.
        /// </summary>
        internal Hashtable PatrollingSchemas
		{
			get { return _patrollingSchemas; }
		}

        /// <summary>
        /// Hash of controller id's and controllers.
        /// </summary>
        internal Hashtable PtzControllers
		{
			get { return _ptzControllers; }
		}

		/// <summary>
		/// Get the device specified by <paramref name="deviceId"/>.
		/// </summary>
		/// <param name="deviceId">Device id.</param>
		/// <returns>Device.</returns>
		public IDevice GetPtzDevice(Guid deviceId)
		{
			IDevice device = _environment.DeviceProvider.GetDevice(deviceId);
			if (device == null)
			{
				throw new PtzException("Device " + deviceId.ToString() + " does not exist", PtzErrorDetail.DeviceDoesNotExist);
			}
			if (!device.IsPtzDevice)
			{
				throw new PtzException("Device " + deviceId.ToString() + " is not a Ptz device", PtzErrorDetail.DeviceNotPtz);
			}
			return device;
		}

		/// <summary>
		/// Add a patrolling schema (profile).
		/// </summary>
		/// <param name="patrollingSchema">Patrolling schema (profile) to add.</param>
		public void AddSchema(PatrollingSchema patrollingSchema)
		{
			// Hashtable.Add throws on a duplicate id, so adding a schema twice fails; use
			// UpdateSchema to replace one.
			lock (_patrollingSchemas)
			{
				_patrollingSchemas.Add(patrollingSchema.Id, patrollingSchema);
			}
		}

		/// <summary>
		/// Get the patrolling schema (profile) specified by <paramref name="patrollingSchemaId"/>.
		/// </summary>
		/// <param name="patrollingSchemaId">Id of the patrolling schema (profile).</param>
		/// <returns>Patrolling schema (profile).</returns>
		public PatrollingSchema GetSchema(Guid patrollingSchemaId)
		{
			lock (_patrollingSchemas)
			{
				// The indexer returns null for an unknown key instead of throwing, so the null
				// check below is the only guard.
				PatrollingSchema profile = _patrollingSchemas[patrollingSchemaId] as PatrollingSchema;
				if (profile == null)
				{
					throw new PtzException("Unknown patrolling schema, id=" + patrollingSchemaId.ToString(), PtzErrorDetail.PatrolSchemaNotInitialized);
				}
				return profile;
			}
		}

		/// <summary>
		/// Update a patrolling schema (profile).
		/// </summary>
		/// <param name="patrollingSchema">Patrolling schema (profile) to update.</param>
		public void UpdateSchema(PatrollingSchema patrollingSchema)
		{
			lock (_patrollingSchemas)
			{
				// The indexer inserts when the id is absent, so an update of an unknown schema
				// silently adds it.
				_patrollingSchemas[patrollingSchema.Id] = patrollingSchema;
			}
		}

		/// <summary>
		/// Remove a patrolling schema (profile).
		/// </summary>
		/// <param name="patrollingSchemaId">Id of the patrolling schema (profile).</param>
		public void RemoveSchema(Guid patrollingSchemaId)
		{
			lock (_patrollingSchemas)
			{
				// Removing an unknown id is a no-op.
				_patrollingSchemas.Remove(patrollingSchemaId);
			}
		}

		/// <summary>
		/// Get a controller for the device specified by <paramref name="deviceId"/>.
		/// </summary>
		/// <param name="deviceId">PTZ device id.</param>
		/// <param name="createIfNonExisting">True to create a new controller if it does not exist, false to return null if it does not exist.</param>
		/// <param name="ptzManager">PTZ manager.</param>
		/// <returns>PTZ object to controll the PTZ device.</returns>
		public IPtzController GetOrAddPtzController(Guid deviceId, bool createIfNonExisting, PtzManager ptzManager)
		{
			IPtzController ptzController = null;
			lock (_ptzControllers)
			{
				// Lookup and creation share one lock so two callers can never create two
				// controllers for the same device.
				ptzController = _ptzControllers[deviceId] as IPtzController;
				if (ptzController == null && createIfNonExisting)
				{
					ptzController = new PtzController(_environment.AuditAndSystemLogger, ptzManager, deviceId);
					_ptzControllers[deviceId] = ptzController;
				}
			}

			// Device binding runs outside the table lock, so a slow device lookup does not block
			// other cameras; a controller may therefore be returned unbound.
			if (ptzController != null && ptzController.Device == null)
			{
				// Controller not attached to any device
				IDevice ptzDevice = _environment.DeviceProvider.GetDevice(deviceId);
				if (ptzDevice == null)
				{
					throw new PtzException("Device " + deviceId.ToString() + " does not exist", PtzErrorDetail.DeviceDoesNotExist);
				}
				if (!ptzDevice.IsPtzDevice)
				{
					throw new PtzException("Device " + deviceId.ToString() + " is not a Ptz device", PtzErrorDetail.DeviceNotPtz);
				}
				// Only preset-capable devices are bound; a PTZ device without presets leaves the
				// controller with a null Device and it is retried on the next call.
				if (ptzDevice.IsPresetDevice)
				{
					// Device and its started flag are read and set under the device lock so they
					// agree with each other.
					lock (ptzDevice)
					{
						ptzController.Device = ptzDevice;
						ptzController.IsDeviceStarted = ptzDevice.IsStarted;
					}
				}
			}
			return ptzController;
		}

		/// <summary>
		/// Remove a PTZ controller.
		/// </summary>
		/// <param name="deviceId">PTZ device id.</param>
		public void RemoveController(Guid deviceId)
		{
			lock (_ptzControllers)
			{
				_ptzControllers.Remove(deviceId);
			}
		}

		/// <summary>
		/// Get a clone off all controller objects.
		/// </summary>
		public ICollection GetControllersClone
		{
			get
			{
				lock (_ptzControllers)
				{
					// Cloning under the lock lets callers enumerate the values without holding the
					// lock while the table keeps changing.
					return ((Hashtable)_ptzControllers.Clone()).Values;
				}
			}
		}
	}
}
