namespace UpdateServer
{
    partial class Installer
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button exitB;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label titleL;
        private System.Windows.Forms.Panel packImageP;
        private System.Windows.Forms.Label lastUpdatedL;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label publisherL;
        private System.Windows.Forms.Label versionL;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Panel wizardContainerP;
        private System.Windows.Forms.Button nextB;
        private System.Windows.Forms.Button previousB;
        private System.Windows.Forms.TextBox aboutL;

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
            exitB = new System.Windows.Forms.Button();
            label1 = new System.Windows.Forms.Label();
            titleL = new System.Windows.Forms.Label();
            packImageP = new System.Windows.Forms.Panel();
            lastUpdatedL = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            publisherL = new System.Windows.Forms.Label();
            versionL = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            wizardContainerP = new System.Windows.Forms.Panel();
            nextB = new System.Windows.Forms.Button();
            previousB = new System.Windows.Forms.Button();
            aboutL = new System.Windows.Forms.TextBox();
            SuspendLayout();
            // 
            // exitB
            // 
            exitB.Location = new System.Drawing.Point(655, 424);
            exitB.Name = "exitB";
            exitB.Size = new System.Drawing.Size(75, 23);
            exitB.TabIndex = 9;
            exitB.Text = "Exit";
            exitB.UseVisualStyleBackColor = true;
            exitB.Click += exitB_Click;
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label1.Location = new System.Drawing.Point(646, 9);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(84, 31);
            label1.TabIndex = 10;
            label1.Text = "install";
            // 
            // titleL
            // 
            titleL.AutoSize = true;
            titleL.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
            titleL.Location = new System.Drawing.Point(171, 15);
            titleL.Name = "titleL";
            titleL.Size = new System.Drawing.Size(26, 25);
            titleL.TabIndex = 22;
            titleL.Text = "--";
            // 
            // packImageP
            // 
            packImageP.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            packImageP.Location = new System.Drawing.Point(12, 9);
            packImageP.Name = "packImageP";
            packImageP.Size = new System.Drawing.Size(150, 150);
            packImageP.TabIndex = 21;
            // 
            // lastUpdatedL
            // 
            lastUpdatedL.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lastUpdatedL.AutoSize = true;
            lastUpdatedL.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lastUpdatedL.Location = new System.Drawing.Point(311, 119);
            lastUpdatedL.Name = "lastUpdatedL";
            lastUpdatedL.Size = new System.Drawing.Size(16, 16);
            lastUpdatedL.TabIndex = 11;
            lastUpdatedL.Text = "--";
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label3.Location = new System.Drawing.Point(213, 119);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(92, 16);
            label3.TabIndex = 12;
            label3.Text = "Last Updated:";
            // 
            // publisherL
            // 
            publisherL.AutoSize = true;
            publisherL.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            publisherL.Location = new System.Drawing.Point(311, 89);
            publisherL.Name = "publisherL";
            publisherL.Size = new System.Drawing.Size(16, 16);
            publisherL.TabIndex = 14;
            publisherL.Text = "--";
            // 
            // versionL
            // 
            versionL.AutoSize = true;
            versionL.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            versionL.Location = new System.Drawing.Point(311, 59);
            versionL.Name = "versionL";
            versionL.Size = new System.Drawing.Size(16, 16);
            versionL.TabIndex = 15;
            versionL.Text = "--";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label2.Location = new System.Drawing.Point(194, 147);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(111, 16);
            label2.TabIndex = 17;
            label2.Text = "About the project:";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label4.Location = new System.Drawing.Point(238, 89);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(67, 16);
            label4.TabIndex = 18;
            label4.Text = "Publisher:";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            label6.Location = new System.Drawing.Point(245, 59);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(60, 16);
            label6.TabIndex = 19;
            label6.Text = "Version: ";
            // 
            // wizardContainerP
            // 
            wizardContainerP.BackColor = System.Drawing.Color.Gainsboro;
            wizardContainerP.Location = new System.Drawing.Point(12, 186);
            wizardContainerP.Name = "wizardContainerP";
            wizardContainerP.Size = new System.Drawing.Size(718, 232);
            wizardContainerP.TabIndex = 23;
            // 
            // nextB
            // 
            nextB.Location = new System.Drawing.Point(364, 424);
            nextB.Name = "nextB";
            nextB.Size = new System.Drawing.Size(110, 23);
            nextB.TabIndex = 9;
            nextB.Text = "Next";
            nextB.UseVisualStyleBackColor = true;
            nextB.Click += nextB_Click;
            // 
            // previousB
            // 
            previousB.Enabled = false;
            previousB.Location = new System.Drawing.Point(248, 424);
            previousB.Name = "previousB";
            previousB.Size = new System.Drawing.Size(110, 23);
            previousB.TabIndex = 9;
            previousB.Text = "Back";
            previousB.UseVisualStyleBackColor = true;
            previousB.Click += previousB_Click;
            // 
            // aboutL
            // 
            aboutL.BorderStyle = System.Windows.Forms.BorderStyle.None;
            aboutL.Location = new System.Drawing.Point(311, 143);
            aboutL.Multiline = true;
            aboutL.Name = "aboutL";
            aboutL.ReadOnly = true;
            aboutL.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            aboutL.Size = new System.Drawing.Size(419, 37);
            aboutL.TabIndex = 24;
            // 
            // Installer
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(742, 459);
            Controls.Add(aboutL);
            Controls.Add(wizardContainerP);
            Controls.Add(titleL);
            Controls.Add(packImageP);
            Controls.Add(previousB);
            Controls.Add(nextB);
            Controls.Add(lastUpdatedL);
            Controls.Add(label3);
            Controls.Add(publisherL);
            Controls.Add(versionL);
            Controls.Add(label2);
            Controls.Add(label4);
            Controls.Add(label6);
            Controls.Add(label1);
            Controls.Add(exitB);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Name = "Installer";
            Text = "Installer";
            FormClosing += Installer_FormClosing;
            MouseDown += Installer_MouseDown;
            MouseMove += Installer_MouseMove;
            MouseUp += Installer_MouseUp;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
