/*
 * Each time the dialog is shown it translates its captions through the main form's localizer,
 * copies the public profile strings into the text boxes, clears both password boxes and enables
 * only the group of the selected radio button. OK checks that the enabled group is filled, copies
 * only that group back into the public fields and closes with DialogResult.OK. Cancel closes
 * through the button's DialogResult and writes no field.
 */
using System;
using System.Windows.Forms;

namespace ELectureConsole
{
    /// <summary>
    /// Edits the user's profile (five fields) or changes the password (old and new). The main
    /// form fills the profile fields before each ShowDialog and reads the result after OK;
    /// m_bInfoUpdate tells which of the two was chosen.
    /// </summary>
    public partial class UpdateProfile : Form
    {
        /// <summary>
        /// Written only on a confirmed OK, so before the first OK it reads true.
        /// </summary>
        public bool m_bInfoUpdate = true;
        public string m_sFirstname;
        public string m_sLastname;
        public string m_sEmail;
        public string m_sSecretword;
        public string m_sInfo;
        /// <summary>
        /// The password pair is written only when a password change is confirmed; otherwise it
        /// keeps whatever an earlier OK left.
        /// </summary>
        public string m_sOldPassword;
        public string m_sNewPassword;

        public UpdateProfile()
        {
            InitializeComponent();
        }

        private string GetString(string sText)
        {
            // Depends on Program.g_MainForm and its localizer being set up before this dialog is
            // first shown.
            return Program.g_MainForm.m_Local.GetString(sText, Program.g_MainForm.m_sCurrentLanguage);
        }

        private void UpdateProfile_VisibleChanged(object sender, EventArgs e)
        {
            // VisibleChanged also fires when the dialog hides, and the refresh is only wanted as
            // it appears.
            if (!Visible)
            {
                return;
            }
            this.Text = GetString("Update Profile");
            radioButtonProfile.Text = GetString("Profile");
            radioButtonPassword.Text = GetString("Password");
            labelFirstname.Text = GetString("First name");
            labelLastname.Text = GetString("Last name");
            labelEmail.Text = GetString("E-mail");
            labelSecretWord.Text = GetString("Secret word");
            labelInfo.Text = GetString("About me");
            labelOldPassword.Text = GetString("Old password");
            labelNewPassword.Text = GetString("New password");
            buttonCancel.Text = GetString("Cancel");

            textBoxFirstname.Text = m_sFirstname;
            textBoxLastname.Text = m_sLastname;
            textBoxEmail.Text = m_sEmail;
            textBoxSecretWord.Text = m_sSecretword;
            textBoxInfo.Text = m_sInfo;
            // Cleared on every showing, so a password typed earlier is never shown again.
            textBoxOldPassword.Text = "";
            textBoxNewPassword.Text = "";
            // Called directly because CheckedChanged does not fire when the selection is the same
            // as at the last showing, yet the enabled boxes must still match it.
            radioButtonProfile_CheckedChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Wired only to the Profile button; checking Password unchecks Profile, which raises this
        /// same event, so one handler covers both buttons.
        /// </summary>
        private void radioButtonProfile_CheckedChanged(object sender, EventArgs e)
        {
            bool bProfile = radioButtonProfile.Checked;
            textBoxFirstname.Enabled = bProfile;
            textBoxLastname.Enabled = bProfile;
            textBoxEmail.Enabled = bProfile;
            textBoxSecretWord.Enabled = bProfile;
            textBoxInfo.Enabled = bProfile;
            textBoxOldPassword.Enabled = !bProfile;
            textBoxNewPassword.Enabled = !bProfile;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // For example, in password mode only the two password boxes are checked, so empty
            // profile boxes do not block OK.
            TextBox[] fields = radioButtonProfile.Checked ?
                new TextBox[] { textBoxFirstname, textBoxLastname, textBoxEmail, textBoxSecretWord, textBoxInfo } :
                new TextBox[] { textBoxOldPassword, textBoxNewPassword };
            // On failure the dialog stays open and no public field changes.
            if (!MainLogin.FieldsFilled(this, fields, textBoxInfo))
            {
                return;
            }
            m_bInfoUpdate = radioButtonProfile.Checked;
            if (m_bInfoUpdate)
            {
                m_sFirstname = textBoxFirstname.Text;
                m_sLastname = textBoxLastname.Text;
                m_sEmail = textBoxEmail.Text;
                m_sSecretword = textBoxSecretWord.Text;
                m_sInfo = textBoxInfo.Text;
            }
            else
            {
                m_sOldPassword = textBoxOldPassword.Text;
                m_sNewPassword = textBoxNewPassword.Text;
            }
            // Setting DialogResult closes the modal dialog and makes ShowDialog return OK.
            DialogResult = DialogResult.OK;
        }
    }
}
