namespace UpdateServer
{
    partial class AppsExplorer
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ProgressBar statusPB;
        private System.Windows.Forms.Label statusL;
        private System.Windows.Forms.FlowLayoutPanel appContainerFLP;
        private System.Windows.Forms.Timer iconAdderT;
        private System.Windows.Forms.TextBox searchTB;
        private System.Windows.Forms.Label searchL;
        private System.Windows.Forms.Button exitB;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.statusPB = new System.Windows.Forms.ProgressBar();
            this.statusL = new System.Windows.Forms.Label();
            this.appContainerFLP = new System.Windows.Forms.FlowLayoutPanel();
            this.iconAdderT = new System.Windows.Forms.Timer(this.components);
            this.searchTB = new System.Windows.Forms.TextBox();
            this.searchL = new System.Windows.Forms.Label();
            this.exitB = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(576, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(154, 31);
            this.label1.TabIndex = 0;
            this.label1.Text = "apps library";
            // 
            // statusPB
            // 
            this.statusPB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.statusPB.Location = new System.Drawing.Point(41, 221);
            this.statusPB.Name = "statusPB";
            this.statusPB.Size = new System.Drawing.Size(664, 10);
            this.statusPB.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.statusPB.TabIndex = 1;
            this.statusPB.Value = 100;
            // 
            // statusL
            // 
            this.statusL.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.statusL.AutoSize = true;
            this.statusL.Location = new System.Drawing.Point(317, 234);
            this.statusL.Name = "statusL";
            this.statusL.Size = new System.Drawing.Size(125, 13);
            this.statusL.TabIndex = 2;
            this.statusL.Text = "Downloading database...";
            // 
            // appContainerFLP
            // 
            this.appContainerFLP.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.appContainerFLP.AutoScroll = true;
            this.appContainerFLP.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.appContainerFLP.Location = new System.Drawing.Point(27, 56);
            this.appContainerFLP.Name = "appContainerFLP";
            this.appContainerFLP.Size = new System.Drawing.Size(692, 362);
            this.appContainerFLP.TabIndex = 3;
            this.appContainerFLP.WrapContents = false;
            // 
            // iconAdderT
            // 
            this.iconAdderT.Enabled = true;
            this.iconAdderT.Tick += new System.EventHandler(this.iconAdderT_Tick);
            // 
            // searchTB
            // 
            this.searchTB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.searchTB.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.searchTB.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.searchTB.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.searchTB.Location = new System.Drawing.Point(105, 24);
            this.searchTB.Name = "searchTB";
            this.searchTB.Size = new System.Drawing.Size(337, 19);
            this.searchTB.TabIndex = 6;
            this.searchTB.Visible = false;
            this.searchTB.TextChanged += new System.EventHandler(this.searchTB_TextChanged);
            // 
            // searchL
            // 
            this.searchL.AutoSize = true;
            this.searchL.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.searchL.Location = new System.Drawing.Point(24, 24);
            this.searchL.Name = "searchL";
            this.searchL.Size = new System.Drawing.Size(60, 20);
            this.searchL.TabIndex = 7;
            this.searchL.Text = "Search";
            this.searchL.Visible = false;
            // 
            // exitB
            // 
            this.exitB.Location = new System.Drawing.Point(655, 424);
            this.exitB.Name = "exitB";
            this.exitB.Size = new System.Drawing.Size(75, 23);
            this.exitB.TabIndex = 8;
            this.exitB.Text = "Exit";
            this.exitB.UseVisualStyleBackColor = true;
            this.exitB.Click += new System.EventHandler(this.exitB_Click);
            // 
            // AppsExplorer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(742, 459);
            this.Controls.Add(this.exitB);
            this.Controls.Add(this.searchL);
            this.Controls.Add(this.searchTB);
            this.Controls.Add(this.statusL);
            this.Controls.Add(this.statusPB);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.appContainerFLP);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AppsExplorer";
            this.Text = "AppsExplorer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AppsExplorer_FormClosing);
            this.Load += new System.EventHandler(this.AppsExplorer_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AppsExplorer_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.AppsExplorer_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.AppsExplorer_MouseUp);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
