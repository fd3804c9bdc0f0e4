/*
 * Shows an application's icon, version, publisher and description in a borderless window and runs
 * a wizard made of WizardStep controls inside wizardContainerP. The constructor fills one shared
 * WizardArgs from the AppIcon, picks the step sequence (two steps for an update, four for a new
 * install) and shows the first step. Next and Back then swap which step is on screen, keeping
 * currentStep, nextStep and previousStep as neighbours in wizardSteps. The window can be dragged
 * with the mouse, and it closes only through CloseWizard.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace UpdateServer
{
    public partial class Installer : Form
    {
        /// <summary>
        /// Every step gets this same instance as InputArgs, so a value written into DialogData by
        /// one step or handler is seen by all the others.
        /// </summary>
        WizardArgs completeArgsList = new WizardArgs();

        List<WizardStep> wizardSteps = new List<WizardStep> ();
        /// <summary>
        /// These track the step on screen and its neighbours in wizardSteps; a neighbour is null
        /// past either end of the list.
        /// </summary>
        WizardStep currentStep, nextStep, previousStep = null;

        About_to_install aboutToInstallStep;
        InstallationType installationTypeStep;
        InstallationLocation installationLocationStep;
        AdminInstallerClient adminInstallerStep;

        /// <summary>
        /// FormClosing cancels every close while this is false, and only CloseWizard sets it.
        /// </summary>
        bool canExit = false;

        public Installer()
        {
            InitializeComponent();
        }

        public Installer(AppIcon app)
        {
            InitializeComponent();

            completeArgsList.DialogData["project root"] = app.projectRoot;
            completeArgsList.DialogData["title"] = app.Title;
            completeArgsList.DialogData["app id"] = app.AppID;
            completeArgsList.DialogData["installation type"] = app.IsANewInstall ? "install" : "update";

            // For an update, user access follows how the installed copy was set up; a new install
            // leaves it "unknown" until the installation type step reports a choice.
            if(!app.IsANewInstall)
            {
                completeArgsList.DialogData["user access"] = app.InstalledByAdmin ? "multiple" : "single";

                completeArgsList.DialogData["installation root"] = app.updateRoot;
            }
            else
            {
                completeArgsList.DialogData["user access"] = "unknown";
            }

            completeArgsList.DialogData["current version"] = app.curVersion.ToString();
            completeArgsList.DialogData["latest version"] = app.latestVersion.ToString();

            packImageP.BackgroundImage = app.Icon;
            titleL.Text = app.Title;
            versionL.Text = app.latestVersion.ToString();
            publisherL.Text = app.Company;
            lastUpdatedL.Text = app.UpdatedOn;
            aboutL.Text = app.About;

            installationTypeStep = new InstallationType();
            installationLocationStep = new InstallationLocation();
            aboutToInstallStep = new About_to_install();
            adminInstallerStep = new AdminInstallerClient();

            aboutToInstallStep.InputArgs = completeArgsList;

            // Next stays off until the shown step raises OnCanGoToNextChanged with CanForward
            // true.
            nextB.Enabled = false;

            // Only the "user access" entry is copied from the type step's own result into the
            // shared arguments.
            installationTypeStep.ResultChanged += (s,e) =>
            {
                completeArgsList.DialogData["user access"] = installationTypeStep.Result.DialogData["user access"];
            };

            if (completeArgsList.DialogData["installation type"] == "update")
            {

                wizardSteps.Add(aboutToInstallStep);
                wizardSteps.Add(adminInstallerStep);
            }
            else
            {
                wizardSteps.Add(aboutToInstallStep);
                wizardSteps.Add(installationTypeStep);
                wizardSteps.Add(installationLocationStep);
                wizardSteps.Add(adminInstallerStep);
            }

            // Only the first step is put in the panel here; the navigation handlers swap the
            // others in later. The first step starts its download as it is added and reports back
            // through Invoke, which needs the form's handle before the form is shown.
            CreateHandle();
            wizardContainerP.Controls.Add(wizardSteps[0]);
            foreach (var step in wizardSteps)
            {
                step.InputArgs = completeArgsList;
                step.OnCanGoToNextChanged += (s, e) =>
                {
                    // Invoke runs the button update on the form's thread, so a step may raise this
                    // event from another thread; each handler reads the step captured from its own
                    // loop pass.
                    this.Invoke(new Action(()=> { nextB.Enabled = step.CanForward; }));
                };

                step.Dock = DockStyle.Fill;
            }
            currentStep = wizardSteps[0];
            // Both step lists have at least two entries, so index 1 always exists.
            nextStep = wizardSteps[1];
        }

        bool mouseDown;
        Point lastLocation;

        private void Installer_MouseDown(object sender, MouseEventArgs e)
        {
            mouseDown = true;
            lastLocation = e.Location;
        }

        private void Installer_MouseMove(object sender, MouseEventArgs e)
        {
            if (mouseDown)
            {

                // e is in client coordinates, so the form moves by how far the pointer has moved
                // from where it was pressed; pressed at (10,5), then moved to (15,5), the form
                // shifts 5 pixels right.
                this.Location = new Point((this.Location.X - lastLocation.X) + e.X, (this.Location.Y - lastLocation.Y) + e.Y);

                this.Update();
            }
        }
        private void Installer_MouseUp(object sender, MouseEventArgs e)
        {
            mouseDown = false;
        }

        /// <summary>
        /// canExit must be set before Close, or FormClosing would cancel the close.
        /// </summary>
        private void CloseWizard()
        {
            canExit = true;
            this.Close();
        }

        private void exitB_Click(object sender, EventArgs e)
        {
            CloseWizard();
        }

        private void Installer_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!canExit)
            {
                e.Cancel = true;
            } 
        }

        private void nextB_Click(object sender, EventArgs e)
        {
            // The text becomes "Finish" once the last step is shown, so this click ends the wizard
            // instead of moving on.
            if(nextB.Text == "Finish")
            {
                CloseWizard();
                return;
            }

            wizardContainerP.Controls.Clear();
            wizardContainerP.Controls.Add(nextStep);

            // Button states come from the step now shown, not from the one being left.
            previousB.Enabled = nextStep.CanGoBack;
            nextB.Enabled = nextStep.CanForward;

            previousStep = currentStep;
            currentStep = nextStep;
            nextStep = null;

            // With the four install steps, reaching index 3 fails 3 < 3, so nextStep stays null
            // and the button turns into Finish.
            if (wizardSteps.IndexOf(currentStep) < wizardSteps.Count - 1)
                nextStep = wizardSteps[wizardSteps.IndexOf(currentStep) + 1];
            else
                nextB.Text = "Finish";
        }

        private void previousB_Click(object sender, EventArgs e)
        {
            // Going back always leaves the last step, so a "Finish" label is reset.
            nextB.Text = "Next";

            wizardContainerP.Controls.Clear();
            wizardContainerP.Controls.Add(previousStep);

            previousB.Enabled = previousStep.CanGoBack;
            nextB.Enabled = previousStep.CanForward;

            nextStep = currentStep;
            currentStep = previousStep;
            previousStep = null;

            // At index 0 there is no earlier step, so Back is disabled and previousStep stays
            // null.
            if (wizardSteps.IndexOf(currentStep) > 0)
                previousStep = wizardSteps[wizardSteps.IndexOf(currentStep) - 1];
            else
                previousB.Enabled = false; 
        }
    }
}
