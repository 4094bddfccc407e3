// Example host: stands for an outside COM container of the Calbevia video control (a web page or a
// native app). It does only the container's part: it places the control in a form, creates the
// control's server session, hands it a server address and credentials, and prints the session's
// login outcome as the control reports it.
using System;
using System.Windows.Forms;
using Calbevia.AxWrapper;

namespace ActiveXContainer
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: ActiveXContainer <server url> <user> <password>");
                return 2;
            }
            var form = new Form { Text = "Calbevia video control", Width = 640, Height = 480 };
            var control = new CalbeviaVideoControl { Dock = DockStyle.Fill };
            form.Controls.Add(control);
            form.Shown += (sender, e) =>
            {
                var session = (CalbeviaSession)((ICalbeviaVideo)control).CreateServerSession();
                session.LoginDone += (s, login) =>
                {
                    Console.WriteLine("Login done: {0} {1}", login.Result, login.Exception != null ? login.Exception.Message : null);
                    form.Text = "Calbevia video control: " + login.Result;
                };
                control.Session = session;
                var info = (Calbevia.AxWrapper.Models.ServerInfo)session.CreateLoginInfo();
                info.Url = args[0];
                info.HostName = new Uri(args[0]).Host;
                info.ServerType = (ServerType)Enum.Parse(typeof(ServerType), args.Length > 3 ? args[3] : "Corporate");
                info.Username = args[1];
                info.Password = args[2];
                session.LoginAsync(info);
            };
            Application.Run(form);
            return 0;
        }
    }
}
