/*
 * Drives the apps library window through its UI and checks the cards it shows. Each test opens an
 * AppsExplorer with a start search key, then reads the AppIcon cards out of its appContainerFLP
 * panel. The checks cover each card's details, search filtering and the message shown when the
 * project list fails to download. Shown returns titles in panel order, so the assertions check
 * order as well as membership. Tests poll for a condition rather than sleeping, because the cards
 * fill in after the window is already shown.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace UpdateServer.Tests
{
    /// <summary>
    /// Shares an xUnit collection with the other test classes, so xUnit runs these tests one at a
    /// time rather than in parallel with them.
    /// </summary>
    [Collection("stand-in")]
    public class LibraryTests
    {
        static AppsExplorer Library(string searchKey)
        {
            AppsExplorer library = new AppsExplorer(searchKey);
            library.Show();
            return library;
        }

        static string[] Shown(AppsExplorer library)
        {
            // OfType skips any control in the panel that is not an AppIcon, so the result holds
            // card titles only.
            return Ui.Find<FlowLayoutPanel>(library, "appContainerFLP").Controls.OfType<AppIcon>().Select(card => card.Title).ToArray();
        }

        [Fact]
        public void ListsACardPerProjectFilledFromItsSummary()
        {
            Ui.FreshMachine("sample.notes");
            Ui.FreshMachine("sample.clock");
            AppsExplorer library = Library("");
            FlowLayoutPanel cards = Ui.Find<FlowLayoutPanel>(library, "appContainerFLP");
            // Needs both cards present and every card enabled before any detail is read below; the
            // Cast throws if a non-AppIcon control is in the panel.
            Ui.WaitFor(() => cards.Controls.Count == 2 && cards.Controls.Cast<AppIcon>().All(card => card.Enabled));

            AppIcon notes = (AppIcon)cards.Controls[0];
            // The expected order puts notes before clock, the order the cards sit in the panel.
            Assert.Equal(new[] { "Sample Notes", "Sample Clock" }, Shown(library));
            Assert.Equal("Sample Publisher", notes.Company);
            Assert.Equal("A small notes application for trying the apps library.", notes.About);
            Assert.Equal("Version 2 lists the changes in docs/changes.txt.", notes.whatsNew);
            Assert.Equal(2, notes.latestVersion);
            Assert.NotNull(notes.Icon);
            Assert.Equal("Install", Ui.Find<Button>(notes, "installB").Text);
            library.Hide();
        }

        [Fact]
        public void SearchKeepsTheCardsThatMatch()
        {
            AppsExplorer library = Library("tray");
            TextBox search = Ui.Find<TextBox>(library, "searchTB");
            // With the start key "tray", only the clock card is expected before anything is typed.
            Ui.WaitFor(() => search.Visible && Shown(library).SequenceEqual(new[] { "Sample Clock" }));

            // The cases show that matching ignores case ("SAMPLE"), accepts a double space between
            // words, matches the app id "sample.clock", and leaves the panel empty for "nothing".
            foreach (var query in new[] {
                new { Text = "notes", Cards = new[] { "Sample Notes" } },
                new { Text = "SAMPLE", Cards = new[] { "Sample Notes", "Sample Clock" } },
                new { Text = "desktop  tray", Cards = new[] { "Sample Clock" } },
                new { Text = "another", Cards = new[] { "Sample Clock" } },
                new { Text = "sample.clock", Cards = new[] { "Sample Clock" } },
                new { Text = "nothing", Cards = new string[0] } })
            {
                // A card still loading applies the start key again, so the query is typed until it holds.
                Ui.WaitFor(() =>
                {
                    search.Text = query.Text;
                    return Shown(library).SequenceEqual(query.Cards);
                });
            }
            library.Hide();
        }

        [Fact]
        public void ASearchTypedWhileCardsAreQueuedFiltersThemToo()
        {
            AppsExplorer library = Library("");
            TextBox search = Ui.Find<TextBox>(library, "searchTB");
            Ui.WaitFor(() => search.Visible);

            search.Text = "notes";
            var watch = System.Diagnostics.Stopwatch.StartNew();
            // The assertion runs on every poll, and the condition only turns true after two
            // seconds, so the clock card must stay hidden for the whole span.
            Ui.WaitFor(() =>
            {
                Assert.DoesNotContain("Sample Clock", Shown(library));
                return watch.Elapsed.TotalSeconds > 2;
            });
            library.Hide();
        }

        [Fact]
        public void AProjectListThatCannotBeDownloadedIsReported()
        {
            string list = Path.Combine(StandIn.Root, "cymeto", "ZenvoVexUpdateServer", "master", "projects.txt");
            // Renaming the project list makes the download fail; the finally block moves it back
            // so later tests in the collection still find it.
            File.Move(list, list + ".away");
            try
            {
                AppsExplorer library = Library("");
                Label status = Ui.Find<Label>(library, "statusL");
                Ui.WaitFor(() => status.Text == "The apps library could not be downloaded.");
                // After the failure the search box stays hidden.
                Assert.False(Ui.Find<TextBox>(library, "searchTB").Visible);
                library.Hide();
            }
            finally
            {
                File.Move(list + ".away", list);
            }
        }
    }
}
