/*
 * Wizard step that publishes "user access" as "single" or "multiple" from the radio buttons, both
 * at construction and whenever it is attached to a parent.
 */
using System;
using System.Security.Permissions;
using System.Windows.Forms;

namespace UpdateServer
{
    public partial class InstallationType : WizardStep
    {
        public InstallationType()
        {
            InitializeComponent();
            ChangeGoToNext(true);
            singleCB_CheckedChanged(this, new EventArgs());
        }

        /// <summary>
        /// The two buttons form one group, so choosing multiCB also unchecks singleCB, and this one
        /// handler covers both choices.
        /// </summary>
        private void singleCB_CheckedChanged(object sender, EventArgs e)
        {
            WizardArgs retArgs = new WizardArgs();
            retArgs.DialogData.Add("user access", singleCB.Checked ? "single" : "multiple");
            ChangeResult(retArgs);
        }

        private void InstallationType_ParentChanged(object sender, EventArgs e)
        {
            singleCB_CheckedChanged(this, new EventArgs());
        }
    }
}
