/*
 * Asks the server for a forgotten password by sending the username and secret word, then polls for
 * the reply. The button validates the fields, writes the server address into the shared main form,
 * composes a ForgotPwd message and either connects first or sends it on the open connection, then
 * starts the timer. Each tick applies a 30-second timeout, checks the main form's m_Error and
 * reads its m_LoginFromMessage, where a ForgotPasswordAnswer yields either a server error or the
 * password. While m_FetchTime is not MinValue a request is pending: the button acts as Cancel and
 * the form cannot close.
 */
using System;
using System.Text;
using System.Windows.Forms;
using ELectureCommon;

namespace ELectureConsole
{
    public partial class ForgotPassword : Form
    {
        /// <summary>
        /// DateTime.MinValue means idle; any other value is when the request was sent, read by the
        /// tick for the timeout and by FormClosing.
        /// </summary>
        private DateTime m_FetchTime = DateTime.MinValue;
        /// <summary>
        /// When true, the tick stops without showing a communication error; each new request resets
        /// it to false.
        /// </summary>
        private bool m_bUserCancel = false;

        public ForgotPassword()
        {
            InitializeComponent();
        }


        private void ForgotPassword_Load(object sender, EventArgs e)
        {
            textBoxServerIP.Text = Program.g_MainForm.m_sServerIP;
            textBoxPort.Text = Program.g_MainForm.m_nServerPort.ToString();
            textBoxUsername.Text = Program.g_MainForm.m_sUsername;
            LocalizeGUI();
        }

        private void LocalizeGUI()
        {
            this.Text = Program.g_MainForm.m_Local.GetString("Forgot Password", Program.g_MainForm.m_sCurrentLanguage);
            labelServerIP.Text = Program.g_MainForm.m_Local.GetString("Server IP Address", Program.g_MainForm.m_sCurrentLanguage);
            labelServerPort.Text = Program.g_MainForm.m_Local.GetString("Port", Program.g_MainForm.m_sCurrentLanguage);
            labelUsername.Text = Program.g_MainForm.m_Local.GetString("Username", Program.g_MainForm.m_sCurrentLanguage);
            labelPassword.Text = Program.g_MainForm.m_Local.GetString("Secret word", Program.g_MainForm.m_sCurrentLanguage);
            labelIs.Text = Program.g_MainForm.m_Local.GetString("Your password is:", Program.g_MainForm.m_sCurrentLanguage);
            labelConnecting.Text = Program.g_MainForm.m_Local.GetString("Connecting...", Program.g_MainForm.m_sCurrentLanguage);
            buttonForgot.Text = Program.g_MainForm.m_Local.GetString("Go", Program.g_MainForm.m_sCurrentLanguage);
        }

