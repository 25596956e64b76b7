/*
 * Collects a new lecturer's details in a modal dialog and inserts them as a Users row with
 * Usertype 'L'. An OK click checks the lengths of all six fields, then uses the main form's
 * connection string to count existing rows with that username, and inserts only when the count is
 * zero. Only after a successful insert does it store the username in m_sUsername, set DialogResult
 * to OK and close. Any refusal shows a message box and leaves the dialog open with its input
 * intact.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using ELectureCommon;

namespace ELectureAdmin
{
    /// <summary>
    /// Creates a lecturer account (Usertype 'L') from LecturerConfig's New... button. The password
    /// is stored as the server stores it; a taken username is refused. On OK, m_sUsername holds
    /// the new username.
    /// </summary>
    public class Lecturer : Form
    {
        /// <summary>
        /// The new lecturer's username
        /// </summary>
        public string m_sUsername = "";

        public Lecturer()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it writes to labels that method creates.
            LocalizeGUI();
        }

        private string GetString(string sText)
        {
            // Needs Program.g_MainForm to be set before the dialog is built; Main does that before
            // the message loop starts.
            return Program.g_MainForm.m_Local.GetString(sText, Program.g_MainForm.m_sCurrentLanguage);
        }

        private void LocalizeGUI()
        {
            this.Text = GetString("New Lecturer");
            labelUsername.Text = GetString("Username");
            labelPassword.Text = GetString("Password");
            labelFirstname.Text = GetString("First Name");
            labelLastname.Text = GetString("Last Name");
            labelEmail.Text = GetString("EMail");
            labelInfo.Text = GetString("Info");
            buttonCancel.Text = GetString("Cancel");
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Info is last in the array, so a short info field is reported only after every other
            // field has passed.
            TextBox[] fields = { textBoxUsername, textBoxPassword, textBoxFirstname, textBoxLastname, textBoxEmail, textBoxInfo };
            foreach (TextBox field in fields)
            {
                // Fields must be 1 to 50 characters, except Info, which may have up to 200; for
                // example, a 51-character first name is refused, while a 120-character info is
                // accepted.
                if (field.Text.Length == 0 || field.Text.Length > (field == textBoxInfo ? 200 : 50))
                {
                    MessageBox.Show(this, GetString("Fill in every field: up to 50 characters, the information up to 200"), GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            try
            {
                SqlConnection conn = new SqlConnection();
                conn.ConnectionString = Program.g_MainForm.m_sConnString;
                conn.Open();
                SqlCommand command = new SqlCommand("select count(*) from Users WHERE Username = @Username", conn);
                command.Parameters.AddWithValue("@Username", textBoxUsername.Text);
                // count(*) comes back as an int, so the cast is exact; any nonzero count means the
                // name is taken.
                if ((int)command.ExecuteScalar() != 0)
                {
                    // Closed here because the early return below skips the Close at the end of the
                    // try.
                    conn.Close();
                    MessageBox.Show(this, GetString("Such username already exists"), GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                SqlCommand command2 = new SqlCommand("INSERT INTO Users (Username, Password, Firstname, Lastname, Email, Secretword, Info, Usertype) " +
                    "VALUES (@Username, @Password, @Firstname, @Lastname, @Email, @Secretword, @Info, N'L')", conn);
                command2.Parameters.AddWithValue("@Username", textBoxUsername.Text);
                // Base64 of the UTF-8 text with each '=' pad changed to '@'; "ab" becomes "YWI=",
                // which is stored as "YWI@".
                command2.Parameters.AddWithValue("@Password", Base64StringConverter.ToBase64(textBoxPassword.Text).Replace('=', '@'));
                command2.Parameters.AddWithValue("@Firstname", textBoxFirstname.Text);
                command2.Parameters.AddWithValue("@Lastname", textBoxLastname.Text);
                command2.Parameters.AddWithValue("@Email", textBoxEmail.Text);
                // A new lecturer starts with an empty secret word.
                command2.Parameters.AddWithValue("@Secretword", "");
                command2.Parameters.AddWithValue("@Info", textBoxInfo.Text);
                command2.ExecuteNonQuery();
                conn.Close();
            }
            catch (SqlException se)
            {
                // Only SqlException is caught; the dialog stays open and m_sUsername keeps its old
                // value.
                MessageBox.Show(this, se.Message, GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            m_sUsername = textBoxUsername.Text;
            // Setting DialogResult lets the caller of ShowDialog see OK; the Cancel button sets
            // Cancel on its own without a handler.
            DialogResult = DialogResult.OK;
            Close();
        }

        #region Width designer controls

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets AcceptButton to OK so Enter runs buttonOK_Click, and CancelButton to Cancel so
        /// Escape closes the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelUsername = new System.Windows.Forms.Label();
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.labelFirstname = new System.Windows.Forms.Label();
            this.textBoxFirstname = new System.Windows.Forms.TextBox();
            this.labelLastname = new System.Windows.Forms.Label();
            this.textBoxLastname = new System.Windows.Forms.TextBox();
            this.labelEmail = new System.Windows.Forms.Label();
            this.textBoxEmail = new System.Windows.Forms.TextBox();
            this.labelInfo = new System.Windows.Forms.Label();
            this.textBoxInfo = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelUsername
            // 
            this.labelUsername.AutoSize = true;
            this.labelUsername.Location = new System.Drawing.Point(9, 11);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Size = new System.Drawing.Size(48, 13);
            this.labelUsername.TabIndex = 0;
            this.labelUsername.Text = "Username";
            // 
            // textBoxUsername
            // 
            this.textBoxUsername.Location = new System.Drawing.Point(12, 30);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new System.Drawing.Size(160, 20);
            this.textBoxUsername.TabIndex = 1;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(187, 11);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(48, 13);
            this.labelPassword.TabIndex = 2;
            this.labelPassword.Text = "Password";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.UseSystemPasswordChar = true;
            this.textBoxPassword.Location = new System.Drawing.Point(190, 30);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new System.Drawing.Size(160, 20);
            this.textBoxPassword.TabIndex = 3;
            // 
            // labelFirstname
            // 
            this.labelFirstname.AutoSize = true;
            this.labelFirstname.Location = new System.Drawing.Point(9, 60);
            this.labelFirstname.Name = "labelFirstname";
            this.labelFirstname.Size = new System.Drawing.Size(60, 13);
            this.labelFirstname.TabIndex = 4;
            this.labelFirstname.Text = "First Name";
            // 
            // textBoxFirstname
            // 
            this.textBoxFirstname.Location = new System.Drawing.Point(12, 79);
            this.textBoxFirstname.Name = "textBoxFirstname";
            this.textBoxFirstname.Size = new System.Drawing.Size(160, 20);
            this.textBoxFirstname.TabIndex = 5;
            // 
            // labelLastname
            // 
            this.labelLastname.AutoSize = true;
            this.labelLastname.Location = new System.Drawing.Point(187, 60);
            this.labelLastname.Name = "labelLastname";
            this.labelLastname.Size = new System.Drawing.Size(54, 13);
            this.labelLastname.TabIndex = 6;
            this.labelLastname.Text = "Last Name";
            // 
            // textBoxLastname
            // 
            this.textBoxLastname.Location = new System.Drawing.Point(190, 79);
            this.textBoxLastname.Name = "textBoxLastname";
            this.textBoxLastname.Size = new System.Drawing.Size(160, 20);
            this.textBoxLastname.TabIndex = 7;
            // 
            // labelEmail
            // 
            this.labelEmail.AutoSize = true;
            this.labelEmail.Location = new System.Drawing.Point(9, 109);
            this.labelEmail.Name = "labelEmail";
            this.labelEmail.Size = new System.Drawing.Size(30, 13);
            this.labelEmail.TabIndex = 8;
            this.labelEmail.Text = "EMail";
            // 
            // textBoxEmail
            // 
            this.textBoxEmail.Location = new System.Drawing.Point(12, 128);
            this.textBoxEmail.Name = "textBoxEmail";
            this.textBoxEmail.Size = new System.Drawing.Size(160, 20);
            this.textBoxEmail.TabIndex = 9;
            // 
            // labelInfo
            // 
            this.labelInfo.AutoSize = true;
            this.labelInfo.Location = new System.Drawing.Point(187, 109);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(24, 13);
            this.labelInfo.TabIndex = 10;
            this.labelInfo.Text = "Info";
            // 
            // textBoxInfo
            // 
            this.textBoxInfo.Location = new System.Drawing.Point(190, 128);
            this.textBoxInfo.Name = "textBoxInfo";
            this.textBoxInfo.Size = new System.Drawing.Size(160, 20);
            this.textBoxInfo.TabIndex = 11;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(169, 165);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(85, 23);
            this.buttonOK.TabIndex = 12;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(265, 165);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(85, 23);
            this.buttonCancel.TabIndex = 13;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // Lecturer
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(364, 200);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxInfo);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.textBoxEmail);
            this.Controls.Add(this.labelEmail);
            this.Controls.Add(this.textBoxLastname);
            this.Controls.Add(this.labelLastname);
            this.Controls.Add(this.textBoxFirstname);
            this.Controls.Add(this.labelFirstname);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textBoxUsername);
            this.Controls.Add(this.labelUsername);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Lecturer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Lecturer";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelUsername;
        private System.Windows.Forms.TextBox textBoxUsername;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Label labelFirstname;
        private System.Windows.Forms.TextBox textBoxFirstname;
        private System.Windows.Forms.Label labelLastname;
        private System.Windows.Forms.TextBox textBoxLastname;
        private System.Windows.Forms.Label labelEmail;
        private System.Windows.Forms.TextBox textBoxEmail;
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.TextBox textBoxInfo;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        #endregion
    }
}
