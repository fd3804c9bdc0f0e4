/*
 * Wizard step for choosing the install root; the final location is the root plus the project
 * title. When the step is attached it fills the size message and the title from earlier wizard
 * data, and it defaults the root according to user access. Every edit of the root re-runs the
 * check that stores "installation root" in the shared dialog data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace UpdateServer
{
    public partial class InstallationLocation : WizardStep
    {
        public InstallationLocation()
        {
            InitializeComponent();
        }

        private void InstallationLocation_Load(object sender, EventArgs e)
        {

        }

        public void checkCanGoNext()
        {
            // Backslashes are trimmed from both ends of the root before the "\title" label is
            // added, so "C:\Apps\" with the title "Tool" gives "C:\Apps\Tool".
            string installLoc = rootTB.Text.Trim(new char[] { '\\' })+projNamedirL.Text;
            if(!installLoc.Contains(":"))
                ChangeGoToNext(false);
            // The old entry is removed first so the key holds only the latest accepted location
            // and stays absent when the root is invalid.
            if (InputArgs.DialogData.ContainsKey("installation root"))
                InputArgs.DialogData.Remove("installation root");
            if (IsValidPath(rootTB.Text))
            {
                ChangeGoToNext(true);
                InputArgs.DialogData.Add("installation root", installLoc);
            }
            else
                ChangeGoToNext(false);
        }

        private bool IsValidPath(string path)
        {
            // A root must start with a drive such as "C:\", and the rest may not hold invalid path
            // characters, any of : / ? *, or a quote. So "C:\a:b" and "C:" are both rejected.
            if (path.Length < 3) return false;
            Regex driveCheck = new Regex(@"^[a-zA-Z]:\\$");
            if (!driveCheck.IsMatch(path.Substring(0, 3))) return false;
            string strTheseAreInvalidFileNameChars = new string(Path.GetInvalidPathChars());
            strTheseAreInvalidFileNameChars += @":/?*" + "\"";
            Regex containsABadCharacter = new Regex("[" + Regex.Escape(strTheseAreInvalidFileNameChars) + "]");
            if (containsABadCharacter.IsMatch(path.Substring(3, path.Length - 3))) { return false; }

            DirectoryInfo dir = new DirectoryInfo(Path.GetFullPath(path));
            return true;
        }

        private void InstallationLocation_ParentChanged(object sender, EventArgs e)
        {
            if (this.Parent == null)
                return;
            sizeRequireL.Text = string.Format(sizeRequireL.Text, InputArgs.DialogData["installation size"]);
            projNamedirL.Text = "\\"+InputArgs.DialogData["title"];
            if (rootTB.Text == "")
            {
                if (InputArgs.DialogData["user access"]=="multiple")
                    rootTB.Text = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                else
                    rootTB.Text = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                checkCanGoNext();
            }
        }

        private void rootTB_TextChanged(object sender, EventArgs e)
        {
            checkCanGoNext();
        }

        private void browseB_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderDialog = new FolderBrowserDialog();
            if (folderDialog.ShowDialog(this) == DialogResult.OK)
                rootTB.Text = folderDialog.SelectedPath;
        }
    }
}
