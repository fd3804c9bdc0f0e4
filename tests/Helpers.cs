using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UpdateServer.Tests
{
    /// <summary>
    /// Serves a copy of stubs/raw, in Root, at the address that App.config names, with Python's
    /// http.server as the README does, and gives the built UpdateServer.exe beside the tests the
    /// same setting.
    /// </summary>
    public class StandIn : IDisposable
    {
        public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly string Root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        readonly Process server;

        public StandIn()
        {
            File.Copy(Path.Combine(Bin, "UpdateServer.Tests.dll.config"), Path.Combine(Bin, "UpdateServer.exe.config"), true);
            string raw = Path.GetFullPath(Path.Combine(Bin, "../../../../stubs/raw"));
            server = Process.Start(new ProcessStartInfo("bash", "-c 'cp -r \"" + raw + "\" \"" + Root + "\" && exec python3 -m http.server --bind 127.0.0.1 50960 --directory \"" + Root + "\" 2>/dev/null'") { UseShellExecute = false });
            Ui.WaitFor(() => Ui.Listening(50960));
        }

        public void Dispose()
        {
            server.Kill();
        }
    }

    [CollectionDefinition("stand-in")]
    public class StandInCollection : ICollectionFixture<StandIn> { }

    public static class Ui
    {
        public static void WaitFor(Func<bool> condition, int seconds = 60)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static bool Listening(int port)
        {
            try
            {
                new TcpClient("127.0.0.1", port).Close();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>
        /// The token that the tests' update server is started with and that its commands carry.
        /// </summary>
        public const string Token = "test";

        /// <summary>
        /// Starts the update server as the install step does, with Token, and waits until it listens.
        /// </summary>
        public static Process Serve()
        {
            Process server = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(StandIn.Bin, "UpdateServer.exe") + "\" mode server token " + Token) { UseShellExecute = false });
            WaitFor(() => Listening(5095));
            return server;
        }

        /// <summary>
        /// One command to the server on port 5095, as the install step sends it; gives the reply.
        /// </summary>
        public static string Send(string command)
        {
            using (TcpClient client = new TcpClient("127.0.0.1", 5095))
            {
                client.GetStream().Write(Encoding.UTF8.GetBytes(command), 0, Encoding.UTF8.GetByteCount(command));
                return new StreamReader(client.GetStream()).ReadToEnd();
            }
        }

        /// <summary>
        /// A server on port 5095 that answers each command with the next of the replies, and with
        /// the last of them from then on.
        /// </summary>
        public static TcpListener FakeServer(params string[] replies)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 5095);
            listener.Start();
            new Thread(() =>
            {
                // Accepting throws once the listener is stopped, which ends this thread.
                try
                {
                    for (int i = 0; ; i++)
                        using (TcpClient client = listener.AcceptTcpClient())
                        {
                            // Like the server, it takes the command to be whole after a pause of 100 ms.
                            client.GetStream().ReadTimeout = 100;
                            try { while (client.GetStream().ReadByte() >= 0) { } } catch (IOException) { }
                            byte[] reply = Encoding.UTF8.GetBytes(replies[Math.Min(i, replies.Length - 1)]);
                            client.GetStream().Write(reply, 0, reply.Length);
                        }
                }
                catch (SocketException) { }
            }) { IsBackground = true }.Start();
            return listener;
        }

        /// <summary>
        /// Closes the message boxes that are open and gives how many there were.
        /// </summary>
        public static int DismissMessages()
        {
            List<Form> messages = Application.OpenForms.Cast<Form>().Where(form => form.GetType().Name == "MessageBoxForm").ToList();
            messages.ForEach(message => message.Close());
            return messages.Count;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// A fresh working folder, where a root such as C:\Apps lands under Mono, and no trace of
        /// the app in the registry.
        /// </summary>
        public static void FreshMachine(string appId)
        {
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\RENROTOR UpdateServer\" + appId, false);
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\Classes\RENROTOR UpdateServer\" + appId, false);
        }

        /// <summary>
        /// The card of a project in stubs/raw, shown and filled in.
        /// </summary>
        public static AppIcon Card(string repository)
        {
            AppIcon card = new AppIcon("https://github.com/sampleowner/" + repository + "/tree/master");
            card.OnDetailsUpdated += (s, e) => { };
            Form host = new Form { Width = 760, Height = 300 };
            host.Controls.Add(card);
            host.Show();
            WaitFor(() => card.Enabled);
            return card;
        }

        /// <summary>
        /// Starts the update server as the install step would, clicks the card's button and walks
        /// the installer as a user: the root typed in the location step, Next whenever it is
        /// enabled, Back once from the type step when asked. Gives the steps shown, "message" for
        /// each message box closed, then "Finish".
        /// </summary>
        public static List<string> Wizard(AppIcon card, string button, bool allUsers = false, bool backOnce = false)
        {
            Process server = Serve();
            List<string> walk = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Installer installer = Application.OpenForms.OfType<Installer>().FirstOrDefault();
                if (installer == null) return;
                if (DismissMessages() > 0) walk.Add("message");
                // The test host is not UpdateServer.exe, so the install step is given the token of
                // the server started above rather than starting its own.
                object installStep = typeof(Installer).GetField("adminInstallerStep", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(installer);
                typeof(AdminInstallerClient).GetField("serverToken", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(installStep, Token);
                Control step = Find<Panel>(installer, "wizardContainerP").Controls[0];
                if (walk.LastOrDefault() != step.GetType().Name) walk.Add(step.GetType().Name);
                if (step is InstallationType) Find<RadioButton>(step, allUsers ? "multiCB" : "singleCB").Checked = true;
                if (step is InstallationLocation) Find<TextBox>(step, "rootTB").Text = @"C:\Apps";
                Button next = Find<Button>(installer, "nextB");
                // Finish turns on just before the install step tells the server to end.
                if (!next.Enabled || next.Text == "Finish" && !server.HasExited) return;
                if (step is InstallationType && backOnce)
                {
                    backOnce = false;
                    Find<Button>(installer, "previousB").PerformClick();
                    return;
                }
                if (next.Text == "Finish") walk.Add("Finish");
                next.PerformClick();
            };
            timer.Start();
            Find<Button>(card, button).PerformClick();
            timer.Stop();
            WaitFor(() => card.Enabled);
            return walk;
        }
    }
}
