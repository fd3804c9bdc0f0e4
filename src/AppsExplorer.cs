/*
 * A borderless window that lists every catalogued project and filters the list by a search box. On
 * load, a worker thread downloads the list of project roots and creates an AppIcon for each one.
 * It keeps each card in Apps and queues it in appControlsInQueue, and a UI timer then moves the
 * queued cards into the panel one per tick. A search rebuilds the panel from Apps, and the default
 * search key is applied again whenever a card reports its details.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace UpdateServer
{
    public partial class AppsExplorer : Form
    {
        /// <summary>
        /// When this is non-empty it is applied as the search each time a card finishes loading.
        /// </summary>
        string defaultSearchString = "";
        public AppsExplorer():base()
        {
            InitializeComponent();
        }
        public AppsExplorer(string defaultSearchKey)
        {
            InitializeComponent();
            defaultSearchString = defaultSearchKey;
        }
        /// <summary>
        /// Drag state for the borderless form: lastLocation is the client point where the mouse was
        /// pressed.
        /// </summary>
        bool mouseDown;
        Point lastLocation;

        private void AppsExplorer_MouseDown(object sender, MouseEventArgs e)
        {
            mouseDown = true;
            lastLocation = e.Location;
        }

        private void AppsExplorer_MouseMove(object sender, MouseEventArgs e)
        {
            if (mouseDown)
            {
                // The form moves by the cursor's offset from the press point: pressed at (10,10)
                // and now at (15,12), it moves right 5 and down 2.
                Location = new Point(
                    (this.Location.X - lastLocation.X) + e.X, (this.Location.Y - lastLocation.Y) + e.Y);

                this.Update();
            }
        }

        private void AppsExplorer_MouseUp(object sender, MouseEventArgs e)
        {
            mouseDown = false;
        }
        /// <summary>
        /// Filled by the loading thread through Invoke and drained by the timer, both on the UI
        /// thread, while Apps keeps every card for searching.
        /// </summary>
        List<Control> appControlsInQueue = new List<Control>();
        List<AppIcon> Apps = new List<AppIcon>();
        private void AppsExplorer_Load(object sender, EventArgs e)
        {
            new Thread(() =>
            {
                string url = GitHubHelper.rawContentServer + @"/cymeto/ZenvoVexUpdateServer/master/projects.txt";
                using (WebClient wc = new WebClient())
                { 
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    string projectListString;
                    try
                    {
                        projectListString = wc.DownloadString(url);
                    }
                    catch (WebException)
                    {
                        Invoke(new Action(() =>
                        {
                            statusPB.Visible = false;
                            statusL.Text = "The apps library could not be downloaded.";
                        }));
                        return;
                    }

                    // Splitting on both \r and \n with empty entries removed means CRLF line ends
                    // and blank lines produce no cards.
                    foreach (string projectRoot in projectListString.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        AppIcon i = new AppIcon(projectRoot);
                        Invoke(new Action(() => appControlsInQueue.Add(i)));
                        // Each card's details arrive separately, so running the search again after
                        // each one lets later cards match too.
                        i.OnDetailsUpdated += (s2, e2) =>
                        {
                            Invoke(new Action(() =>
                            {
                                if (defaultSearchString != "")
                                {
                                    searchTB.Text = defaultSearchString;
                                    searchTB_TextChanged(this, new EventArgs());
                                }
                            }));
                        };
                        Invoke(new Action(() => Apps.Add(i)));
                    }
                    // The search box appears only after every card has been created.
                    Invoke(new Action(() =>
                    {
                        statusPB.Visible = false;
                        statusL.Visible = false;
                        searchTB.Visible = true;
                        searchL.Visible = true;
                    }));
                }
            }).Start();
        }

        /// <summary>
        /// The Windows Forms timer ticks every 100 ms by default, so cards appear one at a time at
        /// that rate.
        /// </summary>
        private void iconAdderT_Tick(object sender, EventArgs e)
        {
            if(appControlsInQueue.Count > 0)
            {
                appControlsInQueue[0].Width = appContainerFLP.Width - 33;
                appContainerFLP.Controls.Add(appControlsInQueue[0]);
                appControlsInQueue.RemoveAt(0);
                // A search in force filters the card just added as well.
                if (searchTB.Text != "") searchTB_TextChanged(this, new EventArgs());
            }
        }
        /// <summary>
        /// Turns a wildcard pattern into an anchored regex: "*foo*bar*" becomes "^.*foo.*bar.*$",
        /// and ? matches a single character.
        /// </summary>
        private static string WildCardToRegular(string value)
        {
            return "^" + System.Text.RegularExpressions.Regex.Escape(value).Replace("\\?", ".").Replace("\\*", ".*") + "$";
        }
        private void searchTB_TextChanged(object sender, EventArgs e)
        {
            // Words become wildcard parts: "Foo  Bar" gives "*foo*bar*", and empty text gives
            // "**", which matches any text.
            string key = ("*" + String.Join("*", searchTB.Text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) + "*").ToLower();
            appContainerFLP.Controls.Clear();
            // A case-insensitive exact AppID match shows that one card alone and ends the search.
            foreach (AppIcon ai in Apps)
            {
                if (searchTB.Text.ToUpper() == ai.AppID.ToUpper())
                    if (!appContainerFLP.Controls.Contains(ai))
                    {
                        appContainerFLP.Controls.Add(ai);
                        return;
                    }
            }
            // Title matches are added first, then About, then Company, so title hits are listed
            // higher and the Contains check adds each card once.
            foreach (AppIcon ai in Apps)
            {
                string compStr = ai.Title.ToLower();
                if (System.Text.RegularExpressions.Regex.IsMatch(compStr, WildCardToRegular(key)))
                    if (!appContainerFLP.Controls.Contains(ai))
                        appContainerFLP.Controls.Add(ai);
            }
            foreach (AppIcon ai in Apps)
            {

                string compStr = ai.About.ToLower();
                if (System.Text.RegularExpressions.Regex.IsMatch(compStr, WildCardToRegular(key)))
                    if (!appContainerFLP.Controls.Contains(ai))
                        appContainerFLP.Controls.Add(ai);
            }
            foreach (AppIcon ai in Apps)
            {

                string compStr = ai.Company.ToLower();
                if (System.Text.RegularExpressions.Regex.IsMatch(compStr, WildCardToRegular(key)))
                    if (!appContainerFLP.Controls.Contains(ai))
                        appContainerFLP.Controls.Add(ai);
            }
        }

        private void exitB_Click(object sender, EventArgs e)
        {
            // Environment.Exit ends the process without raising FormClosing.
            System.Environment.Exit(1);
        }

        private void AppsExplorer_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every close request is cancelled, so the window closes only through the Exit button.
            e.Cancel = true;
        }
    }
}
