namespace ELectureConsole
{
    partial class ForgotPassword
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
            this.components = new System.ComponentModel.Container();
            this.labelConnecting = new System.Windows.Forms.Label();
            this.buttonForgot = new System.Windows.Forms.Button();
            this.textBoxSecretWord = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.labelUsername = new System.Windows.Forms.Label();
            this.textBoxPort = new System.Windows.Forms.TextBox();
            this.labelServerPort = new System.Windows.Forms.Label();
            this.labelServerIP = new System.Windows.Forms.Label();
            this.textBoxServerIP = new System.Windows.Forms.TextBox();
            this.labelIs = new System.Windows.Forms.Label();
            this.labelPwd = new System.Windows.Forms.Label();
            this.timerForgot = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // labelConnecting
            // 
            this.labelConnecting.AutoSize = true;
            this.labelConnecting.Location = new System.Drawing.Point(99, 173);
            this.labelConnecting.Name = "labelConnecting";
            this.labelConnecting.Size = new System.Drawing.Size(70, 13);
            this.labelConnecting.TabIndex = 23;
            this.labelConnecting.Text = "Connecting...";
            this.labelConnecting.Visible = false;
            // 
            // buttonForgot
            // 
            this.buttonForgot.Location = new System.Drawing.Point(12, 133);
            this.buttonForgot.Name = "buttonForgot";
            this.buttonForgot.Size = new System.Drawing.Size(100, 23);
            this.buttonForgot.TabIndex = 20;
            this.buttonForgot.Text = "Go";
            this.buttonForgot.UseVisualStyleBackColor = true;
            this.buttonForgot.Click += new System.EventHandler(this.buttonForgot_Click);
            // 
            // textBoxSecretWord
            // 
            this.textBoxSecretWord.Location = new System.Drawing.Point(146, 93);
            this.textBoxSecretWord.Name = "textBoxSecretWord";
            this.textBoxSecretWord.Size = new System.Drawing.Size(100, 20);
            this.textBoxSecretWord.TabIndex = 19;
            this.textBoxSecretWord.UseSystemPasswordChar = true;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(143, 70);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(67, 13);
            this.labelPassword.TabIndex = 18;
            this.labelPassword.Text = "Secret word ";
            // 
            // textBoxUsername
            // 
            this.textBoxUsername.Location = new System.Drawing.Point(12, 93);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new System.Drawing.Size(100, 20);
            this.textBoxUsername.TabIndex = 17;
            // 
            // labelUsername
            // 
            this.labelUsername.AutoSize = true;
            this.labelUsername.Location = new System.Drawing.Point(9, 70);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Size = new System.Drawing.Size(55, 13);
            this.labelUsername.TabIndex = 16;
            this.labelUsername.Text = "Username";
            // 
            // textBoxPort
            // 
            this.textBoxPort.Location = new System.Drawing.Point(146, 35);
            this.textBoxPort.Name = "textBoxPort";
            this.textBoxPort.Size = new System.Drawing.Size(100, 20);
            this.textBoxPort.TabIndex = 15;
            // 
            // labelServerPort
            // 
            this.labelServerPort.AutoSize = true;
            this.labelServerPort.Location = new System.Drawing.Point(143, 11);
            this.labelServerPort.Name = "labelServerPort";
            this.labelServerPort.Size = new System.Drawing.Size(26, 13);
            this.labelServerPort.TabIndex = 14;
            this.labelServerPort.Text = "Port";
            // 
            // labelServerIP
            // 
            this.labelServerIP.AutoSize = true;
            this.labelServerIP.Location = new System.Drawing.Point(9, 11);
            this.labelServerIP.Name = "labelServerIP";
            this.labelServerIP.Size = new System.Drawing.Size(92, 13);
            this.labelServerIP.TabIndex = 13;
            this.labelServerIP.Text = "Server IP Address";
            // 
            // textBoxServerIP
            // 
            this.textBoxServerIP.Location = new System.Drawing.Point(12, 35);
            this.textBoxServerIP.Name = "textBoxServerIP";
            this.textBoxServerIP.Size = new System.Drawing.Size(100, 20);
            this.textBoxServerIP.TabIndex = 12;
            // 
            // labelIs
            // 
            this.labelIs.AutoSize = true;
            this.labelIs.Location = new System.Drawing.Point(143, 131);
            this.labelIs.Name = "labelIs";
            this.labelIs.Size = new System.Drawing.Size(90, 13);
            this.labelIs.TabIndex = 24;
            this.labelIs.Text = "Your password is:";
            // 
            // labelPwd
            // 
            this.labelPwd.AutoSize = true;
            this.labelPwd.Location = new System.Drawing.Point(143, 149);
            this.labelPwd.Name = "labelPwd";
            this.labelPwd.Size = new System.Drawing.Size(35, 13);
            this.labelPwd.TabIndex = 25;
            this.labelPwd.Text = "label1";
            this.labelPwd.Visible = false;
            // 
            // timerForgot
            // 
            this.timerForgot.Interval = 500;
            this.timerForgot.Tick += new System.EventHandler(this.timerForgot_Tick);
            // 
            // ForgotPassword
            // 
            this.AcceptButton = this.buttonForgot;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(261, 195);
            this.Controls.Add(this.labelPwd);
            this.Controls.Add(this.labelIs);
            this.Controls.Add(this.labelConnecting);
            this.Controls.Add(this.buttonForgot);
            this.Controls.Add(this.textBoxSecretWord);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textBoxUsername);
            this.Controls.Add(this.labelUsername);
            this.Controls.Add(this.textBoxPort);
            this.Controls.Add(this.labelServerPort);
            this.Controls.Add(this.labelServerIP);
            this.Controls.Add(this.textBoxServerIP);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ForgotPassword";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Forgot Password";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ForgotPassword_FormClosing);
            this.Load += new System.EventHandler(this.ForgotPassword_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelConnecting;
        private System.Windows.Forms.Button buttonForgot;
        private System.Windows.Forms.TextBox textBoxSecretWord;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxUsername;
        private System.Windows.Forms.Label labelUsername;
        private System.Windows.Forms.TextBox textBoxPort;
        private System.Windows.Forms.Label labelServerPort;
        private System.Windows.Forms.Label labelServerIP;
        private System.Windows.Forms.TextBox textBoxServerIP;
        private System.Windows.Forms.Label labelIs;
        private System.Windows.Forms.Label labelPwd;
        private System.Windows.Forms.Timer timerForgot;
    }
}
