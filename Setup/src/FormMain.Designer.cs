namespace Setup
{
    partial class FormMain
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

        private void InitializeComponent()
        {
            this.labelMain = new System.Windows.Forms.Label();
            this.buttonInstall = new System.Windows.Forms.Button();
            this.labelPre = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.labelServers = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelMain
            // 
            this.labelMain.AutoSize = true;
            this.labelMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMain.Location = new System.Drawing.Point(91, 26);
            this.labelMain.Name = "labelMain";
            this.labelMain.Size = new System.Drawing.Size(271, 13);
            this.labelMain.TabIndex = 1;
            this.labelMain.Text = "Welcome to the installation of eLecture Server";
            // 
            // buttonInstall
            // 
            this.buttonInstall.Enabled = false;
            this.buttonInstall.Location = new System.Drawing.Point(183, 106);
            this.buttonInstall.Name = "buttonInstall";
            this.buttonInstall.Size = new System.Drawing.Size(75, 23);
            this.buttonInstall.TabIndex = 2;
            this.buttonInstall.Text = "Install";
            this.buttonInstall.UseVisualStyleBackColor = true;
            this.buttonInstall.Click += new System.EventHandler(this.buttonInstall_Click);
            // 
            // labelPre
            // 
            this.labelPre.AutoSize = true;
            this.labelPre.Location = new System.Drawing.Point(64, 58);
            this.labelPre.Name = "labelPre";
            this.labelPre.Size = new System.Drawing.Size(0, 13);
            this.labelPre.TabIndex = 3;
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.ForeColor = System.Drawing.Color.Red;
            this.labelStatus.Location = new System.Drawing.Point(65, 143);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(0, 13);
            this.labelStatus.TabIndex = 4;
            // 
            // labelServers
            // 
            this.labelServers.AutoSize = true;
            this.labelServers.Location = new System.Drawing.Point(64, 82);
            this.labelServers.Name = "labelServers";
            this.labelServers.Size = new System.Drawing.Size(0, 13);
            this.labelServers.TabIndex = 5;
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 194);
            this.Controls.Add(this.labelServers);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelPre);
            this.Controls.Add(this.buttonInstall);
            this.Controls.Add(this.labelMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "eLecture Server Setup";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelMain;
        private System.Windows.Forms.Button buttonInstall;
        private System.Windows.Forms.Label labelPre;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Label labelServers;
    }
}
