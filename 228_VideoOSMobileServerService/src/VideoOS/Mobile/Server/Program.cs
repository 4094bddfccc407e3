using System;
using System.Linq;
using System.ServiceProcess;
using System.Windows.Forms;
using VideoOS.Mobile.Portable.Interfaces;

namespace VideoOS.Mobile.Server
{
    /// <summary>
    /// The shared start of the mobile server: as a Windows service, or in the foreground with
    /// "-console" (until Enter) or "-x" (with the product's main form, until it closes).
    /// </summary>
    public static class Program
    {
        public interface IMainFormFactory<in T>
        {
            Form CreateMainForm(T service);
        }

        public static void MainFunc<T>(string[] args, IMainFormFactory<T> mainFormFactory) where T : ServiceBase, IControl, new()
        {
            var service = new T();
            if (args.Contains("-x"))
            {
                service.Start();
                Application.Run(mainFormFactory.CreateMainForm(service));
                service.Stop();
            }
            else if (args.Contains("-console"))
            {
                service.Start();
                Console.WriteLine(service.ServiceName + " is running. Press Enter to stop.");
                Console.ReadLine();
                service.Stop();
            }
            else
            {
                ServiceBase.Run(service);
            }
        }
    }
}
