namespace UpdateServer
{
    partial class InstallationLocation
    {
        private System.ComponentModel.IContainer components = null;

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
            this.label7 = new System.Windows.Forms.Label();
            this.rootTB = new System.Windows.Forms.TextBox();
            this.projNamedirL = new System.Windows.Forms.Label();
            this.browseB = new System.Windows.Forms.Button();
            this.sizeRequireL = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label7
            // 
            this.label7.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(44, 75);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(155, 20);
            this.label7.TabIndex = 15;
            this.label7.Text = "Installation Location:";
            // 
            // rootTB
            // 
            this.rootTB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.rootTB.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rootTB.Location = new System.Drawing.Point(48, 111);
            this.rootTB.Name = "rootTB";
            this.rootTB.Size = new System.Drawing.Size(219, 26);
            this.rootTB.TabIndex = 16;
            this.rootTB.TextChanged += new System.EventHandler(this.rootTB_TextChanged);
            // 
            // projNamedirL
            // 
            this.projNamedirL.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.projNamedirL.AutoSize = true;
            this.projNamedirL.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.projNamedirL.Location = new System.Drawing.Point(273, 114);
            this.projNamedirL.Name = "projNamedirL";
            this.projNamedirL.Size = new System.Drawing.Size(65, 20);
            this.projNamedirL.TabIndex = 15;
            this.projNamedirL.Text = "\\projLoc";
            // 
            // browseB
            // 
            this.browseB.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.browseB.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseB.Location = new System.Drawing.Point(375, 111);
            this.browseB.Name = "browseB";
            this.browseB.Size = new System.Drawing.Size(87, 27);
            this.browseB.TabIndex = 17;
            this.browseB.Text = "Browse";
            this.browseB.UseVisualStyleBackColor = true;
            this.browseB.Click += new System.EventHandler(this.browseB_Click);
            // 
            // sizeRequireL
            // 
            this.sizeRequireL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.sizeRequireL.AutoSize = true;
            this.sizeRequireL.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sizeRequireL.Location = new System.Drawing.Point(44, 38);
            this.sizeRequireL.Name = "sizeRequireL";
            this.sizeRequireL.Size = new System.Drawing.Size(399, 20);
            this.sizeRequireL.TabIndex = 15;
            this.sizeRequireL.Text = "The installation would require {0} MBs on your computer";
            // 
            // InstallationLocation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.browseB);
            this.Controls.Add(this.rootTB);
            this.Controls.Add(this.projNamedirL);
            this.Controls.Add(this.sizeRequireL);
            this.Controls.Add(this.label7);
            this.Name = "InstallationLocation";
            this.Size = new System.Drawing.Size(506, 174);
            this.Load += new System.EventHandler(this.InstallationLocation_Load);
            this.ParentChanged += new System.EventHandler(this.InstallationLocation_ParentChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox rootTB;
        private System.Windows.Forms.Label projNamedirL;
        private System.Windows.Forms.Button browseB;
        private System.Windows.Forms.Label sizeRequireL;
    }
}