        private void buttonForgot_Click(object sender, EventArgs e)
        {
            // One button serves as both Go and Cancel, and the pending state picks the branch.
            if (m_FetchTime == DateTime.MinValue)
            {
                if (textBoxServerIP.Text.Length == 0 || textBoxPort.Text.Length == 0 || textBoxUsername.Text.Length == 0 || textBoxSecretWord.Text.Length == 0)
                {
                    MessageBox.Show(this, Program.g_MainForm.m_Local.GetString("Some fields are missing", Program.g_MainForm.m_sCurrentLanguage), Program.g_MainForm.m_Local.GetString("Error", Program.g_MainForm.m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Only digits pass, so the Convert.ToInt32 below never sees a sign, a space or a
                // letter; "80a" is rejected here.
                for (int i = 0; i < textBoxPort.Text.Length; ++i)
                {
                    if (!Char.IsDigit(textBoxPort.Text[i]))
                    {
                        textBoxPort.Text = "";
                        MessageBox.Show(this, Program.g_MainForm.m_Local.GetString("Enter correct port number", Program.g_MainForm.m_sCurrentLanguage), Program.g_MainForm.m_Local.GetString("Error", Program.g_MainForm.m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                // Because || short-circuits, the length test keeps Convert.ToInt32 from
                // overflowing on long digit strings: "99999999999" fails on length alone, while
                // "70000" passes length and fails the 65535 bound. "0" is accepted.
                if (textBoxPort.Text.Length > 5 || Convert.ToInt32(textBoxPort.Text) > 65535)
                {
                    textBoxPort.Text = "";
                    MessageBox.Show(this, Program.g_MainForm.m_Local.GetString("Enter correct port number", Program.g_MainForm.m_sCurrentLanguage), Program.g_MainForm.m_Local.GetString("Error", Program.g_MainForm.m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (textBoxUsername.Text.Length > 50 || textBoxSecretWord.Text.Length > 50)
                {
                    MessageBox.Show(this, Program.g_MainForm.m_Local.GetString("All fields must be less than 50 characters; Additional user information field must less than 200 characters", Program.g_MainForm.m_sCurrentLanguage), Program.g_MainForm.m_Local.GetString("Error", Program.g_MainForm.m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The comparison is textual, so "080" against a stored 80 counts as a change and
                // stops the current communication.
                if (textBoxServerIP.Text != Program.g_MainForm.m_sServerIP || textBoxPort.Text != Program.g_MainForm.m_nServerPort.ToString())
                {
                    Program.g_MainForm.Stop();
                }
                // These stay locked while the request is pending, and CancelFetch enables them
                // again; the secret word box is never disabled.
                textBoxServerIP.Enabled = false;
                textBoxPort.Enabled = false;
                textBoxUsername.Enabled = false;
                labelConnecting.Visible = true;
                labelPwd.Visible = false;
                m_bUserCancel = false;
                buttonForgot.Text = Program.g_MainForm.m_Local.GetString("Cancel", Program.g_MainForm.m_sCurrentLanguage);

                // Marks the request as pending and starts the 30-second window.
                m_FetchTime = DateTime.Now;
                Program.g_MainForm.m_sServerIP = textBoxServerIP.Text;
                Program.g_MainForm.m_nServerPort = Convert.ToInt32(textBoxPort.Text);
                // The answer is split with the same shared separator, so the two sides must agree
                // on it.
                String sMessage = textBoxUsername.Text + Constants.MessageFieldsSeparatorString +
                                  textBoxSecretWord.Text;
                byte[] toMessage = Program.g_MainForm.m_NetworkProvider.ComposeNetworkMessage(MessageType.ForgotPwd,
                                                                                               sMessage);

                // Only the not-connected branch parks the message in m_LoginToMessage and clears
                // m_Error before ConnectAndSend; an open connection gets the bytes directly.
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

                // Ticks every 500 ms, the interval set in the designer.
                timerForgot.Enabled = true;
            }
            else
            {
                m_bUserCancel = true;
                CancelFetch(true);
            }
        }

        /// <summary>
        /// Returns the form to idle. Pass false when the server has already answered, so the
        /// connection is kept; it leaves labelPwd and the button's Enabled state alone.
        /// </summary>
        public void CancelFetch(bool bStopCommunication)
        {
            if (bStopCommunication)
            {
                Program.g_MainForm.Stop();
            }
            timerForgot.Enabled = false;
            buttonForgot.Text = Program.g_MainForm.m_Local.GetString("Go", Program.g_MainForm.m_sCurrentLanguage);

            m_FetchTime = DateTime.MinValue;
            labelConnecting.Visible = false;
            textBoxServerIP.Enabled = true;
            textBoxPort.Enabled = true;
            textBoxUsername.Enabled = true;
        }

        private void timerForgot_Tick(object sender, EventArgs e)
        {
            if (m_FetchTime != DateTime.MinValue)
            {
                // After 30 seconds a CommunicationError is forced, and the block below handles it
                // in this same tick.
                if ((DateTime.Now - m_FetchTime).TotalSeconds >= 30.0)
                {
                    Program.g_MainForm.m_Error = ClientToServerError.CommunicationError;
                }
            }
            if (Program.g_MainForm.m_Error != ClientToServerError.None)
            {
                // The error is copied before CancelFetch, so the message shows the value read
                // here.
                ClientToServerError eError = Program.g_MainForm.m_Error;
                CancelFetch(true);
                if ( ! m_bUserCancel )
                    Program.g_MainForm.ShowCommError(this, eError);
            }

            if (Program.g_MainForm.m_LoginFromMessage != null &&
                Program.g_MainForm.m_LoginFromMessage.m_type == MessageType.ForgotPasswordAnswer)
            {
                // RemoveEmptyEntries drops empty fields, so an empty field shifts the ones after
                // it to lower indexes.
                String[] sFields = Program.g_MainForm.m_LoginFromMessage.m_sMessage.Split(Constants.MessageFieldsSeparator,
                                                                           StringSplitOptions.RemoveEmptyEntries);
                // Read once: a retry on the same connection waits for its own answer.
                Program.g_MainForm.m_LoginFromMessage = null;
                String sError = sFields[0];

                // A leading digit marks a numeric error code, which is cast to MessageErrorID,
                // turned into text by GetServerErrorText and then localized. Any other first field
                // means sFields[1] holds the password.
                if (Char.IsDigit(sError[0]))
                {
                    // False keeps the connection, since the server did reply.
                    CancelFetch(false);
                    String sMessageText = Program.g_MainForm.GetServerErrorText((MessageErrorID) Convert.ToInt32(sError));
                    MessageBox.Show(this, Program.g_MainForm.m_Local.GetString(sMessageText, Program.g_MainForm.m_sCurrentLanguage), Program.g_MainForm.m_Local.GetString("Error", Program.g_MainForm.m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    String sPwd = sFields[1];

                    // On success the timer stops and the button is disabled, so no second request
                    // can be sent from this form. The address, port and username go back to the
                    // main form.
                    m_FetchTime = DateTime.MinValue;
                    timerForgot.Enabled = false;
                    labelPwd.Visible = true;
                    labelPwd.Text = sPwd;
                    labelConnecting.Visible = false;
                    buttonForgot.Text = Program.g_MainForm.m_Local.GetString("Go", Program.g_MainForm.m_sCurrentLanguage);
                    buttonForgot.Enabled = false;

                    Program.g_MainForm.m_sServerIP = textBoxServerIP.Text;
                    Program.g_MainForm.m_nServerPort = Convert.ToInt32(textBoxPort.Text);
                    Program.g_MainForm.m_sUsername = textBoxUsername.Text;
 
                }
            }
        }

        /// <summary>
        /// Closing is refused while a request is pending; the user must cancel or wait for an
        /// answer or the timeout.
        /// </summary>
        private void ForgotPassword_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_FetchTime != DateTime.MinValue)
            {
                e.Cancel = true;
            }
        }
    }
}
