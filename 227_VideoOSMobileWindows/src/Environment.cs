using VideoOS.Mobile.Portable.Common;
using VideoOS.Mobile.Portable.Encryption;
using VideoOS.Mobile.Portable.Http.WebClient;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Net;
using VideoOS.Mobile.Portable.Upnp;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Binary;
using VideoOS.Mobile.Windows.Encryption;
using VideoOS.Mobile.Windows.Net;
using VideoOS.Mobile.Windows.Upnp;
using VideoOS.Mobile.Windows.Utilities;
using VideoOS.Mobile.Windows.VideoChannel;

namespace VideoOS.Mobile.Windows
{
    /// <summary>
    /// This class is created to centralize the <see cref="VideoOS.Mobile.Portable"/> library implementation for Windows.
    /// Your app needs to use this class in order to get the library working.
    /// </summary>
    public class Environment
    {
        /// <summary>
        /// A single shared instance; the private constructor stops other copies.
        /// </summary>
        public static Environment Instance = new Environment();


        /// <summary>
        /// Initialize the Windows implementation.
        /// </summary>
        private Environment() { }

        /// <summary>
        /// Initialize the the Windows implementation.
        /// </summary>
        public void Initialize()
        {
            // The next line is telling the portable library where our parser implementation can be found.
            BinaryFrameHeaderHelper.Instance.Implementer = BinaryFrameHeaderImplementer.Instance;


            // The next line is telling the portable library where our encryption implementation can be found.
            PBE.AesCrypterFactory = new AesCrypterFactory();

            // The next line is telling the portable library where our encryption implementation can be found.
            Portable.Encryption.RandomGeneratorFactory.Instance.Implementer = new Encryption.RandomGeneratorFactory();

            // The next line is telling the portable library where our encryption implementation can be found.
            Portable.Encryption.Sha512Hasher.Sha512HasherFactory = new Sha512HasherFactory();

            // The next line is telling the portable library where our encryption implementation can be found.
            BigInteger.Factory = new BigIntegerImplementerFactory();

            // The next line is telling the portable library where our Upnp implementation can be found.
            UpnpDeviceDescriptionSerializer.Instance.Implementer = new UpnpDeviceDescriptionSerializerImplementer();


            // The next line is telling the portable library where our system environment implementation can be found.
            SystemEnvironment.Instance.Implementer = new OsVerionImplementer();

            // The next line is telling the portable library where our log implementation can be found.
            Logger.Instance.Implementer = Log.LogImplementer.Instance;


            // The next line is telling the portable library where our HTTP web client implementation can be found.
            Portable.Http.WebClient.WebClient.WebClientFactory = new WebClientFactory();

            // The next line is telling the portable library where our Socket multicast client implementation can be found.
            MulticastClient.MulticastClientFactory = new Net.MulticastClientFactory();

            // The next line is telling the portable library where our Socket network interface implementation can be found.
            NewtorkInterface.NewtorkInterfaceFactory = new NetworkInterfacesFactory();
        }
    }
}
