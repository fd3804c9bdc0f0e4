/*
 * Shows the release notes of each version newer than the installed one, fetched on a background
 * thread the first time the step gets a parent. For each version it reads a summary through
 * GitHubHelper and stores it in InputArgs.DialogData. It appends the version's publish date and
 * notes to the read-only text box through Invoke. The summed update size is stored as
 * "installation size". Next stays disabled until the fetch ends, and Back is never offered.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace UpdateServer
{
    public class About_to_install : WizardStep
    {
        private TextBox whatsNewTB;
        private Label label5;
        private IContainer components = null;

        public About_to_install()
        {
            InitializeComponent();
            ChangeGoToNext(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public override bool CanGoBack
        {
            get { return false; }
        }

        private void About_to_install_ParentChanged(object sender, EventArgs e)
        {
            // The text box starts as "--" from InitializeComponent and is cleared right after, so
            // the fetch runs only on the first parent change; later attach or detach events return
            // here.
            if (whatsNewTB.Text != "--") return;
            whatsNewTB.Text = "";
            if (this.Parent == null) return;
            ChangeGoToNext(false);

            new Thread(() =>
            {
                string projectSummary = GitHubHelper.getProjectSummary(InputArgs.DialogData["project root"]);
                int currVers = Convert.ToInt16(InputArgs.DialogData["current version"]);
                int lastVers = Convert.ToInt16(InputArgs.DialogData["latest version"]);
                double size = 0;
                // Counts down, newest first: with current 3 and latest 5 it fetches versions 5 and
                // 4, never the installed one.
                for (int v = lastVers; v > currVers; v--)
                {
                    string uSummary = GitHubHelper.getUpdateSummary(InputArgs.DialogData["project root"], v);
                    InputArgs.DialogData.Add("v" + v + " summary", uSummary);
                    string sizeS = GitHubHelper.getParamFromSummary(uSummary, "Update Size", "0");
                    // A size such as "12.5MB" is cut to "12.5" before parsing; a missing size
                    // falls back to "0".
                    if (sizeS.Contains("MB")) sizeS = sizeS.Substring(0, sizeS.IndexOf("MB"));
                    size += Convert.ToDouble(sizeS);

                    this.Invoke(new Action(() =>
                    {
                        whatsNewTB.Text += "Version " + v + "\r\n";
                        whatsNewTB.Text += "Published on: " + GitHubHelper.getParamFromSummary(uSummary, "Published on", "--") + "\r\n";
                        whatsNewTB.Text += "\r\nRelease Notes:\r\n" + GitHubHelper.getParamFromSummary(uSummary, "What's New", "--") + "\r\n";
                        whatsNewTB.Text += "\r\n------------------------------------\r\n\r\n";
                    }));
                }
                InputArgs.DialogData.Add("installation size", size.ToString());
                ChangeGoToNext(true);
            }).Start();
            
        }

        private void InitializeComponent()
        {
            this.whatsNewTB = new TextBox();
            this.label5 = new Label();
            this.SuspendLayout();
            // 
            // whatsNewTB
            // 
            this.whatsNewTB.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.whatsNewTB.BorderStyle = BorderStyle.None;
            this.whatsNewTB.Font = new Font("Microsoft Sans Serif", 9.75F);
            this.whatsNewTB.Location = new Point(137, 3);
            this.whatsNewTB.Multiline = true;
            this.whatsNewTB.Name = "whatsNewTB";
            this.whatsNewTB.ReadOnly = true;
            this.whatsNewTB.ScrollBars = ScrollBars.Both;
            this.whatsNewTB.Size = new Size(362, 172);
            this.whatsNewTB.TabIndex = 22;
            this.whatsNewTB.Text = "--";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new Point(7, 3);
            this.label5.Name = "label5";
            this.label5.Size = new Size(124, 16);
            this.label5.TabIndex = 21;
            this.label5.Text = "About the package:";
            // 
            // About_to_install
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.whatsNewTB);
            this.Controls.Add(this.label5);
            this.Name = "About_to_install";
            this.Size = new Size(502, 178);
            this.ParentChanged += new EventHandler(this.About_to_install_ParentChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
