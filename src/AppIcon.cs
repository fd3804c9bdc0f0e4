/*
 * Shows one catalogued project as a card and keeps its install state current. refreshAll fetches
 * the project's summary and icon on a worker thread, then on the UI thread fills the labels and
 * public fields, derives latestVersion and calls UpdateInstallButtonText, which compares it with
 * the installed version found through the registry, before raising OnDetailsUpdated. The Install,
 * Repair and Uninstall buttons each end by calling refreshAll, so the card shows the new state
 * afterwards.
 */
using System;
using Microsoft.Win32;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace UpdateServer
{
    public partial class AppIcon : UserControl
    {
        /// <summary>
        /// These public fields copy the label texts after each refresh, so the search in the
        /// explorer can read them without touching the controls.
        /// </summary>
        public string Title = "";
        public string About = "";
        public string Company = "";
        public string whatsNew = "";
        public string AppID = "";
        public Image Icon;
        public string UpdatedOn { get; set; } = "";
        /// <summary>
        /// latestVersion stays -1 until a refresh parses the published version, and curVersion
        /// stays 0 until an installed version is read.
        /// </summary>
        public int latestVersion { get; set; } = -1;
        public int curVersion { get; set; } = 0;
        /// <summary>
        /// Both flags are set by UpdateInstallButtonText: InstalledByAdmin when the machine-wide
        /// key exists, IsANewInstall when no installed version could be read.
        /// </summary>
        public bool InstalledByAdmin = false;
        public bool IsANewInstall = false;
        public string projectRoot = "";
        /// <summary>
        /// Set to the installed Path only when that folder's summary file yields a version, and
        /// passed on as the installation root when uninstalling.
        /// </summary>
        public string updateRoot = "";
        /// <summary>
        /// Raised on the UI thread after every successful refresh.
        /// </summary>
        public event EventHandler OnDetailsUpdated;

        public AppIcon():base()
        {
            InitializeComponent();
        }
        public AppIcon(string projectRoot):base()
        {
            InitializeComponent();
            this.projectRoot = projectRoot;
            // The fetch starts before the control has a window handle, which the retry loop in
            // refreshAll has to cope with.
            refreshAll();
        }
        /// <summary>
        /// Decides between Install, Update and the disabled latest-version state, and it needs
        /// AppID and latestVersion to be set first.
        /// </summary>
        public void UpdateInstallButtonText()
        {
            RegistryKey appData = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
            // The machine-wide key is tried first, so an all-users install takes precedence over a
            // per-user one.
            appData = appData.OpenSubKey(@"Software\Classes\RENROTOR UpdateServer\" + AppID, RegistryKeyPermissionCheck.ReadSubTree);
            if (appData == null)
            {
                appData = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
                appData = appData.OpenSubKey(@"Software\RENROTOR UpdateServer\" + AppID);
                InstalledByAdmin = false;
            }
            else
                InstalledByAdmin = true;
            if (appData == null)
            {
                installB.Text = "Install";
                installB.Enabled = true;
                IsANewInstall = true;
            }
            else
            {
                IsANewInstall = false;
                // The install folder comes from the key's Path value, and the installed version is
                // read from its ApplicationUpdates\Summary.txt.
                string path = appData.GetValue("Path").ToString();
                appData.Close();
                try
                {
                    string version = GitHubHelper.getParamFromSummary(File.ReadAllText(Path.Combine(path, @"ApplicationUpdates\Summary.txt")), "Version", "--");
                    curVersion = Int32.Parse(version);
                    updateRoot = path;
                    // For example, latestVersion 5 and curVersion 3 give "Update from v3 to v5",
                    // while 5 and 5 disable the button.
                    if (latestVersion > curVersion)
                    {
                        installB.Text = "Update from v" + curVersion + " to v" + latestVersion;
                        installB.Enabled = true;
                    }
                    else
                    {
                        installB.Text = "Latest version installed";
                        installB.Enabled = false;
                    }
                    modifyB.Visible = true;
                    uninstallB.Visible = true;
                }
                catch
                {
                    // A missing or unparsable summary counts as not installed, so Install is
                    // offered again.
                    IsANewInstall = true;
                    installB.Text = "Install";
                    installB.Enabled = true;
                }
            }
        }
        private void installB_Click(object sender, EventArgs e)
        {
            // Repair is wired to this same handler and differs only in resetting curVersion before
            // the dialog receives this control.
            if (sender == modifyB)
            {
                curVersion = 0;
            }
            Installer i = new Installer(this);
            i.StartPosition = FormStartPosition.CenterParent;
            // ShowDialog blocks until the installer closes, so the refresh sees its result.
            i.ShowDialog();
            refreshAll();          
        }
        private void uninstallB_Click(object sender, EventArgs e)
        {
            // The dialog defaults to No, and refreshAll runs whatever the answer.
            if (MessageBox.Show(this, "You are about to uninstall " + Title + " completely from your computer. Any user file created in the installation directory will also be DELETED in this process. \r\n\r\n Do you want to continue?", "Uninstalling " + Title, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                Process uninstallerP = new Process();
                // This executable is started again with name/value argument pairs, and the quoted
                // values keep spaces in paths intact.
                uninstallerP.StartInfo = new ProcessStartInfo(Application.ExecutablePath, "mode uninstall appid " + QuoteArgument(AppID) + " adminmode " + (InstalledByAdmin ? "true" : "false") + " isntallationroot " + QuoteArgument(updateRoot));
                // The runas verb requests elevation, which needs an all-users install to be
                // removed, and it only applies when UseShellExecute is true.
                if (InstalledByAdmin)
                    uninstallerP.StartInfo.Verb = "runas";
                uninstallerP.StartInfo.UseShellExecute = true;
                try
                {
                    uninstallerP.Start();
                    // Blocks the UI thread until the uninstall process ends.
                    uninstallerP.WaitForExit();
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    // A declined elevation prompt leaves the application installed.
                }
            }
            refreshAll();
        }

        /// <summary>
        /// Quotes a value by the usual Windows command-line rules. Backslashes are doubled only
        /// before a quote or the closing quote: a"b becomes "a\"b" and C:\dir\ becomes "C:\dir\\".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value ?? "")
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (c == '"')
                    sb.Append('\\', backslashes * 2 + 1);
                else
                    sb.Append('\\', backslashes);
                sb.Append(c);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so that the closing quote is not escaped.
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        private void refreshAll()
        {
            // The card stays disabled until the worker thread has filled it in.
            Enabled = false;
            new System.Threading.Thread(() =>
            {
                // This sets the process-wide protocol before any download.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                string summary = GitHubHelper.getProjectSummary(projectRoot);
                // The summary is fetched once, while the icon is fetched again on every attempt.
                while (true)
                {
                    Image img = GitHubHelper.getIcon(projectRoot);
                    try
                    {
                        // Invoke throws while the control has no window handle, for example before
                        // the timer has added it to the panel, and it also rethrows any exception
                        // raised inside the delegate. Only the first case leads to another attempt,
                        // as the second would repeat. Under Mono, Invoke runs the delegate on this
                        // thread until the card's handle is fully created, and controls made there
                        // never get their clicks, so it waits.
                        if (!InvokeRequired) continue;
                        Invoke(new Action(() =>
                        {
                            // Repair and Uninstall are hidden here and shown again only when an
                            // installed version is read.
                            modifyB.Visible = false;
                            uninstallB.Visible = false;
                            Icon = img;
                            packImageP.BackgroundImage = img;
                            titleL.Text = GitHubHelper.getParamFromSummary(summary, "Application Title", "--");
                            publisherL.Text = GitHubHelper.getParamFromSummary(summary, "Company", "--");
                            versionL.Text = GitHubHelper.getParamFromSummary(summary, "Current Version", "--");
                            lastUpdatedL.Text = GitHubHelper.getParamFromSummary(summary, "Last Updated", "--");
                            aboutL.Text = GitHubHelper.getParamFromSummary(summary, "About", "--");
                            whatsNewTB.Text = GitHubHelper.getParamFromSummary(summary, "What's New", "--");
                            AppID = GitHubHelper.getParamFromSummary(summary, "App ID", "--");

                            Title = titleL.Text;
                            Company = publisherL.Text;
                            About = aboutL.Text;
                            whatsNew = whatsNewTB.Text;
                            latestVersion = Int32.TryParse(versionL.Text, out int published) ? published : -1;
                            UpdatedOn = lastUpdatedL.Text;

                            UpdateInstallButtonText();
                            statusPB.Visible = false;
                            Enabled = true;
                            OnDetailsUpdated.Invoke(this, new EventArgs());
                        }));
                    }
                    catch
                    {
                        if (!IsHandleCreated) continue;
                    }
                    break;
                }
            }).Start();
        }
    }
}
