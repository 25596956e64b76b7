/*
 * Runs the login dialog. The form copies the server address, port and username from the main form.
 * A click on the button checks the fields and sends either a login or a registration message, and
 * a 500 ms timer then polls the main form for an error or an answer. While m_FetchTime marks a
 * request as waiting, the same button cancels it and the form refuses to close. A registration
 * answer without an error number is followed by a login with the same name and password. A login
 * answer fills the main form's user details, marks it logged in and closes the form.
 */
using System;
using System.Windows.Forms;
using ELectureCommon;

namespace ELectureConsole
{
    /// <summary>
    /// Logs in to the server, or registers a new account and then logs in with it. On the user's
    /// details it sets the main form's state and fields and closes; buttonLogin_Click does the
    /// rest.
    /// </summary>
    public partial class MainLogin : Form
    {
        /// <summary>
        /// DateTime.MinValue means no request is waiting. Any other value is when the last login or
        /// registration message was sent, and the 30-second timeout counts from it.
        /// </summary>
        private DateTime m_FetchTime = DateTime.MinValue;
        /// <summary>
        /// True after the user cancels a request; timerLogin_Tick then shows no communication
        /// error.
        /// </summary>
        private bool m_bUserCancel = false;

        public MainLogin()
        {
            InitializeComponent();
        }

        private void MainLogin_Load(object sender, EventArgs e)
        {
            textBoxServerIP.Text = Program.g_MainForm.m_sServerIP;
            textBoxPort.Text = Program.g_MainForm.m_nServerPort.ToString();
            textBoxUsername.Text = Program.g_MainForm.m_sUsername;
            LocalizeGUI();
            // Applies the register checkbox state to the fields and button text at start, since
            // CheckedChanged fires only on a change.
            checkBoxRegister_CheckedChanged(this, EventArgs.Empty);
        }

        private string GetString(string sText)
        {
            return Program.g_MainForm.m_Local.GetString(sText, Program.g_MainForm.m_sCurrentLanguage);
        }

        private void LocalizeGUI()
        {
            this.Text = GetString("Login");
            labelServerIP.Text = GetString("Server IP Address");
            labelServerPort.Text = GetString("Port");
            labelUsername.Text = GetString("Username");
            labelPassword.Text = GetString("Password");
            labelConnecting.Text = GetString("Connecting...");
            buttonForgot.Text = GetString("Forgot password?");
            checkBoxRegister.Text = GetString("Register a new account");
            labelFirstname.Text = GetString("First name");
            labelLastname.Text = GetString("Last name");
            labelEmail.Text = GetString("E-mail");
            labelSecretWord.Text = GetString("Secret word");
            labelInfo.Text = GetString("About me");
        }

        private void checkBoxRegister_CheckedChanged(object sender, EventArgs e)
        {
            bool bRegister = checkBoxRegister.Checked;
            textBoxFirstname.Enabled = bRegister;
            textBoxLastname.Enabled = bRegister;
            textBoxEmail.Enabled = bRegister;
            textBoxSecretWord.Enabled = bRegister;
            textBoxInfo.Enabled = bRegister;
            // buttonLogin_Click replaces this text with Cancel while a request waits, and
            // CancelLogin restores it by calling this method.
            buttonLogin.Text = GetString(bRegister ? "Register" : "Login");
        }

