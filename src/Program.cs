/*
 * Reads command-line arguments as key/value pairs and chooses a mode. It runs the apps explorer,
 * an update server, the update creator or an uninstaller. Without a "mode" argument, the mode and
 * its key come from the executable's file name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace UpdateServer
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // TLS 1.2 is set before any mode starts, so all later web requests in the process use
            // it.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            Dictionary<string, string> Args = new Dictionary<string, string>();
            // Arguments must alternate between key and value, e.g. "mode server"; an odd count or
            // a repeated key throws before any mode starts.
            for (int i = 0; i < args.Length; i += 2)
            {
                Args.Add(args[i], args[i + 1]);
            }

            if (!Args.ContainsKey("mode"))
            {
                // The name is compared in lower case, so "UpdateCreator.exe" and
                // "updatecreator.exe" both select creator mode.
                if (Path.GetFileNameWithoutExtension(Application.ExecutablePath).ToLower() == "updatecreator")
                {
                    Args["mode"] = "creator";
                    Args["projectroot"] = Path.GetDirectoryName(Application.ExecutablePath);
                }
                else if (Path.GetFileNameWithoutExtension(Application.ExecutablePath).ToLower() == "updater")
                {
                    Args["mode"] = "installer";
                    try
                    {
                        // If reading Summary.txt next to the executable or extracting the "App ID"
                        // value throws, the catch uses the executable's folder as the search key.
                        Args["searchkey"] = GitHubHelper.getParamFromSummary(File.ReadAllText(
                            Path.Combine(
                                Path.GetDirectoryName(Application.ExecutablePath), @"ApplicationUpdates\Summary.txt"))
                                , "App ID", "--");
                    }
                    catch
                    {
                        Args["searchkey"] = Path.GetDirectoryName(Application.ExecutablePath);
                    }
                }
                else if (Path.GetFileNameWithoutExtension(Application.ExecutablePath).ToLower().StartsWith("installer"))
                {
                    Args["mode"] = "installer";
                    // The first 9 characters are the "installer" prefix, so a file named
                    // "Installer MyApp" gives the key "MyApp".
                    Args["searchkey"] = Path.GetFileNameWithoutExtension(Application.ExecutablePath).Substring(9).Trim();
                }
                else
                {
                    Args["mode"] = "installer";
                    Args["searchkey"] = "";
                }
            }

            // A mode that matches none of these branches runs nothing, and the process exits.
            if (Args["mode"] == "installer")
            {
                string searchKey = "";
                // A search key can be missing when "mode" was passed explicitly; the explorer then
                // gets an empty string.
                if (Args.ContainsKey("searchkey"))
                {
                    searchKey = Args["searchkey"];
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                var AppsExplorer = new UpdateServer.AppsExplorer(searchKey);
                AppsExplorer.StartPosition = FormStartPosition.CenterScreen;
                Application.Run(AppsExplorer);
            }
            else if (Args["mode"] == "server")
            {
                // The install step that starts the server passes the token that its commands carry.
                new UpdateServer.Server() { Token = Args["token"] }.Run();
            }
            else if (Args["mode"] == "creator")
            {
                string projectRoot = "";
                if (Args.ContainsKey("projectroot")) projectRoot = Args["projectroot"];

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                var UpdateCreator = new UpdateServer.UpdateCreator(projectRoot);
                UpdateCreator.StartPosition = FormStartPosition.CenterScreen;
                Application.Run(UpdateCreator);
            }
            else if (Args["mode"] == "uninstall")
            {
                // A missing appid, isntallationroot or adminmode key throws KeyNotFoundException,
                // which the catch shows in a message box; only the exact value "true" turns on
                // admin mode.
                try
                {
                    string appid = Args["appid"];
                    string installationRoot = Args["isntallationroot"];

                    string adminmode = Args["adminmode"];

                    new Uninstaller().Run(appid, installationRoot, adminmode == "true");
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }
    }
}
