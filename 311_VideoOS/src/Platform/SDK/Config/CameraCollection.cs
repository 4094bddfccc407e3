/*
 * Keeps cameras keyed by their Guid, either starting empty or built from a recorder's camera list
 * with each entry wrapped in a CameraOnServer. Adding a camera whose Guid is already present
 * replaces the earlier entry instead of throwing.
 */
using System.Collections.Generic;

namespace VideoOS.Platform.SDK.Config
{
	internal class CameraCollection
	{
        private Dictionary<System.Guid, ICamera> _cameras = new Dictionary<System.Guid, ICamera>();

        internal CameraCollection()
        {
        }

        internal CameraCollection(ISystemInfo systemInfo, IRecorder recorder, SDK.Interface.IRecorderInfo recorderInfo)
		{
			foreach (SDK.Interface.ICameraInfo ci in recorderInfo.Cameras)
			{
				ICamera camera = new CameraOnServer(systemInfo, recorder, ci);
                _cameras[camera.Guid] = camera;
			}
		}

	    internal void Remove(ICamera item)
	    {
	        _cameras.Remove(item.Guid);
	    }

	    public ICamera this[System.Guid id]
        {
            // Throws KeyNotFoundException for an unknown Guid, so check ContainsKey first.
            get { return _cameras[id]; }
        }

        public void Add(ICamera camera)
	    {
	        _cameras[camera.Guid] = camera;
	    }

	    internal void AddRange(CameraCollection collection)
	    {
	        // A null collection adds nothing.
	        if (collection == null)
	            return;
	        foreach (ICamera camera in collection)
	        {
	            _cameras[camera.Guid] = camera;
	        }
	    }

	    internal bool ContainsKey(System.Guid guid)
	    {
	        return _cameras.ContainsKey(guid);
	    }

	    public System.Collections.Generic.IEnumerator<ICamera> GetEnumerator()
	    {
	        return _cameras.Values.GetEnumerator();
        }
    }
}
