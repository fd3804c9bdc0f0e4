/*
 * Drives the installation through a separate server process reached over TCP on loopback port
 * 5095, and shows its progress. When the step gets a parent, a worker thread asks for status and
 * launches the server if nothing answers, elevated when user access is "multiple". It then sends
 * all of InputArgs.DialogData in one "begin" command. A 100 ms WinForms timer polls status,
 * progress and remaining time, each poll on its own thread with results applied through Invoke,
 * until the server reports end, failure or an unexpected state. Every request opens a new
 * connection and is prefixed with the random token made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace UpdateServer
{
    public class AdminInstallerClient : WizardStep
    {
        private Label label7;
        private ProgressBar stepProgPB;
        private ProgressBar overallProgPB;
        private Label label1;
        private Label label2;
        private Label statusL;
        private Label progL;
        private Label label5;
        private Label timeRemainingL;
        private IContainer components = null;
        /// <summary>
        /// A fresh secret for the server that this step starts; every command carries it.
        /// </summary>
        private readonly string serverToken;

        public AdminInstallerClient()
        {
            InitializeComponent();
            // 16 random bytes become a 32-character uppercase hex string once BitConverter's
            // dashes are stripped.
            byte[] secret = new byte[16];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) rng.GetBytes(secret);
            serverToken = BitConverter.ToString(secret).Replace("-", "");
        }

        private void label5_Click(object sender, EventArgs e)
        {
        }

        public override bool CanGoBack
        {
            get { return false; }
        }

        /// <summary>
        /// Sends one command and returns the reply text, or "" if no connection succeeds after the
        /// retries, which at the default of 10 is about 5 s of 500 ms waits. The reply is read byte
        /// by byte until a ';' arrives (the ';' stays in the returned string), until the server
        /// closes the stream, or until a read fails, including the 1 s read timeout.
        /// </summary>
        private string ProcessCom(string com, bool startServerIfNotResponding = false, int retries = 10)
        {
            Socket s = null;
            try
            {
                s = new Socket(SocketType.Stream, ProtocolType.Tcp);
                s.Connect(new IPEndPoint(IPAddress.Loopback, 5095));
            }
            catch
            {
                if (s != null) s.Close();
                if (startServerIfNotResponding)
                {
                    try
                    {
                        Process pr = new Process();
                        // The launched copy of this executable gets the same token that is
                        // prefixed to every command sent below.
                        pr.StartInfo = new ProcessStartInfo(Application.ExecutablePath, "mode server token " + serverToken);
                        if(InputArgs.DialogData["user access"] == "multiple") pr.StartInfo.Verb = "runas";
                        pr.StartInfo.UseShellExecute = true;
                        pr.Start();
                    }
                    catch { }
                }
                Thread.Sleep(500);
                // The server is started once; the retries only wait for it to listen.
                if (retries > 0) return ProcessCom(com, false, retries - 1);
                return "";
            }
            NetworkStream ns = new NetworkStream(s);
            s.Send(new UTF8Encoding().GetBytes(serverToken + " " + com));
            ns.ReadTimeout = 1000;
            var rx = new List<byte>();
            while (true)
            {
                try
                {
                    int x = ns.ReadByte();
                    if (x >= 0)
                    {
                        rx.Add((byte)x);
                        if(x == ';')
                        {
                            break;
                        }
                    }
                    else break;
                }
                catch { break; }
            }
            string resp = new UTF8Encoding().GetString(rx.ToArray());
            s.Close();
            return resp;
        }

        private void AdminInstallerClient_ParentChanged(object sender, EventArgs e)
        {
            if (this.Parent == null) return;
            // Next stays off until the install ends or fails; CanGoBack already refuses Back.
            ChangeGoToNext(false);
            new Thread(() =>
            {
                this.Invoke(new Action(() =>
                {
                    statusL.Text = "Starting the installation server";
                }));
                // Only a "Ready" reply lets the install begin; anything else, including "" when
                // the server never answered, aborts with a message and re-enables Next.
                if(ProcessCom("status", true) != "Ready") this.Invoke(new Action(() =>
                {
                    MessageBox.Show("There was a problem processing this installation which cannot be solved. The process must abort now.");
                    statusL.Text = "Installtion failed";
                    ChangeGoToNext(true);
                }));
                else
                {
                    // Each entry becomes key<$=$>value<$,$>; for example key "a" with value "x;y"
                    // is sent as a<$=$>x<$sc$>y<$,$>.
                    string com = "begin ";
                    foreach (var key in InputArgs.DialogData.Keys)
                    {
                        // A ';' would end the command early, so it travels as <$sc$>.
                        com += key + "<$=$>" + InputArgs.DialogData[key].Replace(";", "<$sc$>") + "<$,$>";
                    }
                    ProcessCom(com);
                    this.Invoke(new Action(() =>
                    {
                        // The timer is created inside Invoke so that its Tick handler runs on the
                        // UI thread, where it can touch the controls and read inTimer.
                        System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
                        t.Interval = 100;
                        t.Tick += Timer_Tick;
                        t.Enabled = true;
                    }));
                }
            }).Start();
        }

        /// <summary>
        /// Set while one poll is in flight so a 100 ms tick cannot start a second, overlapping
        /// poll; only the normal progress path clears it, and the other paths disable the timer
        /// instead.
        /// </summary>
        private bool inTimer = false;
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (inTimer) return;
            inTimer = true;
            new Thread(() =>
            {
                string status = ProcessCom("status");
                // A final status resets both bars to empty blocks, shows 100, reports success only
                // for "end", and sends "end" to the server.
                if (status == "end" || status == "failed")
                {
                    ChangeGoToNext(true);
                    this.Invoke(new Action(() =>
                    {
                        ((System.Windows.Forms.Timer)sender).Enabled = false;
                        overallProgPB.Value = 0;
                        overallProgPB.Style = ProgressBarStyle.Blocks;
                        stepProgPB.Value = 0;
                        stepProgPB.Style = ProgressBarStyle.Blocks;
                        progL.Text = "100";
                        if (status == "end") statusL.Text = "Installation finished successfully";
                        else statusL.Text = "Installation could not finish properly. Try re-installing the application";
                        ProcessCom("end");
                    }));
                }
                else
                {
                    // A "Ready" reply after begin is handled as a failure: the server is sent
                    // "end", the timer stops and Next is re-enabled.
                    if(status == "Ready")
                    {
                        ProcessCom("end");
                        this.Invoke(new Action(() =>
                        {
                            ((System.Windows.Forms.Timer)sender).Enabled = false;
                            MessageBox.Show("There was a problem processing this installation which cannot be solved. The process must abort now.");
                            statusL.Text = "Installtion failed";
                            ChangeGoToNext(true);
                        }));
                        return;
                    }
                    string overAllProg = ProcessCom("overall prog");
                    string stepProg = ProcessCom("step prog");
                    string timeRemaining = ProcessCom("time remaining");

                    this.Invoke(new Action(() =>
                    {
                        // This checks the status shown by the previous tick, so an empty reply, as
                        // when the server stops answering, aborts on the tick after it arrives.
                        if (statusL.Text == "")
                        {
                            ((System.Windows.Forms.Timer)sender).Enabled = false;
                            MessageBox.Show("There was a problem processing this installation which cannot be solved. The process must abort now.");
                            statusL.Text = "Installtion failed";
                            ChangeGoToNext(true);
                            return;
                        }
                        // Text that does not parse, or a value outside the bar's range (0 to 100
                        // by default), throws and switches the bar to Marquee instead.
                        try
                        {
                            overallProgPB.Value = Convert.ToInt16(overAllProg);
                            overallProgPB.Style = ProgressBarStyle.Blocks;
                        }
                        catch
                        {
                            overallProgPB.Style = ProgressBarStyle.Marquee;
                        }
                        try
                        {
                            stepProgPB.Value = Convert.ToInt16(stepProg);
                            stepProgPB.Style = ProgressBarStyle.Blocks;
                        }
                        catch
                        {
                            stepProgPB.Style = ProgressBarStyle.Marquee;
                        }
                        timeRemainingL.Text = timeRemaining;
                        try
                        {
                            progL.Text = Convert.ToInt16(overAllProg).ToString();
                        }
                        catch
                        {
                            progL.Text = "0";
                        }
                        statusL.Text = status;
                        // Clearing the flag here, after the controls are updated, lets the next
                        // tick start a new poll.
                        inTimer = false;
                    }));
                }
            }).Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label7 = new Label();
            this.stepProgPB = new ProgressBar();
            this.overallProgPB = new ProgressBar();
            this.label1 = new Label();
            this.label2 = new Label();
            this.statusL = new Label();
            this.progL = new Label();
            this.label5 = new Label();
            this.timeRemainingL = new Label();
            this.SuspendLayout();
            // 
            // label7
            // 
            this.label7.Anchor = AnchorStyles.Left;
            this.label7.AutoSize = true;
            this.label7.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new Point(40, 35);
            this.label7.Name = "label7";
            this.label7.Size = new Size(60, 20);
            this.label7.TabIndex = 16;
            this.label7.Text = "Status:";
            // 
            // stepProgPB
            // 
            this.stepProgPB.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.stepProgPB.Location = new Point(44, 115);
            this.stepProgPB.Name = "stepProgPB";
            this.stepProgPB.Size = new Size(328, 10);
            this.stepProgPB.TabIndex = 17;
            // 
            // overallProgPB
            // 
            this.overallProgPB.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.overallProgPB.Location = new Point(44, 157);
            this.overallProgPB.Name = "overallProgPB";
            this.overallProgPB.Size = new Size(328, 10);
            this.overallProgPB.TabIndex = 17;
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(40, 90);
            this.label1.Name = "label1";
            this.label1.Size = new Size(97, 20);
            this.label1.TabIndex = 16;
            this.label1.Text = "Current step";
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new Point(40, 132);
            this.label2.Name = "label2";
            this.label2.Size = new Size(57, 20);
            this.label2.TabIndex = 16;
            this.label2.Text = "Overall";
            // 
            // statusL
            // 
            this.statusL.Anchor = AnchorStyles.Left;
            this.statusL.AutoSize = true;
            this.statusL.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.statusL.Location = new Point(40, 55);
            this.statusL.Name = "statusL";
            this.statusL.Size = new Size(19, 20);
            this.statusL.TabIndex = 16;
            this.statusL.Text = "--";
            // 
            // progL
            // 
            this.progL.Anchor = AnchorStyles.Right;
            this.progL.Font = new Font("Microsoft Sans Serif", 24F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.progL.Location = new Point(372, 138);
            this.progL.Name = "progL";
            this.progL.Size = new Size(72, 34);
            this.progL.TabIndex = 16;
            this.progL.Text = "0";
            this.progL.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Anchor = AnchorStyles.Right;
            this.label5.AutoSize = true;
            this.label5.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new Point(437, 154);
            this.label5.Name = "label5";
            this.label5.Size = new Size(18, 15);
            this.label5.TabIndex = 16;
            this.label5.Text = "%";
            this.label5.Click += new EventHandler(this.label5_Click);
            // 
            // timeRemainingL
            // 
            this.timeRemainingL.Anchor = AnchorStyles.Left;
            this.timeRemainingL.AutoSize = true;
            this.timeRemainingL.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.timeRemainingL.Location = new Point(40, 209);
            this.timeRemainingL.Name = "timeRemainingL";
            this.timeRemainingL.Size = new Size(19, 20);
            this.timeRemainingL.TabIndex = 16;
            this.timeRemainingL.Text = "--";
            // 
            // AdminInstallerClient
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label5);
            this.Controls.Add(this.overallProgPB);
            this.Controls.Add(this.stepProgPB);
            this.Controls.Add(this.progL);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.statusL);
            this.Controls.Add(this.timeRemainingL);
            this.Controls.Add(this.label7);
            this.Name = "AdminInstallerClient";
            this.Size = new Size(468, 248);
            this.ParentChanged += new EventHandler(this.AdminInstallerClient_ParentChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
