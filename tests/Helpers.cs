using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UpdateServer.Tests
{
    /// <summary>
    /// Serves stubs/raw at the address that App.config names, with Python's http.server as the
    /// README does, and gives the built UpdateServer.exe beside the tests the same setting.
    /// </summary>
    public class StandIn : IDisposable
    {
        public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        readonly Process server;

        public StandIn()
        {
            File.Copy(Path.Combine(Bin, "UpdateServer.Tests.dll.config"), Path.Combine(Bin, "UpdateServer.exe.config"), true);
            string raw = Path.GetFullPath(Path.Combine(Bin, "../../../../stubs/raw"));
            server = Process.Start(new ProcessStartInfo("bash", "-c 'exec python3 -m http.server --bind 127.0.0.1 50960 --directory \"" + raw + "\" 2>/dev/null'") { UseShellExecute = false });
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
        /// enabled, Back once from the type step when asked. Gives the steps shown, then "Finish".
        /// </summary>
        public static List<string> Wizard(AppIcon card, string button, bool allUsers = false, bool backOnce = false)
        {
            Process server = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(StandIn.Bin, "UpdateServer.exe") + "\" mode server") { UseShellExecute = false });
            WaitFor(() => Listening(5095));
            List<string> walk = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Installer installer = Application.OpenForms.OfType<Installer>().FirstOrDefault();
                if (installer == null) return;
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