        private void buttonLogin_Click(object sender, EventArgs e)
        {
            // With no request waiting, this click starts one; otherwise it cancels the waiting
            // one.
            if (m_FetchTime == DateTime.MinValue)
            {
                // Registering needs every field, logging in only the first four. textBoxInfo is
                // passed so that it gets the 200-character limit.
                TextBox[] fields = checkBoxRegister.Checked ?
                    new TextBox[] { textBoxServerIP, textBoxPort, textBoxUsername, textBoxPassword, textBoxFirstname, textBoxLastname, textBoxEmail, textBoxSecretWord, textBoxInfo } :
                    new TextBox[] { textBoxServerIP, textBoxPort, textBoxUsername, textBoxPassword };
                if (!FieldsFilled(this, fields, textBoxInfo))
                {
                    return;
                }
                // Digits only, so a sign, space or letter is refused. An empty port was already
                // refused by FieldsFilled.
                for (int i = 0; i < textBoxPort.Text.Length; ++i)
                {
                    if (!Char.IsDigit(textBoxPort.Text[i]))
                    {
                        textBoxPort.Text = "";
                        MessageBox.Show(this, GetString("Enter correct port number"), GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                // Length is tested first so Convert.ToInt32 never sees more than five digits. For
                // example, 99999 passes the length test but is refused as above 65535, while 080
                // is accepted as 80.
                if (textBoxPort.Text.Length > 5 || Convert.ToInt32(textBoxPort.Text) > 65535)
                {
                    textBoxPort.Text = "";
                    MessageBox.Show(this, GetString("Enter correct port number"), GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // A changed server address or port stops the main form's current communication
                // before the new values are stored.
                if (textBoxServerIP.Text != Program.g_MainForm.m_sServerIP || textBoxPort.Text != Program.g_MainForm.m_nServerPort.ToString())
                {
                    Program.g_MainForm.Stop();
                }
                EnableFields(false);
                labelConnecting.Visible = true;
                m_bUserCancel = false;
                buttonLogin.Text = GetString("Cancel");

                // From here the form cannot close, the button cancels, and timerLogin_Tick
                // measures the timeout from this moment.
                m_FetchTime = DateTime.Now;
                Program.g_MainForm.m_sServerIP = textBoxServerIP.Text;
                Program.g_MainForm.m_nServerPort = Convert.ToInt32(textBoxPort.Text);
                if (checkBoxRegister.Checked)
                {
                    // The fields go in the order username, password, first name, last name,
                    // e-mail, secret word, information, joined by the shared separator.
                    string sMessage = textBoxUsername.Text + Constants.MessageFieldsSeparatorString +
                                      textBoxPassword.Text + Constants.MessageFieldsSeparatorString +
                                      textBoxFirstname.Text + Constants.MessageFieldsSeparatorString +
                                      textBoxLastname.Text + Constants.MessageFieldsSeparatorString +
                                      textBoxEmail.Text + Constants.MessageFieldsSeparatorString +
                                      textBoxSecretWord.Text + Constants.MessageFieldsSeparatorString +
                                      textBoxInfo.Text;
                    Send(MessageType.Register, sMessage);
                }
                else
                {
                    SendLogin();
                }
                // The reply is collected by timerLogin_Tick, not here.
                timerLogin.Enabled = true;
            }
            else
            {
                m_bUserCancel = true;
                CancelLogin(true);
            }
        }

        /// <summary>
        /// True when every field is filled, up to 50 characters (the information up to 200);
        /// otherwise the user is told so.
        /// </summary>
        public static bool FieldsFilled(IWin32Window owner, TextBox[] fields, TextBox info)
        {
            MultiLang local = Program.g_MainForm.m_Local;
            string sLanguage = Program.g_MainForm.m_sCurrentLanguage;
            // Fields are checked in array order and only the first failure is reported. The limit
            // is 200 characters for info and 50 for every other field, so 51 characters pass in
            // the information but fail in the username.
            foreach (TextBox field in fields)
            {
                if (field.Text.Length == 0)
                {
                    MessageBox.Show(owner, local.GetString("Some fields are missing", sLanguage), local.GetString("Error", sLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                if (field.Text.Length > (field == info ? 200 : 50))
                {
                    MessageBox.Show(owner, local.GetString("All fields must be less than 50 characters; Additional user information field must less than 200 characters", sLanguage), local.GetString("Error", sLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            return true;
        }

        private void SendLogin()
        {
            Send(MessageType.Login, textBoxUsername.Text + Constants.MessageFieldsSeparatorString + textBoxPassword.Text);
        }

        /// <summary>
        /// Connects with the message as the first one, or sends it on the open connection.
        /// </summary>
        private void Send(MessageType type, string sMessage)
        {
            // The message is composed once. With no connection it is stored in m_LoginToMessage
            // for ConnectAndSend, and m_Error is reset so that a stale error does not end the new
            // wait on the next tick. Otherwise it is sent on the open connection.
            byte[] toMessage = Program.g_MainForm.m_NetworkProvider.ComposeNetworkMessage(type, sMessage);
            if (Program.g_MainForm.m_State == ConnectionState.NotConnected)
            {
                Program.g_MainForm.m_LoginToMessage = toMessage;
                Program.g_MainForm.m_Error = ClientToServerError.None;
                Program.g_MainForm.ConnectAndSend();
            }
            else
            {
                Program.g_MainForm.m_NetworkProvider.SendMessage(toMessage);
            }
        }

        /// <summary>
        /// The registration boxes are left out here; checkBoxRegister_CheckedChanged sets their
        /// state.
        /// </summary>
        private void EnableFields(bool bEnable)
        {
            textBoxServerIP.Enabled = bEnable;
            textBoxPort.Enabled = bEnable;
            textBoxUsername.Enabled = bEnable;
            textBoxPassword.Enabled = bEnable;
            buttonForgot.Enabled = bEnable;
            checkBoxRegister.Enabled = bEnable;
        }

        /// <summary>
        /// Ends a waiting request. bStopCommunication is false when the server answered with an
        /// error, so the communication is kept. The last call restores the button text and
        /// re-enables the registration boxes when the checkbox is checked.
        /// </summary>
        public void CancelLogin(bool bStopCommunication)
        {
            if (bStopCommunication)
            {
                Program.g_MainForm.Stop();
            }
            timerLogin.Enabled = false;
            m_FetchTime = DateTime.MinValue;
            labelConnecting.Visible = false;
            EnableFields(true);
            checkBoxRegister_CheckedChanged(this, EventArgs.Empty);
        }

        private void timerLogin_Tick(object sender, EventArgs e)
        {
            // After 30 seconds without an answer, the wait counts as a communication error and is
            // handled by the same branch as errors set by the main form.
            if (m_FetchTime != DateTime.MinValue && (DateTime.Now - m_FetchTime).TotalSeconds >= 30.0)
            {
                Program.g_MainForm.m_Error = ClientToServerError.CommunicationError;
            }
            if (Program.g_MainForm.m_Error != ClientToServerError.None)
            {
                // The error is kept in a local before CancelLogin calls Stop, so the message shows
                // the error that ended the wait.
                ClientToServerError eError = Program.g_MainForm.m_Error;
                CancelLogin(true);
                if (!m_bUserCancel)
                    Program.g_MainForm.ShowCommError(this, eError);
                return;
            }

            ServerMessage message = Program.g_MainForm.m_LoginFromMessage;
            // Any other message, or none yet, is left untouched and the next tick checks again.
            if (message == null || (message.m_type != MessageType.LoginAnswer && message.m_type != MessageType.RegisterAnswer))
            {
                return;
            }
            // Cleared before parsing so the same answer is not handled twice.
            Program.g_MainForm.m_LoginFromMessage = null;
            String[] sFields = message.m_sMessage.Split(Constants.MessageFieldsSeparator, StringSplitOptions.None);
            // A first field that starts with a digit is a server error number. The main form turns
            // it into text, which is then translated. Any other first field means success.
            if (Char.IsDigit(sFields[0][0]))
            {
                CancelLogin(false);
                String sMessageText = Program.g_MainForm.GetServerErrorText((MessageErrorID)Convert.ToInt32(sFields[0]));
                MessageBox.Show(this, GetString(sMessageText), GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (message.m_type == MessageType.RegisterAnswer)
            {
                // The account is made: log in with it.
                m_FetchTime = DateTime.Now;
                // The timeout restarted on the line above gives the login its own 30 seconds. The
                // timer stays enabled and handles the LoginAnswer on a later tick.
                SendLogin();
            }
            else
            {
                // Usertype|::|First name|::|Last name|::|Email|::|Secret word|::|Info
                timerLogin.Enabled = false;
                // Cleared before Close, since MainLogin_FormClosing refuses to close while a wait
                // is marked.
                m_FetchTime = DateTime.MinValue;
                FormMain form = Program.g_MainForm;
                form.m_sUsername = textBoxUsername.Text;
                // Only "L" marks a lecturer; any other user type does not.
                form.m_bLecturer = (sFields[0] == "L");
                form.m_sFirstname = sFields[1];
                form.m_sLastname = sFields[2];
                form.m_sEmail = sFields[3];
                form.m_sSecretword = sFields[4];
                form.m_sInfo = sFields[5];
                form.m_State = ConnectionState.LoggedIn;
                Close();
            }
        }

        /// <summary>
        /// The typed address and username reach ForgotPassword through the main form. They are read
        /// back with the port after that dialog closes, so values changed there show here.
        /// </summary>
        private void buttonForgot_Click(object sender, EventArgs e)
        {
            Program.g_MainForm.m_sServerIP = textBoxServerIP.Text;
            Program.g_MainForm.m_sUsername = textBoxUsername.Text;
            ForgotPassword dlg = new ForgotPassword();
            dlg.ShowDialog(this);
            textBoxServerIP.Text = Program.g_MainForm.m_sServerIP;
            textBoxPort.Text = Program.g_MainForm.m_nServerPort.ToString();
            textBoxUsername.Text = Program.g_MainForm.m_sUsername;
        }

        private void MainLogin_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is refused while a request waits, until the user cancels, the answer arrives
            // or the timeout ends it.
            if (m_FetchTime != DateTime.MinValue)
            {
                e.Cancel = true;
            }
        }
    }
}
