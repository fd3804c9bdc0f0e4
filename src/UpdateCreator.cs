/*
 * The publisher's side of the apps library: writes a project's root (the folder pushed to GitHub)
 * so that AppIcon, About_to_install, GitHubHelper and Server find what they read there. Create
 * compares the chosen folder of application files with the files that the earlier versions'
 * update scripts leave, packs the new and changed ones into UpdatePackage.zip (split into parts
 * under GitHub's 100 MB file limit), writes that version's UpdateScript.txt beside it and updates
 * Summary.txt in the root.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace UpdateServer
{
    /// <summary>
    /// A form that publishes the next version of the project kept at projectRoot. The constructor
    /// fills the fields from Summary.txt, and the Create button does all of the writing.
    /// </summary>
    public class UpdateCreator : Form
    {
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private TextBox titleTB;
        private TextBox companyTB;
        private TextBox appIdTB;
        private TextBox aboutTB;
        private TextBox whatsNewTB;
        private TextBox folderTB;
        private Button browseB;
        private Button createB;
        private Label statusL;
        private IContainer components = null;

        /// <summary>
        /// The project's root folder, which holds Summary.txt and ApplicationUpdates directly.
        /// </summary>
        string projectRoot;

        public UpdateCreator(string projectRoot)
        {
            InitializeComponent();
            this.projectRoot = projectRoot;
            // When Summary.txt exists, the form starts from the last published values, so a later
            // version keeps its title, company and App ID unless they are edited. A key missing
            // from the summary gives an empty field.
            string summaryPath = Path.Combine(projectRoot, "Summary.txt");
            if (File.Exists(summaryPath))
            {
                string summary = File.ReadAllText(summaryPath);
                titleTB.Text = GitHubHelper.getParamFromSummary(summary, "Application Title", "");
                companyTB.Text = GitHubHelper.getParamFromSummary(summary, "Company", "");
                appIdTB.Text = GitHubHelper.getParamFromSummary(summary, "App ID", "");
                aboutTB.Text = GitHubHelper.getParamFromSummary(summary, "About", "");
                whatsNewTB.Text = GitHubHelper.getParamFromSummary(summary, "What's New", "");
            }
        }

        /// <summary>
        /// Version 1 is the Release folder and version N+1 is "Update N", as GitHubHelper and Server
        /// read them.
        /// </summary>
        private string getUpdateFolder(int version)
        {
            // For example, version 3 gives ApplicationUpdates/Update 2.
            return Path.Combine(projectRoot, "ApplicationUpdates", version == 1 ? "Release" : "Update " + (version - 1));
        }

        /// <summary>
        /// Line breaks are written as &lt;$lb$&gt;, which getParamFromSummary turns back.
        /// </summary>
        private static string oneLine(string text)
        {
            // "\r\n" is replaced first so that a Windows line break becomes a single marker. The
            // reverse order would leave a stray "\r" before each marker.
            return text.Replace("\r\n", "<$lb$>").Replace("\n", "<$lb$>");
        }

        private static string sizeInMB(long bytes)
        {
            // For example, 1572864 bytes gives "1.50 MB". The invariant culture keeps the decimal
            // point a dot on every locale.
            return ((double)bytes / 1024 / 1024).ToString("0.00", CultureInfo.InvariantCulture) + " MB";
        }

        private void browseB_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderDialog = new FolderBrowserDialog();
            if (folderDialog.ShowDialog(this) == DialogResult.OK)
                folderTB.Text = folderDialog.SelectedPath;
        }

        private void createB_Click(object sender, EventArgs e)
        {
            // Company, About and What's New may be empty. On refusal nothing is created or
            // written.
            if (titleTB.Text.Trim() == "" || appIdTB.Text.Trim() == "" || !Directory.Exists(folderTB.Text))
            {
                MessageBox.Show(this, "Fill in the Application Title and the App ID, and choose a folder of application files that exists.", "Update Creator");
                return;
            }
            string summaryPath = Path.Combine(projectRoot, "Summary.txt");
            // No Summary.txt gives version 1, and so does a summary without Current Version,
            // through the default "0". Otherwise the version is one past the last published one.
            int version = 1;
            if (File.Exists(summaryPath))
                version = Convert.ToInt32(GitHubHelper.getParamFromSummary(File.ReadAllText(summaryPath), "Current Version", "0")) + 1;

            // The files that the published versions leave, by relative path, with their hashes.
            Dictionary<string, string> publishedFiles = new Dictionary<string, string>();
            // Replays the scripts of versions 1 to version-1 in order, so a later copy overwrites
            // an earlier hash and a delete drops the path. Every earlier version's
            // UpdateScript.txt must exist, or reading it throws.
            for (int v = 1; v < version; v++)
                foreach (UpdateCommand command in UpdateScript.Parse(File.ReadAllText(Path.Combine(getUpdateFolder(v), "UpdateScript.txt")), getUpdateFolder(v)).Commands)
                {
                    if (command.Delete)
                        publishedFiles.Remove(command.RelativePath);
                    else
                        publishedFiles[command.RelativePath] = command.Hash;
                }

            string updateFolder = getUpdateFolder(version);
            // The folder must exist before the zip parts are saved into it.
            Directory.CreateDirectory(updateFolder);
            List<UpdateCommand> commands = new List<UpdateCommand>();
            List<string> currentFiles = new List<string>();
            long updateSize = 0;
            int zipParts;
            using (ZipFile zip = new ZipFile())
            {
                // Trimming a trailing separator makes Substring(appFolder.Length + 1) skip exactly
                // one separator. For example, C:\App with C:\App\sub\c.txt gives "sub/c.txt".
                string appFolder = Path.GetFullPath(folderTB.Text).TrimEnd(Path.DirectorySeparatorChar);
                foreach (string file in Directory.GetFiles(appFolder, "*", SearchOption.AllDirectories))
                {
                    FileItem item = new FileItem(file, file.Substring(appFolder.Length + 1).Replace('\\', '/'));
                    currentFiles.Add(item.forcedRelativePath);
                    string publishedHash;
                    // A file is left out only when the same relative path was published with the
                    // same MD5. Dictionary keys compare case-sensitively, so a path that differs
                    // only in case counts as new.
                    if (publishedFiles.TryGetValue(item.forcedRelativePath, out publishedHash) && publishedHash == item.MD5)
                        continue;
                    // The entry goes into the zip under the file's own folder. A top-level file
                    // has an empty directory name and lands at the zip root.
                    zip.AddFile(item.AbsolutePath, Path.GetDirectoryName(item.forcedRelativePath));
                    commands.Add(new UpdateCommand(false, item.forcedRelativePath, item.MD5));
                    updateSize += item.getSize();
                }
                // Any published path that no longer exists in the application folder gets a delete
                // command, which carries an empty hash.
                foreach (string publishedFile in publishedFiles.Keys)
                    if (!currentFiles.Contains(publishedFile))
                        commands.Add(new UpdateCommand(true, publishedFile, ""));

                // Segments of 90 MB keep every part under GitHub's 100 MB file limit. The segment
                // count is read after Save, and a small package gives 1.
                zip.MaxOutputSegmentSize = 90 * 1024 * 1024;
                zip.Save(Path.Combine(updateFolder, "UpdatePackage.zip"));
                zipParts = zip.NumberOfSegmentsForMostRecentSave;
            }

            string published = DateTime.Now.ToString("yyyy-MM-dd");
            // These keys are the ones getParamFromSummary reads back. What's New is flattened so
            // that it stays on one line.
            string script = "Version = " + version + "\r\n" +
                "Published on = " + published + "\r\n" +
                "What's New = " + oneLine(whatsNewTB.Text) + "\r\n" +
                "Update Size = " + sizeInMB(updateSize) + "\r\n" +
                "Zip Parts = " + zipParts + "\r\n";
            // Part 0 is UpdatePackage.zip and part N is UpdatePackage.zNN, as Server downloads them.
            for (int part = 0; part < zipParts; part++)
            {
                // For example, zipParts = 3 gives lines for zip, z01 and z02, such as "z01 hash =
                // …" and "z01 size = …".
                string extension = part == 0 ? "zip" : "z" + part.ToString("00");
                string partPath = Path.Combine(updateFolder, "UpdatePackage." + extension);
                script += extension + " hash = " + GitHubHelper.ComputeFileHashString(partPath) + "\r\n";
                script += extension + " size = " + sizeInMB(new FileInfo(partPath).Length) + "\r\n";
            }
            // Each command is written through UpdateCommand.ToString, in the format
            // UpdateCommand.Parse reads back.
            foreach (UpdateCommand command in commands)
                script += command + "\r\n";
            File.WriteAllText(Path.Combine(updateFolder, "UpdateScript.txt"), script);

            // Summary.txt is rewritten whole, after the version's script, so Current Version only
            // advances once that version's folder is complete. No other keys survive.
            File.WriteAllText(summaryPath, "Application Title = " + oneLine(titleTB.Text) + "\r\n" +
                "Company = " + oneLine(companyTB.Text) + "\r\n" +
                "App ID = " + oneLine(appIdTB.Text) + "\r\n" +
                "About = " + oneLine(aboutTB.Text) + "\r\n" +
                "What's New = " + oneLine(whatsNewTB.Text) + "\r\n" +
                "Current Version = " + version + "\r\n" +
                "Last Updated = " + published + "\r\n");

            // Every command that is not a delete packed one file, so the remaining count is the
            // number of files in the zip.
            int deleted = commands.FindAll(c => c.Delete).Count;
            statusL.Text = "Version " + version + " written to " + updateFolder + ": " + (commands.Count - deleted) + " file(s) packed in " +
                zipParts + " part(s), " + deleted + " deleted; Summary.txt updated.";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Name given to each control here is what the tests use to find it.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.titleTB = new TextBox();
            this.companyTB = new TextBox();
            this.appIdTB = new TextBox();
            this.aboutTB = new TextBox();
            this.whatsNewTB = new TextBox();
            this.folderTB = new TextBox();
            this.browseB = new Button();
            this.createB = new Button();
            this.statusL = new Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "Application Title:";
            // 
            // titleTB
            // 
            this.titleTB.Location = new Point(130, 12);
            this.titleTB.Name = "titleTB";
            this.titleTB.Size = new Size(400, 20);
            this.titleTB.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 41);
            this.label2.Name = "label2";
            this.label2.Text = "Company:";
            // 
            // companyTB
            // 
            this.companyTB.Location = new Point(130, 38);
            this.companyTB.Name = "companyTB";
            this.companyTB.Size = new Size(400, 20);
            this.companyTB.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 67);
            this.label3.Name = "label3";
            this.label3.Text = "App ID:";
            // 
            // appIdTB
            // 
            this.appIdTB.Location = new Point(130, 64);
            this.appIdTB.Name = "appIdTB";
            this.appIdTB.Size = new Size(400, 20);
            this.appIdTB.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(12, 93);
            this.label4.Name = "label4";
            this.label4.Text = "About:";
            // 
            // aboutTB
            // 
            this.aboutTB.Location = new Point(130, 90);
            this.aboutTB.Multiline = true;
            this.aboutTB.Name = "aboutTB";
            this.aboutTB.ScrollBars = ScrollBars.Vertical;
            this.aboutTB.Size = new Size(400, 60);
            this.aboutTB.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(12, 159);
            this.label5.Name = "label5";
            this.label5.Text = "What's New:";
            // 
            // whatsNewTB
            // 
            this.whatsNewTB.Location = new Point(130, 156);
            this.whatsNewTB.Multiline = true;
            this.whatsNewTB.Name = "whatsNewTB";
            this.whatsNewTB.ScrollBars = ScrollBars.Vertical;
            this.whatsNewTB.Size = new Size(400, 80);
            this.whatsNewTB.TabIndex = 4;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(12, 247);
            this.label6.Name = "label6";
            this.label6.Text = "Application files:";
            // 
            // folderTB
            // 
            this.folderTB.Location = new Point(130, 244);
            this.folderTB.Name = "folderTB";
            this.folderTB.Size = new Size(319, 20);
            this.folderTB.TabIndex = 5;
            // 
            // browseB
            // 
            this.browseB.Location = new Point(455, 242);
            this.browseB.Name = "browseB";
            this.browseB.Size = new Size(75, 23);
            this.browseB.TabIndex = 6;
            this.browseB.Text = "Browse";
            this.browseB.UseVisualStyleBackColor = true;
            this.browseB.Click += new EventHandler(this.browseB_Click);
            // 
            // createB
            // 
            this.createB.Location = new Point(455, 276);
            this.createB.Name = "createB";
            this.createB.Size = new Size(75, 23);
            this.createB.TabIndex = 7;
            this.createB.Text = "Create";
            this.createB.UseVisualStyleBackColor = true;
            this.createB.Click += new EventHandler(this.createB_Click);
            // 
            // statusL
            // 
            this.statusL.Location = new Point(12, 305);
            this.statusL.Name = "statusL";
            this.statusL.Size = new Size(518, 40);
            this.statusL.Text = "Ready";
            // 
            // UpdateCreator
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(544, 354);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.titleTB);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.companyTB);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.appIdTB);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.aboutTB);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.whatsNewTB);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.folderTB);
            this.Controls.Add(this.browseB);
            this.Controls.Add(this.createB);
            this.Controls.Add(this.statusL);
            this.Name = "UpdateCreator";
            this.Text = "Update Creator";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
