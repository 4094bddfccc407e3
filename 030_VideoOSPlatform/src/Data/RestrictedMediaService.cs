namespace VideoOS.Platform.Data
{
    /// <summary>
    /// RestrictedMediaService for managing Restricted media and Restricted media live
    /// </summary>
    public class RestrictedMediaService
    {
        private static RestrictedMediaService _instance = null;

        /// <summary>
        /// Singleton for RestrictedMediaService.
        /// </summary>
        public static RestrictedMediaService Instance
        {
            get
            {
                // Created on first read, so an instance set earlier is kept.
                if (_instance == null)
                    _instance = new RestrictedMediaService();

                return _instance;
            }
            set
            {
                // Setting null makes the next read create a fresh default instance.
                _instance = value;
            }
        }
    }
}
