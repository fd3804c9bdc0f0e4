/*
 * Runs the install wizard and its steps against sample projects, then checks the files on disk,
 * the registry keys and the card's install button. Installed builds the expected path of a file
 * under C:\Apps\<title>. The tests cover a first install, an update, a repair and an uninstall.
 * They also cover the install step's handling of server replies, a project whose summary has no
 * version, and the location step's path rules.
 */
using Microsoft.Win32;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace UpdateServer.Tests
{
    [Collection("stand-in")]
    public class WizardTests
    {
        static string Installed(string title, string file)
        {
            // With an empty file name, Path.Combine returns the app folder itself, which the
            // uninstall test uses.
            return Path.Combine(Path.GetFullPath(@"C:\Apps\" + title), file);
        }

        [Fact]
        public void NewInstallWalksEveryStepAndInstallsForOneUser()
        {
            Ui.FreshMachine("sample.clock");
            AppIcon card = Ui.Card("SampleClock");

            // Going back once from InstallationType is why About_to_install and InstallationType
            // each appear twice in the expected walk.
            var walk = Ui.Wizard(card, "installB", backOnce: true);

            Assert.Equal(new[] { "About_to_install", "InstallationType", "About_to_install", "InstallationType",
                "InstallationLocation", "AdminInstallerClient", "Finish" }, walk);
            Assert.Equal("format=24h\r\n", File.ReadAllText(Installed("Sample Clock", "clock.ini")));
            Assert.Contains("Version = 1", File.ReadAllText(Installed("Sample Clock", @"ApplicationUpdates\Summary.txt")));
            // The downloaded Release folder must not be left behind in the install folder.
            Assert.False(Directory.Exists(Installed("Sample Clock", "ApplicationUpdates/Release")));
            // A single-user install records its path under CurrentUser.
            Assert.Equal(@"C:\Apps\Sample Clock", Registry.CurrentUser.OpenSubKey(@"Software\RENROTOR UpdateServer\sample.clock").GetValue("Path"));
            Assert.Equal("Latest version installed", Ui.Find<Button>(card, "installB").Text);
        }

        [Fact]
        public void UpdateAppliesOnlyTheNewVersion()
        {
            Ui.FreshMachine("sample.notes");
            AppIcon card = Ui.Card("SampleNotes");
            // Lowering latestVersion to 1 makes this first pass install only version 1, so the
            // card then offers the update to v2.
            card.latestVersion = 1;
            Ui.Wizard(card, "installB", allUsers: true);
            Assert.Equal("Update from v1 to v2", Ui.Find<Button>(card, "installB").Text);
            // This file is written after the first install and must keep its text, so the update
            // must not rewrite it.
            File.WriteAllText(Installed("Sample Notes", "docs/help.txt"), "kept");

            var walk = Ui.Wizard(card, "installB");

            // An update skips the type and location steps and goes straight to the install step.
            Assert.Equal(new[] { "About_to_install", "AdminInstallerClient", "Finish" }, walk);
            Assert.StartsWith("Sample Notes 2.0", File.ReadAllText(Installed("Sample Notes", "readme.txt")));
            Assert.True(File.Exists(Installed("Sample Notes", "docs/changes.txt")));
            Assert.False(File.Exists(Installed("Sample Notes", "settings.ini")));
            Assert.Equal("kept", File.ReadAllText(Installed("Sample Notes", "docs/help.txt")));
            Assert.Contains("Version = 2", File.ReadAllText(Installed("Sample Notes", @"ApplicationUpdates\Summary.txt")));
            // The all-users install is recorded under LocalMachine, in the Classes subtree.
            Assert.NotNull(Registry.LocalMachine.OpenSubKey(@"Software\Classes\RENROTOR UpdateServer\sample.notes"));
            Assert.Equal("Latest version installed", Ui.Find<Button>(card, "installB").Text);
        }

        [Fact]
        public void RepairReplaysEveryVersion()
        {
            Ui.FreshMachine("sample.notes");
            AppIcon card = Ui.Card("SampleNotes");
            Ui.Wizard(card, "installB");
            File.Delete(Installed("Sample Notes", "docs/help.txt"));

            // Repair must bring back the deleted help file and end on version 2 without
            // settings.ini.
            Ui.Wizard(card, "modifyB");

            Assert.Equal("Type, then save.\r\n", File.ReadAllText(Installed("Sample Notes", "docs/help.txt")));
            Assert.False(File.Exists(Installed("Sample Notes", "settings.ini")));
            Assert.Equal(2, card.curVersion);
        }

        [Fact]
        public void UninstallRemovesFolderAndKeyAndOffersInstallAgain()
        {
            Ui.FreshMachine("sample.clock");
            AppIcon card = Ui.Card("SampleClock");
            Ui.Wizard(card, "installB", allUsers: true);
            // After an all-users install of the latest version, the install button is disabled.
            Assert.False(Ui.Find<Button>(card, "installB").Enabled);

            // What the card's Uninstall starts this executable to do; Mono's registry keeps keys
            // that another process deleted, so it runs here.
            new Uninstaller().Run("sample.clock", @"C:\Apps\Sample Clock", true);
            // Re-reads the install state so the button reflects the removal.
            card.UpdateInstallButtonText();

            Assert.False(Directory.Exists(Installed("Sample Clock", "")));
            Assert.Null(Registry.LocalMachine.OpenSubKey(@"Software\Classes\RENROTOR UpdateServer\sample.clock"));
            Assert.Equal("Install", Ui.Find<Button>(card, "installB").Text);
            Assert.True(Ui.Find<Button>(card, "installB").Enabled);
        }

        [Fact]
        public void InstallStepFailsOnceWhenTheServerStaysReadyOrFallsSilent()
        {
            // There are two reply scripts: one where the server keeps answering Ready, and one
            // where it answers Ready once and then sends nothing.
            foreach (string[] replies in new[] { new[] { "Ready" }, new[] { "Ready", "" } })
            {
                var listener = Ui.FakeServer(replies);
                var args = new WizardArgs();
                args.DialogData["user access"] = "single";
                var step = new AdminInstallerClient { InputArgs = args };
                int told = 0;
                // A WinForms timer closes message boxes every 100 ms and counts them; exactly one
                // must appear in each case.
                Timer dismiss = new Timer { Interval = 100 };
                dismiss.Tick += (s, e) => told += Ui.DismissMessages();
                dismiss.Start();
                Form host = new Form();
                host.Show();
                host.Controls.Add(step);

                Ui.WaitFor(() => Ui.Find<Label>(step, "statusL").Text == "Installtion failed" && step.CanForward);
                var watch = System.Diagnostics.Stopwatch.StartNew();
                // One more second passes so that a repeated failure would raise a second message
                // before the count is checked.
                Ui.WaitFor(() => watch.Elapsed.TotalSeconds > 1);

                dismiss.Stop();
                listener.Stop();
                Assert.Equal(1, told);
                Assert.Equal("Installtion failed", Ui.Find<Label>(step, "statusL").Text);
            }
        }

        [Fact]
        public void ACardAndItsWizardCopeWithoutAVersionOrASize()
        {
            // A project published by hand: no version in its summary, no size in its update script.
            string project = Path.Combine(StandIn.Root, "sampleowner", "Unversioned", "master");
            Directory.CreateDirectory(Path.Combine(project, "ApplicationUpdates", "Release"));
            File.Copy(Path.Combine(StandIn.Root, "sampleowner", "SampleClock", "master", "Icon.png"), Path.Combine(project, "Icon.png"));
            File.WriteAllText(Path.Combine(project, "Summary.txt"), "Application Title = Unversioned\r\nApp ID = sample.unversioned\r\n");
            File.WriteAllText(Path.Combine(project, "ApplicationUpdates", "Release", "UpdateScript.txt"), "Version = 1\r\nZip Parts = 1\r\n");

            AppIcon card = Ui.Card("Unversioned");
            // With no version in the summary, latestVersion is -1 and the button still reads
            // Install.
            Assert.Equal(-1, card.latestVersion);
            Assert.Equal("Install", Ui.Find<Button>(card, "installB").Text);

            card.latestVersion = 1;
            // With latestVersion set to 1, the installer only has to enable Next despite the
            // missing zip size; it is then closed.
            Installer installer = new Installer(card);
            installer.Show();
            Ui.WaitFor(() => Ui.Find<Button>(installer, "nextB").Enabled);
            Ui.Find<Button>(installer, "exitB").PerformClick();
        }

        [Fact]
        public void LocationNeedsADriveAndAValidPath()
        {
            var args = new WizardArgs();
            args.DialogData["installation size"] = "1";
            args.DialogData["title"] = "Tool";
            args.DialogData["user access"] = "single";
            var step = new InstallationLocation { InputArgs = args };
            new Form { Controls = { step } }.Show();
            TextBox root = Ui.Find<TextBox>(step, "rootTB");

            // Empty text, a path with no drive, and a path with a colon after the drive all keep
            // Next disabled and store no root.
            foreach (string wrong in new[] { "", "Apps", @"C:\a:b" })
            {
                root.Text = wrong;
                Assert.False(step.CanForward, wrong);
                Assert.False(args.DialogData.ContainsKey("installation root"), wrong);
            }
            root.Text = @"C:\Apps\";
            Assert.True(step.CanForward);
            // The title is appended to the chosen folder, and the trailing separator is not
            // doubled.
            Assert.Equal(@"C:\Apps\Tool", args.DialogData["installation root"]);
        }
    }
}
