/*
 * Drives UpdateCreator through its own text boxes and Create button, using throwaway temporary
 * folders, and reads back what it wrote with DotNetZip, UpdateScript.Parse and
 * GitHubHelper.getParamFromSummary. xUnit builds a new instance for each test, so each test gets a
 * fresh project root and a fresh application folder. The first test publishes twice and checks
 * that the second version packs only the new and changed files and deletes the removed one. The
 * second test checks that a missing title writes nothing.
 */
using Ionic.Zip;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace UpdateServer.Tests
{
    public class CreatorTests
    {
        readonly string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        /// <summary>
        /// Creating the folder Guid/sub and taking its parent leaves the application folder already
        /// holding a sub folder for the nested file.
        /// </summary>
        readonly string app = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "sub")).Parent.FullName;

        /// <summary>
        /// Finds the controls by the names InitializeComponent gives them. Company and About keep
        /// whatever the constructor loaded from Summary.txt. PerformClick runs createB_Click before
        /// Create returns, so the files are on disk afterwards.
        /// </summary>
        void Create(string title, string appId, string whatsNew)
        {
            UpdateCreator creator = new UpdateCreator(root);
            creator.Show();
            Ui.Find<TextBox>(creator, "titleTB").Text = title;
            Ui.Find<TextBox>(creator, "appIdTB").Text = appId;
            Ui.Find<TextBox>(creator, "whatsNewTB").Text = whatsNew;
            Ui.Find<TextBox>(creator, "folderTB").Text = app;
            Ui.Find<Button>(creator, "createB").PerformClick();
            creator.Close();
        }

        /// <summary>
        /// Sorting the entry names keeps the assertions independent of the order in which the zip
        /// stores them. Nested entries appear as "sub/c.txt".
        /// </summary>
        static string[] Entries(string zip)
        {
            using (ZipFile package = ZipFile.Read(zip))
                return package.Entries.Select(entry => entry.FileName).OrderBy(name => name).ToArray();
        }

        [Fact]
        public void PublishesAReleaseThenAnUpdateFromIt()
        {
            File.WriteAllText(Path.Combine(app, "a.txt"), "one");
            File.WriteAllText(Path.Combine(app, "b.txt"), "two");
            File.WriteAllText(Path.Combine(app, "sub", "c.txt"), "three");
            // The CRLF in What's New checks that oneLine's <$lb$> marker turns back into a line
            // break when read.
            Create("Tool", "tool.id", "First\r\nrelease");

            string release = Path.Combine(root, "ApplicationUpdates", "Release");
            string script = File.ReadAllText(Path.Combine(release, "UpdateScript.txt"));
            Assert.Equal(new[] { "a.txt", "b.txt", "sub/c.txt" }, Entries(Path.Combine(release, "UpdatePackage.zip")));
            Assert.Equal("1", GitHubHelper.getParamFromSummary(script, "Version"));
            Assert.Equal("First\r\nrelease", GitHubHelper.getParamFromSummary(script, "What's New"));
            Assert.Equal("1", GitHubHelper.getParamFromSummary(script, "Zip Parts"));
            Assert.Equal(GitHubHelper.ComputeFileHashString(Path.Combine(release, "UpdatePackage.zip")), GitHubHelper.getParamFromSummary(script, "zip hash"));
            Assert.Equal(3, UpdateScript.Parse(script, release).Commands.Count(command => !command.Delete));

            // Now a.txt has a new hash, d.txt is new, b.txt is gone and sub/c.txt is unchanged.
            // The second version should pack a.txt and d.txt only, and its script should hold two
            // copies and one delete.
            File.WriteAllText(Path.Combine(app, "a.txt"), "one, changed");
            File.WriteAllText(Path.Combine(app, "d.txt"), "four");
            File.Delete(Path.Combine(app, "b.txt"));
            Create("Tool", "tool.id", "Second");

            string update = Path.Combine(root, "ApplicationUpdates", "Update 1");
            script = File.ReadAllText(Path.Combine(update, "UpdateScript.txt"));
            Assert.Equal(new[] { "a.txt", "d.txt" }, Entries(Path.Combine(update, "UpdatePackage.zip")));
            Assert.Equal("2", GitHubHelper.getParamFromSummary(script, "Version"));
            // Sorted, so the check does not depend on the order of the commands. sub/c.txt must be
            // absent because its MD5 matches the release's.
            Assert.Equal(new[] { "copy a.txt", "copy d.txt", "delete b.txt" },
                UpdateScript.Parse(script, update).Commands.Select(command => (command.Delete ? "delete " : "copy ") + command.RelativePath).OrderBy(line => line));
            string summary = File.ReadAllText(Path.Combine(root, "Summary.txt"));
            Assert.Equal("2", GitHubHelper.getParamFromSummary(summary, "Current Version"));
            Assert.Equal("Tool", GitHubHelper.getParamFromSummary(summary, "Application Title"));
            Assert.Equal("tool.id", GitHubHelper.getParamFromSummary(summary, "App ID"));
        }

        [Fact]
        public void AnEmptyTitleIsRefusedAndNothingIsWritten()
        {
            File.WriteAllText(Path.Combine(app, "a.txt"), "one");
            bool told = false;
            // MessageBox.Show is modal and blocks createB_Click. This Windows Forms timer still
            // ticks inside the box's message loop, closes the box and records that one was shown.
            Timer dismiss = new Timer { Interval = 100 };
            dismiss.Tick += (s, e) => told |= Ui.DismissMessages() > 0;
            dismiss.Start();

            Create("", "tool.id", "First");

            dismiss.Stop();
            Assert.True(told);
            // The refusal returns before the update folder is created or any file is written, so
            // the root stays empty.
            Assert.Empty(Directory.GetFileSystemEntries(root));
        }
    }
}
