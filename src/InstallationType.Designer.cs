namespace UpdateServer
{
    partial class InstallationType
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
            this.multiCB = new System.Windows.Forms.RadioButton();
            this.singleCB = new System.Windows.Forms.RadioButton();
            this.label7 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // multiCB
            // 
            this.multiCB.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.multiCB.AutoSize = true;
            this.multiCB.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.multiCB.Location = new System.Drawing.Point(33, 116);
            this.multiCB.Name = "multiCB";
            this.multiCB.Size = new System.Drawing.Size(456, 24);
            this.multiCB.TabIndex = 16;
            this.multiCB.Text = "Multiple Users Installation (Requires administrative privileges)";
            this.multiCB.UseVisualStyleBackColor = true;
            // 
            // singleCB
            // 
            this.singleCB.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.singleCB.AutoSize = true;
            this.singleCB.Checked = true;
            this.singleCB.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.singleCB.Location = new System.Drawing.Point(33, 84);
            this.singleCB.Name = "singleCB";
            this.singleCB.Size = new System.Drawing.Size(337, 24);
            this.singleCB.TabIndex = 15;
            this.singleCB.TabStop = true;
            this.singleCB.Text = "Single User Installation (Recomended)";
            this.singleCB.UseVisualStyleBackColor = true;
            this.singleCB.CheckedChanged += new System.EventHandler(this.singleCB_CheckedChanged);
            // 
            // label7
            // 
            this.label7.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(29, 44);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(180, 20);
            this.label7.TabIndex = 14;
            this.label7.Text = "Kindly choose an option:";
            // 
            // InstallationType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.multiCB);
            this.Controls.Add(this.singleCB);
            this.Controls.Add(this.label7);
            this.Name = "InstallationType";
            this.Size = new System.Drawing.Size(511, 179);
            this.ParentChanged += new System.EventHandler(this.InstallationType_ParentChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.RadioButton multiCB;
        private System.Windows.Forms.RadioButton singleCB;
        private System.Windows.Forms.Label label7;
    }
}
