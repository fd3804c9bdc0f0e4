namespace UpdateServer
{
    partial class AppIcon
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox whatsNewTB;
        private System.Windows.Forms.Label versionL;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lastUpdatedL;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel packImageP;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label publisherL;
        private System.Windows.Forms.Label titleL;
        private System.Windows.Forms.Button installB;
        private System.Windows.Forms.ProgressBar statusPB;
        private System.Windows.Forms.Button modifyB;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox aboutL;
        private System.Windows.Forms.Button uninstallB;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.whatsNewTB = new System.Windows.Forms.TextBox();
            this.versionL = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lastUpdatedL = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.packImageP = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.publisherL = new System.Windows.Forms.Label();
            this.titleL = new System.Windows.Forms.Label();
            this.installB = new System.Windows.Forms.Button();
            this.statusPB = new System.Windows.Forms.ProgressBar();
            this.modifyB = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.aboutL = new System.Windows.Forms.TextBox();
            this.uninstallB = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(162, 53);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Version: ";
            // 
            // whatsNewTB
            // 
            this.whatsNewTB.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.whatsNewTB.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.whatsNewTB.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.whatsNewTB.Location = new System.Drawing.Point(165, 138);
            this.whatsNewTB.Multiline = true;
            this.whatsNewTB.Name = "whatsNewTB";
            this.whatsNewTB.ReadOnly = true;
            this.whatsNewTB.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.whatsNewTB.Size = new System.Drawing.Size(542, 95);
            this.whatsNewTB.TabIndex = 2;
            this.whatsNewTB.Text = "--";
            // 
            // versionL
            // 
            this.versionL.AutoSize = true;
            this.versionL.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.versionL.Location = new System.Drawing.Point(235, 53);
            this.versionL.Name = "versionL";
            this.versionL.Size = new System.Drawing.Size(16, 16);
            this.versionL.TabIndex = 1;
            this.versionL.Text = "--";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(276, 53);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(92, 16);
            this.label3.TabIndex = 1;
            this.label3.Text = "Last Updated:";
            // 
            // lastUpdatedL
            // 
            this.lastUpdatedL.AutoSize = true;
            this.lastUpdatedL.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lastUpdatedL.Location = new System.Drawing.Point(374, 53);
            this.lastUpdatedL.Name = "lastUpdatedL";
            this.lastUpdatedL.Size = new System.Drawing.Size(16, 16);
            this.lastUpdatedL.TabIndex = 1;
            this.lastUpdatedL.Text = "--";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(162, 76);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(111, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "About the project:";
            // 
            // packImageP
            // 
            this.packImageP.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.packImageP.Location = new System.Drawing.Point(3, 38);
            this.packImageP.Name = "packImageP";
            this.packImageP.Size = new System.Drawing.Size(150, 150);
            this.packImageP.TabIndex = 3;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(162, 32);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(67, 16);
            this.label4.TabIndex = 1;
            this.label4.Text = "Publisher:";
            // 
            // publisherL
            // 
            this.publisherL.AutoSize = true;
            this.publisherL.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.publisherL.Location = new System.Drawing.Point(235, 32);
            this.publisherL.Name = "publisherL";
            this.publisherL.Size = new System.Drawing.Size(16, 16);
            this.publisherL.TabIndex = 1;
            this.publisherL.Text = "--";
            // 
            // titleL
            // 
            this.titleL.AutoSize = true;
            this.titleL.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
            this.titleL.Location = new System.Drawing.Point(10, 7);
            this.titleL.Name = "titleL";
            this.titleL.Size = new System.Drawing.Size(26, 25);
            this.titleL.TabIndex = 4;
            this.titleL.Text = "--";
            // 
            // installB
            // 
            this.installB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.installB.Location = new System.Drawing.Point(580, 3);
            this.installB.Name = "installB";
            this.installB.Size = new System.Drawing.Size(127, 23);
            this.installB.TabIndex = 5;
            this.installB.Text = "Install";
            this.installB.UseVisualStyleBackColor = true;
            this.installB.Click += new System.EventHandler(this.installB_Click);
            // 
            // statusPB
            // 
            this.statusPB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.statusPB.Location = new System.Drawing.Point(0, 223);
            this.statusPB.Name = "statusPB";
            this.statusPB.Size = new System.Drawing.Size(711, 10);
            this.statusPB.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.statusPB.TabIndex = 6;
            this.statusPB.Value = 100;
            // 
            // modifyB
            // 
            this.modifyB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.modifyB.Location = new System.Drawing.Point(464, 3);
            this.modifyB.Name = "modifyB";
            this.modifyB.Size = new System.Drawing.Size(110, 23);
            this.modifyB.TabIndex = 5;
            this.modifyB.Text = "Repair";
            this.modifyB.UseVisualStyleBackColor = true;
            this.modifyB.Visible = false;
            this.modifyB.Click += new System.EventHandler(this.installB_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(162, 119);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(102, 16);
            this.label5.TabIndex = 1;
            this.label5.Text = "Release Notes:";
            // 
            // aboutL
            // 
            this.aboutL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.aboutL.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.aboutL.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.aboutL.Location = new System.Drawing.Point(279, 78);
            this.aboutL.Multiline = true;
            this.aboutL.Name = "aboutL";
            this.aboutL.ReadOnly = true;
            this.aboutL.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.aboutL.Size = new System.Drawing.Size(428, 41);
            this.aboutL.TabIndex = 25;
            // 
            // uninstallB
            // 
            this.uninstallB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uninstallB.Location = new System.Drawing.Point(348, 3);
            this.uninstallB.Name = "uninstallB";
            this.uninstallB.Size = new System.Drawing.Size(110, 23);
            this.uninstallB.TabIndex = 5;
            this.uninstallB.Text = "Uninstall";
            this.uninstallB.UseVisualStyleBackColor = true;
            this.uninstallB.Visible = false;
            this.uninstallB.Click += new System.EventHandler(this.uninstallB_Click);
            // 
            // AppIcon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.aboutL);
            this.Controls.Add(this.statusPB);
            this.Controls.Add(this.uninstallB);
            this.Controls.Add(this.modifyB);
            this.Controls.Add(this.installB);
            this.Controls.Add(this.titleL);
            this.Controls.Add(this.packImageP);
            this.Controls.Add(this.whatsNewTB);
            this.Controls.Add(this.lastUpdatedL);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.publisherL);
            this.Controls.Add(this.versionL);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label1);
            this.Name = "AppIcon";
            this.Size = new System.Drawing.Size(710, 236);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
