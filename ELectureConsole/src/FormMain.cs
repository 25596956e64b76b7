/*
 * Runs the lecture client's main window. A background network thread passes server messages
 * through ProcessMessage(type, text) into a locked queue, and timerMain_Tick drains that queue on
 * the UI thread every 500 ms. It hands each message to a handler that updates the lecture list,
 * lecture description, question lists or layout. m_State moves through NotConnected, Connected,
 * LoggedIn and AttendingLecture, and most handlers check it first, ignoring messages from another
 * phase. User actions send requests through m_NetworkProvider, and the same timer sends emotion
 * votes, restarts failed video feeds and runs the lecture clock. Settings are kept in the
 * registry, and captions are looked up in m_Local by their English key.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Text;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using ELectureCommon;

namespace ELectureConsole 
{
    /// <summary>
    /// Class of the main client application form.
    /// </summary>
    public class FormMain : System.Windows.Forms.Form
    {
        #region Class members   
        #region Tree View
        /// <summary>
        /// These designer-created controls are mostly nested split containers. Handlers switch
        /// between the lecture-list layout and the video layout by setting their SplitterDistance,
        /// FixedPanel and Panel2Collapsed values, so re-nesting or renaming them in the designer
        /// also changes what those handlers resize.
        /// </summary>
        private MenuStrip menuStrip1;
        private ToolStripMenuItem menu1ToolStripMenuItem;
        private ToolStripMenuItem languageToolStripMenuItem;
        private SplitContainer splitContainerMain;
        private SplitContainer splitContainerTop;
        private SplitContainer splitContainerInfo;
        private SplitContainer splitContainerVideo;
        private SplitContainer splitContainerVideoRight;
        private SplitContainer splitContainerText;
        private SplitContainer splitContainerLectureText;
        private SplitContainer splitContainerInput;
        private SplitContainer splitContainerToFrom;
        private SplitContainer splitContainerQuestions;
        private SplitContainer splitContainerTypeQuestion;
        private Label labelTypeQuestion;
        private RichTextBox richTextBoxQuestion;
        private SplitContainer splitContainerStudentsList;
        private Label labelStudentsList;
        private ListBox listBoxStudentsList;
        private SplitContainer splitContainerStudQuestions;
        private Label labelLecturerQuestions;
        private ListBox listBoxLecturerQuestions;
        private Label labelFeeling;
        private Button buttonGood;
        private Button buttonBad;
        /// <summary>
        /// The three player controls are bound to m_FeedContext[0], [1] and [2] in FormMain_Load.
        /// The first fills the left video pane, and the second and third share the right pane, one
        /// above the other.
        /// </summary>
        private AxUMediaControlLib.AxUMediaPlayer axUMediaPlayer1;
        private AxUMediaControlLib.AxUMediaPlayer axUMediaPlayer2;
        private AxUMediaControlLib.AxUMediaPlayer axUMediaPlayer3;
        private SplitContainer splitContainerTime;
        private Label labelTime;
        private Button buttonLogin;
        private SplitContainer splitContainerLecInfo;
        private Label labelStatusInfo;
        private SplitContainer splitContainerAVLectures;
        private SplitContainer splitContainerLecCommands;
        private Button buttonSubscribe;
        private Button buttonAttend;
        private SplitContainer splitContainerFeel;
        private SplitContainer splitContainerNotepad;
        private Label labelNotepad;
        private RichTextBox richTextBoxNotepad;
        private SplitContainer splitContainerLecQuestions;
        private Label labelStudentsQuestions;
        private ListBox listBoxStudentsQuestions;
        private SplitContainer splitContainerFeelCont;
        private SplitContainer splitContainerFeelButtons;
        private SplitContainer splitContainerLogUpdate;
        private Button buttonProfile;
        /// <summary>
        /// Ticks every 500 ms once ConnectAndSend enables it. Stop disables it, so while logged out
        /// no queued message is handled, no vote is sent and no feed is restarted.
        /// </summary>
        private System.Windows.Forms.Timer timerMain;
        private ListView listViewAVLectures;
        private ToolStripMenuItem saveLectureConversationsToolStripMenuItem;
        private IContainer components;
        private ToolStripMenuItem englishToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private Label labelStCounter;
        #endregion

        #region Background comunication members
        /// <summary>
        /// Connection phase that gates most server-message handlers. ConnectCallback sets Connected
        /// on the network thread and Stop resets to NotConnected. The attend and start answers move
        /// the state to AttendingLecture, and LectureEnds moves it back to LoggedIn.
        /// </summary>
        public ConnectionState m_State = ConnectionState.NotConnected;
        /// <summary>
        /// Encrypted TCP wrapper used for every outgoing request, always as ComposeNetworkMessage
        /// followed by SendMessage. ConnectCallback starts it with the connected socket and the two
        /// callbacks, and Stop stops it.
        /// </summary>
        public ELectureAsyncTCPEncryptedSocket m_NetworkProvider = new ELectureAsyncTCPEncryptedSocket();
        /// <summary>
        /// Hand-off between threads. The network thread adds to it in ProcessMessage(type, text),
        /// and timerMain_Tick and Stop remove from it, each only while holding a Monitor lock on
        /// this same queue object.
        /// </summary>
        public Queue<ServerMessage> m_MessageQueue = new Queue<ServerMessage>();
        /// <summary>
        /// True for a lecturer account. It chooses Start over Attend, Stop over Leave, which
        /// question list this user may answer, and whether a question limit applies.
        /// </summary>
        public bool m_bLecturer;
        /// <summary>
        /// The last login, register or username-test answer. ProcessMessage overwrites it on each
        /// such answer, so only the newest is kept, and Stop sets it back to null.
        /// </summary>
        public ServerMessage m_LoginFromMessage;
        /// <summary>
        /// Prepared login request bytes. ConnectCallback sends them as soon as the connection is
        /// up, so they must be set before ConnectAndSend is called.
        /// </summary>
        public byte[] m_LoginToMessage;
        public string m_sUsername;
        public string m_sFirstname;
        public string m_sLastname;
        public string m_sEmail;
        public string m_sSecretword;
        public string m_sInfo;
        public string m_sServerIP;
        /// <summary>
        /// Default server port. ReadRegistry replaces it with the ServerPort value when one exists,
        /// and WriteRegistry saves it back as a DWORD.
        /// </summary>
        public int m_nServerPort = 8432;
        /// <summary>
        /// Multi-line lecture description last put into labelStatusInfo by OnCurrentLectureInfo or
        /// LocalizeGUI. The conversation export writes it at the top of the file.
        /// </summary>
        public string m_sLectureInfo;
        /// <summary>
        /// Error flag written from the network thread (OnCommError, ConnectCallback) and from
        /// ConnectAndSend. timerMain_Tick reports it and Stop clears it, but only while the login
        /// dialog is closed.
        /// </summary>
        public ClientToServerError m_Error;
        /// <summary>
        /// True only while MainLogin.ShowDialog runs in buttonLogin_Click. Meanwhile the timer
        /// passes on only login-related answers and holds back error reporting.
        /// </summary>
        public bool m_bLoginDlgOpen;
        /// <summary>
        /// Raw TCP socket created by ConnectAndSend and handed to the network provider by
        /// ConnectCallback. Both connection catch blocks treat null as a discarded socket and then
        /// record no error.
        /// </summary>
        public Socket m_Sock;
        #endregion

        #region Emotion flags and timer members
        /// <summary>
        /// Vote chosen with the Good or Bad button and not yet sent. timerMain_Tick sends it and
        /// resets it to None, so one click produces at most one send.
        /// </summary>
        public EmotionType m_CurrentEmotion;
        /// <summary>
        /// Time of the last vote sent. Starting at DateTime.MinValue makes the first pending vote
        /// go out on the next tick, because the gap is far above 30 seconds.
        /// </summary>
        public DateTime m_LastEmotionSend = DateTime.MinValue;
        /// <summary>
        /// Class-wide score as reported in LectureStats, used as a percentage of the Good/Bad row
        /// width. 50 is the neutral value that centres the splitter.
        /// </summary>
        public int m_nEmotionScore = 50;
        #endregion

        #region Player context members
        /// <summary>
        /// One entry per player, holding its feed name, player control, last error time and
        /// reconnect flag. Index i always pairs with axUMediaPlayer(i+1), as bound in
        /// FormMain_Load.
        /// </summary>
        public FeedContext[] m_FeedContext = new FeedContext[3];
        #endregion

        #region Requests
        /// <summary>
        /// Set when an attend or start request goes out. While it is set, selecting a startable row
        /// does not enable the Attend button; the answer clears it.
        /// </summary>
        public bool m_bAttendRequestSent;
        /// <summary>
        /// Set when the user asks to leave or stop the lecture. It blocks further questions,
        /// answers and votes, and tells LectureEnds not to announce the end.
        /// </summary>
        public bool m_bLeaveRequestSent;
        #endregion

        #region Question dialog and answered questions list members
        /// <summary>
        /// Answer dialog reused for every answer. Stop and LectureEnds close it when it is showing
        /// modally.
        /// </summary>
        public AnswerDlg m_AnsDlg = new AnswerDlg();
        /// <summary>
        /// Set once a player's start event has placed the right-pane splitter, so later start
        /// events do not move it again. Stop and LectureEnds clear it for the next lecture.
        /// </summary>
        public bool m_bRightVideoPaneSplitterSet;
        #endregion

        #region Update dialog members
        /// <summary>
        /// Profile dialog reused for every edit. It still holds the values the user sent, and
        /// OnUpdateProfileAnswer copies them into the profile fields once the server answers OK.
        /// </summary>
        public UpdateProfile m_UpdateDlg = new UpdateProfile();
        #endregion

        #region Language selection members
        /// <summary>
        /// Language name used as the second key of every m_Local.GetString lookup. ReadRegistry and
        /// the language menu set it, and WriteRegistry stores it.
        /// </summary>
        public string m_sCurrentLanguage = "English";
        /// <summary>
        /// Positions in listBoxLecturerQuestions that this student has already answered. They are
        /// cleared whenever a lecture starts or ends, together with the list they index.
        /// </summary>
        public Hashtable m_AnsweredQuestions = new Hashtable();
        /// <summary>
        /// Translation table loaded from lang.lang in FormMain_Load. Texts are looked up by their
        /// English form together with m_sCurrentLanguage.
        /// </summary>
        public MultiLang m_Local = new MultiLang();
        /// <summary>
        /// Remembers whether buttonSubscribe last showed Subscribe (true) or Unsubscribe (false),
        /// so LocalizeGUI retranslates the matching caption.
        /// </summary>
        public bool m_buttonSubscribeYes = true;
        /// <summary>
        /// Questions a student may still ask. It comes from field 9 of the lecture info and drops
        /// by one per question sent. A lecturer gets -1, which is never decremented and never
        /// reaches zero, so the box is never locked for them.
        /// </summary>
        public int m_nQuestionsLeft;
        /// <summary>
        /// Local clock value when the lecture view opened. The timer shows the time elapsed since
        /// then as hh:mm:ss.
        /// </summary>
        public DateTime m_LectureLocalStartTime;
        /// <summary>
        /// These cache CurrentLectureInfo fields 9, 1, 2, 3 and 8 for LocalizeGUI.
        /// </summary>
        public string m_sQuestionsLeft; 
        public string m_sTitle;
        public string m_sLecturerFirstName;
        public string m_sLecturerLastName;
        public string m_sStartTime;
        #endregion

        #region Init
        /// <summary>
        /// Public flag that the constructor sets to false when InitializeComponent throws, so
        /// whoever creates the form can tell the window is unusable.
        /// </summary>
        public bool m_bInitOK = true;
        public FormMain()
        {
            // All controls, including the media player controls, are built here. A failure becomes
            // a message box instead of an exception leaving the constructor.
            try
            {
                InitializeComponent();		
            }
            catch
            {
                m_bInitOK = false;
                MessageBox.Show(this, "Initialization Error. Reinstall the Program", 
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
        #endregion
        #endregion

        #region Appearance and login
        /// <summary>
        /// The one login button acts according to m_State: it opens the login dialog when not
        /// logged in, logs out when logged in, and sends a leave or stop request during a lecture.
        /// </summary>
        private void buttonLogin_Click(object sender, System.EventArgs e)
        {
            // Show login dialog
            if (m_State == ConnectionState.NotConnected || 
                m_State == ConnectionState.Connected)
            {
                // The dialog runs modally, but the Windows Forms timer keeps firing inside its
                // message loop, so login answers queued by the network thread are handled while it
                // is open.
                MainLogin dlg = new MainLogin();
                m_bLoginDlgOpen = true;
                dlg.ShowDialog(this);
                m_bLoginDlgOpen = false;
                
                // Logged in
                if (m_State == ConnectionState.LoggedIn)
                {
                    // Go down to lecture info
                    splitContainerAVLectures.Visible = true;
                    // A 150-pixel top row makes room for the lecture list shown just above.
                    splitContainerTop.SplitterDistance = 150;
                    buttonProfile.Enabled = true;

                    // Change button appearance
                    buttonLogin.Text = m_Local.GetString("Logout", m_sCurrentLanguage);
                    // Captions follow the role: students attend lectures, lecturers start them.
                    if (m_bLecturer == false)
                    {
                        buttonAttend.Text = m_Local.GetString("Attend", m_sCurrentLanguage);

                        // Tell the user which lectures are available
                        labelStatusInfo.Text = m_Local.GetString("Lectures available to subscribe and attend:", m_sCurrentLanguage);
                    }
                    else
                    {
                        buttonAttend.Text = m_Local.GetString("Start", m_sCurrentLanguage);

                        // Tell the user which lectures are available
                        labelStatusInfo.Text = m_Local.GetString("Lectures available to start:", m_sCurrentLanguage);
                    }
                }
                // Returning here keeps a login that has just succeeded from falling into the
                // logout branch below, which tests m_State again.
                return;
            }

            // Logout
            if (m_State == ConnectionState.LoggedIn)
            {
                // Logout is a full reset: Stop drops the connection and restores the logged-out
                // layout.
                Stop();
                return;
            }

            // Leave Lecture
            if (m_State == ConnectionState.AttendingLecture)
            {
                // The button stays disabled until LectureEnds re-enables it on the server's end
                // message, so the request cannot be sent twice.
                buttonLogin.Enabled = false;
                // Set before sending, so votes, questions and answers stop at once and LectureEnds
                // knows the user asked for the end.
                m_bLeaveRequestSent = true;

                // Send to server that we want to leave
                byte[] aSend = null;
                // A student asks to leave only themselves; a lecturer asks to stop the lecture for
                // everyone. Either way the server's reply ends in LectureEnds.
                if (m_bLecturer == false)
                {
                    aSend = m_NetworkProvider.ComposeNetworkMessage(MessageType.LeaveLectureRequest, "OK");
                }
                else
                {
                    aSend = m_NetworkProvider.ComposeNetworkMessage(MessageType.StopLectureRequest, "OK");
                }

                m_NetworkProvider.SendMessage(aSend);
            }
        }
        #endregion

        #region Background server comunication
        /// <summary>
        /// Called from the network thread. Just pushes everything into the queue.
        /// </summary>
        /// <param name="type">Type of the message</param>
        /// <param name="sMessage">Actual message</param>
        public void ProcessMessage(MessageType type, string sMessage)
        {
            // Each Message consists of the type and actula message data. Push it into the queue.
            Queue<ServerMessage> thelock;
            // Runs on the network thread, so it only enqueues and touches no control; the UI
            // thread handles the message later in timerMain_Tick. Enter/Exit in try/finally
            // releases the lock even if Enqueue throws.
            Monitor.Enter(thelock = m_MessageQueue);
            try 
            {
                m_MessageQueue.Enqueue(new ServerMessage(type, sMessage));
 
            } 
            finally 
            { 
                Monitor.Exit(thelock); 
            }
        }

        /// <summary>
        /// Process the passed message. Called on the application thread, but may open modal windows, so
        /// may be called from the context of network thread with "login dialog open" indicator set.
        /// </summary>
        /// <param name="message">Server Messages</param>
        public void ProcessMessage(ServerMessage message)
        {
            // Store this message.
            switch(message.m_type)
            {
                // First three messages are the actual reply from the server
                // to our client login attempt. Just store it for now. The very same thread will read it.
                case MessageType.LoginAnswer:
                {
                    // The three login-phase answers all land in the same field. These are also the
                    // only types the timer lets through while the login dialog is open.
                    m_LoginFromMessage = message;                    
                    break;
                }
                case MessageType.RegisterAnswer:
                {
                    m_LoginFromMessage = message;
                    break;
                }
                case MessageType.TestUsernameAnswer:
                {
                    m_LoginFromMessage = message;
                    break;
                }

                // Every other known type hands the body text to its own handler. Each of those
                // handlers except OnUpdateProfileAnswer first checks m_State.
                case MessageType.UpdateProfileAnswer:
                {
                    OnUpdateProfileAnswer(message.m_sMessage);
                    break;
                }

                case MessageType.SubscribeLectureAnswer:
                {
                    OnSubscribeToLectureAnswer(message.m_sMessage);
                    break;
                }
                case MessageType.UnsubscribeLectureAnswer:
                {
                    OnUnsubscribeLectureAnswer(message.m_sMessage);
                    break;
                }
                case MessageType.AttendLectureAnswer:
                {
                    OnAttendLectureAnswer(message.m_sMessage);
                    break;
                }
                // A lecture the user left and a lecture the lecturer stopped end the same way, in
                // LectureEnds.
                case MessageType.LeaveLectureMessage:
                {
                    LectureEnds(message.m_sMessage);
                    break;
                }
                case MessageType.UpcomingLectures:
                {
                    OnUpcomingLectures(message.m_sMessage);
                    break;
                }

                case MessageType.StartLectureAnswer:
                {
                    OnStartLectureAnswer(message.m_sMessage);
                    break;
                }
                case MessageType.StopLectureMessage:
                {
                    LectureEnds(message.m_sMessage);
                    break;
                }
                case MessageType.CurrentLectureInfo:
                {
                    OnCurrentLectureInfo(message.m_sMessage);
                    break;
                }
                case MessageType.LectureStats:
                {
                    OnLectureStats(message.m_sMessage);
                    break;
                }
                case MessageType.ForwardQuestion:
                {
                    OnQuestionForwarding(message.m_sMessage);
                    break;
                }
                case MessageType.ForwardAnswer:
                {
                    OnAnswerForwarding(message.m_sMessage);
                    break;
                }

                // Unknown
                default:
                {
                    // An unrecognised message type is treated as a broken session and logs the
                    // user out.
                    Stop();
                    break;
                }
            }
        }

        /// <summary>
        /// Server answered a profile or password update request.
        /// </summary>
        /// <param name="sMessage">Profile message with error code</param>
        public void OnUpdateProfileAnswer(string sMessage)
        {
            // Wrap
            try
            {
                // If no errors
                if(sMessage == "OK")
                {
                    // Event, call was on info update
                    if(m_UpdateDlg.m_bInfoUpdate)
                    {
                        // The body is "OK" or a numeric error code. On OK, the dialog's
                        // m_bInfoUpdate tells whether a profile edit or a password change is being
                        // answered. Only a profile edit copies values back, taken from the dialog,
                        // which still holds what was sent.
                        m_sFirstname = m_UpdateDlg.m_sFirstname;
                        m_sLastname = m_UpdateDlg.m_sLastname;
                        m_sEmail = m_UpdateDlg.m_sEmail;
                        m_sSecretword = m_UpdateDlg.m_sSecretword;
                        m_sInfo = m_UpdateDlg.m_sInfo;

                        // Notify user
                        MessageBox.Show(this, Program.g_MainForm.m_Local.GetString("Profile updated", Program.g_MainForm.m_sCurrentLanguage),
                            Program.g_MainForm.m_Local.GetString("Success", Program.g_MainForm.m_sCurrentLanguage),
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else // Update password event has been initiated
                    {
                        // Notify user
                        MessageBox.Show(this, Program.g_MainForm.m_Local.GetString("Password updated", Program.g_MainForm.m_sCurrentLanguage),
                            Program.g_MainForm.m_Local.GetString("Success", Program.g_MainForm.m_sCurrentLanguage),
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }           
                }
                else // Error occured
                {
                    // Get info depending on the error ID
                    string sTxt = GetServerErrorText((MessageErrorID)Convert.ToInt32(sMessage));

                    // Show error message and return
                    MessageBox.Show(this, m_Local.GetString(sTxt, m_sCurrentLanguage), 
                    m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            catch
            {
                // Unexpected error
                MessageBox.Show(this, m_Local.GetString("Unexpected error", m_sCurrentLanguage), 
                    m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // Also reached when an error body is not a number, because Convert.ToInt32 throws;
                // the user is then logged out as well.
                Stop();
            }
        }

        /// <summary>
        /// Student confirmed that he'd like to subscribe to this lecture.
        /// </summary>
        /// <param name="sMessage">Message with error code</param>
        public void OnSubscribeToLectureAnswer(string sMessage)
        {
            // Wrap
            try
            {
                // If not logged in
                if (m_State != ConnectionState.LoggedIn)
                {
                    // The body splits on the shared separator: field 0 is OK or an error, and
                    // field 1 is the lecture ID. Answers outside the logged-in phase are dropped,
                    // and a non-OK answer changes nothing. On OK the matching row turns green and
                    // becomes SubscribedHasControl, so selecting it offers Unsubscribe.
                    return;
                }

                // Get fields
                string[] sFields = sMessage.Split(Constants.MessageFieldsSeparator, 
                    StringSplitOptions.RemoveEmptyEntries);

                // If no errors occured
                if (sFields[0] == "OK")
                {
                    // Parse lecture ID
                    int nID = Convert.ToInt32(sFields[1]);

                    // Try mapping ID to an item
                    foreach (ListViewItem item in listViewAVLectures.Items)
                    {
                        // Get item's state info
                        LecViewState state = (LecViewState)item.Tag;

                        // If ID matches, update view
                        if(state.m_nID == nID)
                        {
                            // Change state
                            state.m_State = LectureState.SubscribedHasControl;

                            // Change color
                            item.ForeColor = Color.Green;

                            // Change status text
                            item.SubItems[3].Text = m_Local.GetString("Subscribed", m_sCurrentLanguage);

                            // Unfocus all
                            listViewAVLectures.SelectedItems.Clear();

                            // Done
                            return;
                        }
                    }
                }
            }
            catch
            {
                // Unexpected error
                MessageBox.Show(this, m_Local.GetString("Unexpected error", m_sCurrentLanguage),
                    m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // Reached when the OK body has no ID field or a non-numeric one; the user is
                // logged out.
                Stop();
            }
        }

        /// <summary>
        /// Student confirmed that he'd like to unsubscribe from this lecture.
        /// </summary>
        /// <param name="sMessage">Information message with error code</param>
        public void OnUnsubscribeLectureAnswer(string sMessage)
        {
             // Wrap
            try
            {
                // If not logged in
                if (m_State != ConnectionState.LoggedIn)
                {
                    // Same layout as the subscribe answer. On OK the matching row goes back to
                    // black with the CanSubscribe state, so selecting it offers Subscribe again.
                    return;
                }

                // Get fields
                string[] sFields = sMessage.Split(Constants.MessageFieldsSeparator, 
                    StringSplitOptions.RemoveEmptyEntries);

                // If no errors occured
                if (sFields[0] == "OK")
                {
                    // Parse lecture ID
                    int nID = Convert.ToInt32(sFields[1]);

                    // Try mapping ID to an item
                    foreach (ListViewItem item in listViewAVLectures.Items)
                    {
                        // Get item's state info
                        LecViewState state = (LecViewState)item.Tag;

                        // If ID matches, update view
                        if(state.m_nID == nID)
                        {
                            // Change state
                            state.m_State = LectureState.CanSubscribe;

                            // Change color
                            item.ForeColor = Color.Black;

                            // Change status text
                            item.SubItems[3].Text = m_Local.GetString("Can Subscribe Now", m_sCurrentLanguage);

                            // Unfocus all
                            listViewAVLectures.SelectedItems.Clear();

                            // Done
                            return;
                        }
                    }
                }
            }
            catch
            {
                // Unexpected error
                MessageBox.Show(this, m_Local.GetString("Unexpected error", m_sCurrentLanguage),
                    m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                Stop();
            }
        }

        /// <summary>
        /// Student attend to a lecture.
        /// </summary>
        /// <param name="sMessage">Answer with error code</param>
        public void OnAttendLectureAnswer(string sMessage)
        {
            // Wrap
            try
            {
                 // If not logged in
                if (m_State != ConnectionState.LoggedIn)
                {
                    // An attend answer is used only while the lecture list is active. Once the
                    // state has left LoggedIn, the answer is ignored.
                    return;
                }

                // Reset marker for request
                m_bAttendRequestSent = false;
                // Both request flags are cleared on any answer, success or refusal, so Attend can
                // be offered again after an error.
                m_bLeaveRequestSent = false;

                // Get fields
                string[] sFields = sMessage.Split(Constants.MessageFieldsSeparator, 
                    StringSplitOptions.RemoveEmptyEntries);

                // Hide left side - going into lecture. Will react on lecture message.
                if (sFields[0] == "OK")
                {
                    // So start watching
                    m_State = ConnectionState.AttendingLecture;
                    // Switching to AttendingLecture first lets the CurrentLectureInfo and
                    // LectureStats messages that follow pass their state checks.
                    buttonLogin.Text = m_Local.GetString("Leave Lecture", m_sCurrentLanguage);

                    // Wait for video to appear on client
                    splitContainerAVLectures.Visible = false;

                    // Switch to video
                    splitContainerTop.SplitterDistance = 60;
                    // A 60-pixel top row and a 400-pixel info label hold the lecture description
                    // in place of the now hidden lecture list.
                    splitContainerLecInfo.SplitterDistance = 400;

                    // Observe start time
                    m_LectureLocalStartTime = DateTime.Now;

                    // Reset emotion button states
                    buttonGood.Enabled = true;
                    // Only the student path enables the vote buttons. It starts with no pending
                    // vote and a neutral score of 50, which centres the splitter; a 410-pixel row
                    // puts it at 205.
                    buttonBad.Enabled = true;
                    m_CurrentEmotion = EmotionType.None;
                    m_nEmotionScore = 50;
                    splitContainerFeelButtons.SplitterDistance = splitContainerFeelButtons.Size.Width / 2;

                    // Clear student info and questions lists
                    listBoxLecturerQuestions.Items.Clear();
                    listBoxStudentsQuestions.Items.Clear();
                    listBoxStudentsList.Items.Clear();
                    richTextBoxQuestion.Clear();
                    richTextBoxQuestion.Enabled = true;
                    // Everything left over from an earlier lecture is cleared, so lists, answered
                    // marks and the student counter start empty.
                    m_AnsweredQuestions.Clear();
                    labelStCounter.Text = "";
                }
                else // Error occured while attending lecture
                {
                    // Get error text
                    string sErr = GetServerErrorText((MessageErrorID)Convert.ToInt32(sFields[0]));

                    // Show error message and return
                    MessageBox.Show(this, m_Local.GetString(sErr, m_sCurrentLanguage), 
                    m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            catch
            {
                // Unexpected error
                MessageBox.Show(this, m_Local.GetString("Unexpected error", m_sCurrentLanguage),
                    m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // Also reached when an error answer is not a number.
                Stop();
            }
        }

        /// <summary>
        /// Lecturer sent confirmation to start the lecture.
        /// </summary>
        /// <param name="sMessage">Lecture ID</param>
        public void OnStartLectureAnswer(string sMessage)
        {
            // Wrap
            try
            {
                // If not logged in
                if (m_State != ConnectionState.LoggedIn)
                {
                    // The lecturer's start answer is used without reading its body. Any such
                    // answer in the logged-in phase switches to the lecture view.
                    return;
                }

                // Reset marker for request
                m_bAttendRequestSent = false;
                m_bLeaveRequestSent = false;

                // So start watching
                m_State = ConnectionState.AttendingLecture;
                // This caption makes buttonLogin_Click send a StopLectureRequest later, and
                // LocalizeGUI keeps it for a lecturer during a lecture.
                buttonLogin.Text = m_Local.GetString("Stop Lecture", m_sCurrentLanguage);

                // Wait for video to appear on client
                splitContainerAVLectures.Visible = false;

                // Switch to video
                splitContainerTop.SplitterDistance = 60;
                splitContainerLecInfo.SplitterDistance = 400;

                // Reset emotion button states
                m_CurrentEmotion = EmotionType.None;
                // Unlike the student path, the Good and Bad buttons are not enabled here, so a
                // lecturer cannot vote.
                m_nEmotionScore = 50;
                splitContainerFeelButtons.SplitterDistance = splitContainerFeelButtons.Size.Width / 2;

                // Clear student info and questions lists
                listBoxLecturerQuestions.Items.Clear();
                listBoxStudentsQuestions.Items.Clear();
                listBoxStudentsList.Items.Clear();
                richTextBoxQuestion.Clear();
                richTextBoxQuestion.Enabled = true;
                // Cleared the same way as for a student, so the new lecture starts with empty
                // lists and no answered marks.
                m_AnsweredQuestions.Clear();

                // Observe start time
                m_LectureLocalStartTime = DateTime.Now;
                labelStCounter.Text = "";
            }
            catch
            {
                // Unexpected error
                MessageBox.Show(this, m_Local.GetString("Unexpected error", m_sCurrentLanguage),
                    m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                Stop();
            }
        }

        /// <summary>
        /// A lecture being attended by the user ended.
        /// </summary>
        /// <param name="sMessage">Empty</param>
        public void LectureEnds(string sMessage)
        {
            // Wrap
            try
            {
                // If not attending a lecture
                if (m_State != ConnectionState.AttendingLecture)
                {
                    // Only ends an attended lecture. An end message arriving in any other phase is
                    // ignored.
                    return;
                }
                
                // Close dialogs if they are open
                if(m_AnsDlg.Modal)
                {
                    // Any open answer or profile dialog is closed first, so it does not stay on
                    // screen over the restored list view.
                    m_AnsDlg.Close();
                }

                if(m_UpdateDlg.Modal)
                {
                    m_UpdateDlg.Close();
                }

                // Buttons
                buttonLogin.Enabled = true;
                // Subscribe and Attend stay disabled until a row is selected again in the lecture
                // list.
                buttonGood.Enabled = false;
                buttonBad.Enabled = false;
                buttonAttend.Enabled = false;
                buttonSubscribe.Enabled = false;

                // Stop media streaming
                axUMediaPlayer1.Stop();
                axUMediaPlayer2.Stop();
                axUMediaPlayer3.Stop();

                // Do not attempt to reconnect to anything - we are not attending lectures anymore
                m_FeedContext[0].m_bToReconnect = false;
                m_FeedContext[1].m_bToReconnect = false;
                // Clearing the reconnect flags keeps timerMain_Tick from calling Play again on
                // players that were just stopped.
                m_FeedContext[2].m_bToReconnect = false;

                // Show the lecture list again
                splitContainerAVLectures.Visible = true;

                // Show layout again
                splitContainerTop.SplitterDistance = 150;
                // Restores the list layout: a 150-pixel top row, the main splitter at 380 and the
                // info label at 150. FixedPanel None lets the area resize with the form again.
                splitContainerMain.SplitterDistance = 380;
                splitContainerLecInfo.SplitterDistance = 150;
                splitContainerMain.FixedPanel = FixedPanel.None;
                splitContainerVideoRight.Panel2Collapsed = false;
                splitContainerVideo.Panel2Collapsed = false;
                // Both side video panes are shown again and the minimum size goes back to 960 by
                // 720. The form's current size is left as it is.
                MinimumSize = new Size(960, 720);
                m_bRightVideoPaneSplitterSet = false;

                // Change button label
                buttonLogin.Text = m_Local.GetString("Logout", m_sCurrentLanguage);

                // Tell the user which lectures are available
                if(m_bLecturer == false)
                {
                    labelStatusInfo.Text = m_Local.GetString("Lectures available to subscribe and attend:", m_sCurrentLanguage);
                }
                else
                {
                    labelStatusInfo.Text = m_Local.GetString("Lectures available to start:", m_sCurrentLanguage);
                }

                // State
                m_State = ConnectionState.LoggedIn;

                // Reset lecture time
                labelTime.Text = "00:00:00";
                m_nQuestionsLeft = 0;
                // The lecture clock, question count and answered marks are reset, since a later
                // lecture starts its own.
                m_AnsweredQuestions.Clear();

                // Respond - unless lecture is left by us
                if (m_bLeaveRequestSent == false)
                {
                    // Only an end the server started is announced. When the user asked to leave,
                    // m_bLeaveRequestSent suppresses the box.
                    MessageBox.Show(this, Program.g_MainForm.m_Local.GetString("The lecture has ended", 
                    Program.g_MainForm.m_sCurrentLanguage), Program.g_MainForm.m_Local.GetString("Information", 
                    Program.g_MainForm.m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                // The flag is used up here, so the next lecture's end is reported again.
                m_bLeaveRequestSent = false;
            }
            catch
            {
                // Unexpected error
                MessageBox.Show(this, m_Local.GetString("Unexpected error", m_sCurrentLanguage),
                    m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // The catch also logs out, so a failure while restoring the view leaves the form
                // in the logged-out state.
                Stop();
            }
        }

        /// <summary>
        /// We got list of subscribed, upcoming lectures. Display and update buttons.
        /// </summary>
        /// <param name="sMessage">List of upcoming lectures</param>
        public void OnUpcomingLectures(string sMessage)
        {
            // Wrap
            try
            {
                // Wait until logged in
                if (m_State != ConnectionState.LoggedIn)
                {
                    // Lists are applied only in the logged-in phase. During a lecture the list is
                    // hidden and keeps its rows.
                    return;
                }

                // Each list replaces the old one completely. Both action buttons are disabled
                // because the selection is lost with the rows.
                listViewAVLectures.Items.Clear();
                buttonSubscribe.Enabled = false;
                buttonAttend.Enabled = false;

                // No lectures at all on the server
                if (sMessage == "NOLEC")
                {
                    // "NOLEC" means no lectures, and the view stays empty. Otherwise the body is a
                    // flat run of 7-field records: ID, title, lecturer, start time, started flag,
                    // subscription mark and control flag. A trailing partial record makes an index
                    // throw and ends in the catch below.
                    return;
                }

                // Mark IDs as already added
                Hashtable added = new Hashtable();

                // Split items
                string[] items = sMessage.Split(Constants.MessageFieldsSeparator,
                    StringSplitOptions.RemoveEmptyEntries);

                // Analyze items one by one.
                for (int i = 0; i < items.Length; i += 7)
                {
                    // Row text
                    string sRow = "";

                    // Info about row and its button states
                    LecViewState state = new LecViewState();
                    
                    // Store its ID
                    state.m_nID = Convert.ToInt32(items[i]);

                    // Subscribed
                    if(items[i+5] == "Subscribed")
                    {
                        // Mark as already added
                        added.Add(items[i], 1);

                        // If we are the lecturer
                        if(m_bLecturer)
                        {
                            // Label row and button
                            sRow = m_Local.GetString("Can Start Now", m_sCurrentLanguage);

                            // Store row text and button states
                            state.m_State = LectureState.CanStart;
                        }
                        else // If we are a standard student
                        {
                            // Check if lecture already started and I can attend
                            if(items[i+4] == "1")
                            {
                                // Label row and button
                                sRow = m_Local.GetString("Can Attend Now", m_sCurrentLanguage);

                                // Store row text and button states
                                state.m_State = LectureState.CanAttend;
                            }
                            else // Not started yet? Only subscribed
                            {
                                // Label row and button
                                sRow = m_Local.GetString("Subscribed", m_sCurrentLanguage);

                                // Store row text and button states
                                if (items[i+6] == "1")
                                {
                                    // Subscribed records map as follows: a lecturer gets CanStart;
                                    // a student gets CanAttend when the started flag is "1".
                                    // Otherwise the control flag "1" gives SubscribedHasControl,
                                    // which allows unsubscribing, and any other value gives
                                    // SubscribedNoControl.
                                    state.m_State = LectureState.SubscribedHasControl;
                                }
                                else
                                {
                                    state.m_State = LectureState.SubscribedNoControl;
                                }
                            }
                        }
                    }
                    else // Non subscribed
                    {
                        // Allow adding only once, because duplicates may be sent to us
                        if (added.Contains(items[i]) == true)
                            continue;

                        // Label row and button
                        sRow = m_Local.GetString("Can Subscribe Now", m_sCurrentLanguage);

                        // Store row text and button states
                        state.m_State = LectureState.CanSubscribe;                    
                    }

                    // Fill row info
                    ListViewItem item = new ListViewItem(items[i+1]);
                    // Columns follow the headers made in FormMain_Load: title, lecturer, start
                    // time and the translated status. The LecViewState in Tag lets later handlers
                    // find rows by lecture ID. A non-subscribed record whose ID already appeared
                    // earlier as subscribed is skipped above, so that lecture shows once.
                    item.SubItems.Add(items[i+2]);
                    item.SubItems.Add(items[i+3]);
                    item.SubItems.Add(sRow);
                    item.Tag = state;

                    // Set default color
                    item.ForeColor = Color.Red;
                    // Colour shows the state: red for CanAttend and CanStart, green for either
                    // subscribed state, black for CanSubscribe. For example, a student's started,
                    // subscribed lecture becomes CanAttend and stays red.
                    if (state.m_State == LectureState.SubscribedHasControl || 
                        state.m_State == LectureState.SubscribedNoControl)
                    {
                        item.ForeColor = Color.Green;
                    }
                    else if (state.m_State == LectureState.CanSubscribe)
                    {
                        item.ForeColor = Color.Black;
                    }
                
                    // Store
                    listViewAVLectures.Items.Add(item);
                }
            }
            catch
            {
                // Unexpected error
                MessageBox.Show(this, m_Local.GetString("Unexpected error", m_sCurrentLanguage),
                    m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // Reached on malformed records, for example a non-numeric ID; the user is logged
                // out.
                Stop();
            }
        }

        /// <summary>
        /// When server tells us what is the new emotion and who is in the lecture use info from it to
        /// update current student and emotion lists.
        /// </summary>
        /// <param name="sMessage">Emotions and users available</param>
        public void OnLectureStats(string sMessage)
        {
            try
            {
                // If not attending a lecture
                if (m_State != ConnectionState.AttendingLecture)
                {
                    // Field 0 is the score and each later field names one student. Four fields
                    // therefore give a counter of 3 and three list entries.
                    return;
                }

                // First field is the overall emotion score,
                // the rest are the students currently in the lecture
                string[] items = sMessage.Split(Constants.MessageFieldsSeparator, 
                    StringSplitOptions.RemoveEmptyEntries);
                
                // Add user count
                labelStCounter.Text = (items.Length - 1).ToString();

                // Add new students to the list of students
                listBoxStudentsList.Items.Clear();
                // The student list is rebuilt from scratch on each message, so students no longer
                // present disappear.
                for (int i = 1; i < items.Length; i++)
                {
                    // Add every student nickanme to the list
                    listBoxStudentsList.Items.Add(items[i]);
                }

                // Fill emotion count
                m_nEmotionScore = Convert.ToInt32(items[0]);

                // Update visual feedback
                int nSplitterDistance = splitContainerFeelButtons.Size.Width * m_nEmotionScore / 100;
                // The splitter sits at the score's percentage of the row width, held 30 pixels
                // from each edge to match both panels' 30-pixel minimum. With a 410-pixel row,
                // score 50 gives 205, score 5 gives 20 and is raised to 30, and score 100 gives
                // 410 and is lowered to 380.
                if (nSplitterDistance < 30)
                {
                    nSplitterDistance = 30;
                }
                if (nSplitterDistance > splitContainerFeelButtons.Size.Width - 30)
                {
                    nSplitterDistance = splitContainerFeelButtons.Size.Width - 30;
                }
                splitContainerFeelButtons.SplitterDistance = nSplitterDistance;
            }
            catch
            {
                // Unexpected error
                MessageBox.Show(this, m_Local.GetString("Unexpected error", m_sCurrentLanguage),
                    m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // A non-numeric score lands here and logs the user out.
                Stop();
            }
        }

        /// <summary>
        /// Get lecture info in detail of the lecture being attended.
        /// </summary>
        /// <param name="sMessage">List of info fields. See the place where the message is being composed.</param>
        public void OnCurrentLectureInfo(string sMessage)
        {
            // Wrap
            try
            {
                // If not attending a lecture
                if (m_State != ConnectionState.AttendingLecture)
                {
                    // Fields used below: 1 title, 2 and 3 the lecturer's first and last name, 4
                    // feed names, 5 unicast flag, 6 media port, 7 session ID, 8 start time, 9
                    // questions left.
                    return;
                }

                // Split
                string[] sFields = sMessage.Split(Constants.MessageFieldsSeparator, 
                    StringSplitOptions.RemoveEmptyEntries);
                
                // Save questions left and say how many we have
                m_nQuestionsLeft = m_bLecturer == false ? Convert.ToInt32(sFields[9]) : -1;
                // A lecturer's count is -1 and is shown as Unlimited. A student sees field 9
                // exactly as the server sent it.
                string sQuestionsLeft = m_nQuestionsLeft == -1 ? m_Local.GetString("Unlimited", m_sCurrentLanguage) : sFields[9];

                // Student cannot ask any more questions
                if(m_nQuestionsLeft == 0)
                {
                    // A student with no questions left gets a locked input box that shows the
                    // reason instead of a question.
                    richTextBoxQuestion.Text = m_Local.GetString("You can not ask any more questions!", m_sCurrentLanguage);
                    richTextBoxQuestion.Enabled = false;
                }
                        
                // Add useful strings to local storage to allow language switching
                m_sQuestionsLeft = sFields[9];
                m_sTitle = sFields[1];
                m_sLecturerFirstName = sFields[2];
                m_sLecturerLastName = sFields[3];
                // Cached so LocalizeGUI can rebuild this description in another language without
                // waiting for a new message.
                m_sStartTime = sFields[8];         

                // Show Info
                m_sLectureInfo = labelStatusInfo.Text =
                    m_Local.GetString("Title", m_sCurrentLanguage) +": " + sFields[1] + ".\r\n" +
                    m_Local.GetString("Lecturer", m_sCurrentLanguage) + ": " + sFields[2] + " " + sFields[3] + ".\r\n" +
                    m_Local.GetString("Start Time", m_sCurrentLanguage) + ": " + sFields[8] + ".\r\n" +
                    m_Local.GetString("Number of questions you can ask", m_sCurrentLanguage) + ": " + 
                    sQuestionsLeft + ".";                   

                // Convert.ToBoolean and Convert.ToInt32 throw on unexpected text in fields 5 and
                // 6, which ends in the catch below and logs the user out.
                StartStreaming(sFields[4], Convert.ToBoolean(sFields[5]), 
                    Convert.ToInt32(sFields[6]), sFields[7]);                
            }
            catch
            {
                // Unexpected error
                MessageBox.Show(this, m_Local.GetString("Unexpected error", m_sCurrentLanguage),
                    m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                Stop();
            }
        }
        
        /// <summary>
        /// Start media player streaming.
        /// </summary>
        /// <param name="sStreamingFeeds">List of "feed" channel names.</param>
        /// <param name="bUnicast">TCP or UDP</param>
        /// <param name="nPort">Port on the media server</param>
        /// <param name="sSessionID">Session ID to start playing back the broadcast</param>
        void StartStreaming(string sStreamingFeeds, bool bUnicast, int nPort, string sSessionID)
        {
            // No feeds options
            if(sStreamingFeeds == "No Feeds")
            {
                // The literal "No Feeds" starts no player and leaves all video panes as they are.
                return;
            }

            // Form a proper connection address
            string sServerAddr = m_sServerIP + ":" + nPort.ToString();

            // Split
            char[] splitter = { ' ' };
            string[] feeds = sStreamingFeeds.Split(splitter, StringSplitOptions.RemoveEmptyEntries);
            
            // Hide unused ones
            if (feeds.Length == 2)
            {
                // Two feeds hide the lower right pane, and one feed hides the whole right side.
                // Three or more feeds keep all panes.
                splitContainerVideoRight.Panel2Collapsed = true;
            }
            else if(feeds.Length == 1)
            {
                splitContainerVideo.Panel2Collapsed = true;
            }
            
            // Start feeds
            for (int nPlayer = 0; nPlayer < feeds.Length; ++nPlayer)
            {
                // Remember connection info to be able to reconnect
                m_FeedContext[nPlayer].m_bToReconnect = false;
                // The name is stored so timerMain_Tick sees the slot as in use and can replay it
                // after an error. The reconnect flag is cleared so a retry left from an earlier
                // lecture does not fire.
                m_FeedContext[nPlayer].m_sName = feeds[nPlayer];
                m_FeedContext[nPlayer].m_Player.UseMediaServer(sServerAddr);

                // Protocol
                if (bUnicast == true)
                {
                    // The unicast flag selects TCP transport; otherwise the player uses RTP
                    // multicast.
                    m_FeedContext[nPlayer].m_Player.UseTCP();
                }
                else
                {
                    m_FeedContext[nPlayer].m_Player.UseRTPMulticast();
                }

                // The rest
                m_FeedContext[nPlayer].m_Player.UseLiveAlias(feeds[nPlayer]);
                m_FeedContext[nPlayer].m_Player.UseSessionID(sSessionID);
                m_FeedContext[nPlayer].m_Player.EnableContextMenu(0);
                m_FeedContext[nPlayer].m_Player.UseCustomErrorHandler(true);
                m_FeedContext[nPlayer].m_Player.Play();

                // 3 Max
                if (nPlayer == 2)
                {
                    // Only three feed contexts and players exist, so the loop stops after index 2
                    // and any further names are ignored.
                    break;
                }
            }
        }

        /// <summary>
        /// We receive a question from someone - update list and show if needed.
        /// </summary>
        /// <param name="sMessage">Number, Question, [Expert], Timestamp</param>
        public void OnQuestionForwarding(string sMessage)
        {
            try
            {
                // If not attending a lecture
                if (m_State != ConnectionState.AttendingLecture)
                {
                    // Questions are used only during a lecture. Each arrives as
                    // separator-delimited fields.
                    return;
                }
             
                // Split
                string[] sFields = sMessage.Split(Constants.MessageFieldsSeparator, 
                    StringSplitOptions.RemoveEmptyEntries);  
              
                // Type of the question
                ListBox lstBox = sFields[0] == "Lecturer" ? listBoxLecturerQuestions : listBoxStudentsQuestions;
                
                // Compose a good looking string
                string sTxt;
                if (sFields[0] == "Lecturer")
                {
                    // A field 0 of "Lecturer" sends the entry to the lecturer list as fields 2 and
                    // 3 joined by two spaces. Any other value sends it to the students list as "2
                    // - 1 - 3"; for example, fields S, N, T, H give "T - N - H". The list is then
                    // scrolled so the new entry is visible.
                    sTxt = sFields[2] + "  " + sFields[3];
                }
                else
                {
                    sTxt = sFields[2] + " - " + sFields[1] + " - " + sFields[3];
                }

                // Add to the appripriate list    
                lstBox.Items.Add(sTxt);
            
                // Scroll to the end
                lstBox.TopIndex = lstBox.Items.Count - 1;
            }
            catch
            {
                // Unexpected error
                MessageBox.Show(this, m_Local.GetString("Unexpected error", m_sCurrentLanguage),
                    m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // Reached when a message has fewer than four fields; the user is logged out.
                Stop();
            }
        }

        /// <summary>
        /// We receive an answer to the question we asked - update list and show if needed.
        /// </summary>
        /// <param name="sMessage">Number, Expert, Answer, Timestamp</param>
        public void OnAnswerForwarding(string sMessage)
        {
            // Wrap
            try
            {
                // If not attending a lecture
                if (m_State != ConnectionState.AttendingLecture)
                {
                    return;
                }
             
                // Split
                 string[] sFields = sMessage.Split(Constants.MessageFieldsSeparator, 
                     StringSplitOptions.RemoveEmptyEntries);

                // Who has commented on a student or lecturer's question
                ListBox lstBox = sFields[0] == "Lecturer" ? listBoxStudentsQuestions : listBoxLecturerQuestions;
                
                // Compose a good looking string
                string sTxt;
                // Routing is the reverse of OnQuestionForwarding: field 0 "Lecturer" appends to
                // the students list and anything else to the lecturer list. The text is formatted
                // the same way, and the list scrolls to the newest entry.
                if (sFields[0] == "Lecturer")
                {
                    sTxt = sFields[2] + "  " + sFields[3];
                }
                else
                {
                    sTxt = sFields[2] + " - " + sFields[1] + " - " + sFields[3];
                }

                // Add to the appripriate list
                lstBox.Items.Add(sTxt);
             
                // Scroll to the end
                lstBox.TopIndex = lstBox.Items.Count - 1;
            }
            catch
            {
                // Unexpected error
                MessageBox.Show(this, m_Local.GetString("Unexpected error", m_sCurrentLanguage),
                    m_Local.GetString("Error", m_sCurrentLanguage), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // A message with too few fields ends here and logs the user out.
                Stop();
            }
        }

        /// <summary>
        /// Just message box.
        /// </summary>
        /// <param name="owner">Owner form of the message box</param>
        /// <param name="err">Indicates the way connection or communication errors</param>
        public void ShowCommError(IWin32Window owner, ClientToServerError err)
        {
            // Get a good error text
            string sErr = err == ClientToServerError.CommunicationError ? 
                m_Local.GetString("Network error communicating with eLecture Server", m_sCurrentLanguage) : 
                m_Local.GetString("Connection to ELecture Server could not be established", m_sCurrentLanguage);

            // Only CommunicationError gets the network-error text. ConnectionError and any other
            // value get the could-not-connect text.
            MessageBox.Show(owner, sErr, m_Local.GetString("Error", m_sCurrentLanguage), 
                MessageBoxButtons.OK, MessageBoxIcon.Stop);	
        }

        /// <summary>
        /// Drop network connections, stop players and reset the form to the logged out state.
        /// </summary>
        public void Stop()
        {
            // Wrap
            try
            {    
                // Close dialogs if they are open
                if (m_AnsDlg.Modal)
                {
                    // Called from catch blocks, from the timer and on logout. Every step sits in
                    // one try with an empty catch, so Stop never throws to its callers.
                    m_AnsDlg.Close();
                }

                if (m_UpdateDlg.Modal)
                {
                    m_UpdateDlg.Close();
                }
                    
                // Close only if it wasn't closed already
                if (m_Sock != null && m_State == ConnectionState.NotConnected)
                {
                    // The field is cleared before Close, so both connection catch blocks, which
                    // test m_Sock, record no error for a socket closed on purpose.
                    Socket tmp = m_Sock;
                    m_Sock = null;
                    tmp.Close();
                }
                
                // Set state
                m_State = ConnectionState.NotConnected;

                // Stop timer from reconnecting
                timerMain.Enabled = false;

                // Stop authorization and attendance
                m_bLecturer = false;

                // Stop network thread
                m_NetworkProvider.Stop();

                // Clear 
                m_LoginToMessage = null;
                m_LoginFromMessage = null;
                // Stop clears the error, which is why timerMain_Tick copies m_Error before calling
                // it.
                m_Error = ClientToServerError.None;

                // Lock message queue and clear it
                Queue<ServerMessage> thelock;
                // Messages from the old session are discarded, under the same lock the network
                // thread takes when it adds.
                Monitor.Enter(thelock = m_MessageQueue);
                try 
                {
                    m_MessageQueue.Clear();
                } 
                finally 
                { 
                    Monitor.Exit(thelock); 
                }

                // Clear updated lists and buttons
                m_AnsweredQuestions.Clear();
                buttonGood.Enabled = false;
                buttonBad.Enabled = false;
                // Re-enabled here too, because leaving a lecture disables this button.
                buttonLogin.Enabled = true;
                buttonProfile.Enabled = false;

                // Stop lecture and video
                buttonAttend.Enabled = false;
                buttonSubscribe.Enabled = false;
                axUMediaPlayer1.Stop();
                axUMediaPlayer2.Stop();
                axUMediaPlayer3.Stop();

                // Do not attempt to reconnect to anything - we are not attending lectures anymore
                m_FeedContext[0].m_bToReconnect = false;
                m_FeedContext[1].m_bToReconnect = false;
                // Clearing the reconnect flags keeps the timer, once it is enabled again, from
                // restarting stopped feeds.
                m_FeedContext[2].m_bToReconnect = false;

                // No requests made
                m_bAttendRequestSent = false;
                m_bLeaveRequestSent = false;

                // Clear lecture list and hide it
                listViewAVLectures.Items.Clear();
                // The list stays hidden until the next successful login shows it.
                splitContainerAVLectures.Visible = false;

                // Change button label
                buttonLogin.Text = m_Local.GetString("Login", m_sCurrentLanguage);

                // Tell the user that he is not logged in
                labelStatusInfo.Text = m_Local.GetString("Please login to get available lectures from the server", m_sCurrentLanguage);

                // Change form title
                this.Text = m_Local.GetString("ELecture Console", m_sCurrentLanguage);

                // Restore default layout
                splitContainerTop.SplitterDistance = 60;
                // The logged-out layout differs from the one LectureEnds restores: the main
                // splitter goes to 310 and the top row to 60.
                splitContainerMain.SplitterDistance = 310;
                splitContainerLecInfo.SplitterDistance = 150;
                splitContainerMain.FixedPanel = FixedPanel.None;
                splitContainerVideoRight.Panel2Collapsed = false;
                splitContainerVideo.Panel2Collapsed = false;
                // The side panes are shown again and the splitter flag cleared, so the next
                // lecture lays out its feeds from scratch.
                MinimumSize = new Size(960, 720);
                m_bRightVideoPaneSplitterSet = false;
                
                // Reset information
                labelTime.Text = "00:00:00";
                m_nQuestionsLeft = 0;
                m_CurrentEmotion = EmotionType.None;
                m_nEmotionScore = 50;
                splitContainerFeelButtons.SplitterDistance = splitContainerFeelButtons.Size.Width / 2;
                listBoxLecturerQuestions.Items.Clear();
                listBoxStudentsQuestions.Items.Clear();
                listBoxStudentsList.Items.Clear();                
                richTextBoxQuestion.Clear();
                richTextBoxQuestion.Enabled = true;
                // The export menu is disabled, and with the timer off nothing re-enables it until
                // the next connection.
                saveLectureConversationsToolStripMenuItem.Enabled = false;
                labelStCounter.Text = "";
            }
            catch{}
        }

        /// <summary>
        /// Network thread indicated error.
        /// </summary>
        public void OnCommError()
        {
            // Runs on the network thread and only records the error. timerMain_Tick does the UI
            // work on a later tick.
            m_Error = ClientToServerError.CommunicationError;
        }
        #endregion

        #region Timer
        /// <summary>
        /// Called periodically. Process one network message from the main
        /// application thread. Checks errors indicated by the background network thread.
        /// </summary>
        /// <param name="sender">Unused</param>
        /// <param name="e">Unused</param>
        private void timerMain_Tick(object sender, System.EventArgs e)
        {
            // Error reported while the login dialog is closed?
            if (m_bLoginDlgOpen == false && m_Error != ClientToServerError.None)
            {
                // Save error
                ClientToServerError err = m_Error;

                // Stop
                Stop();

                // Show error
                ShowCommError(this, err);

                // m_Error is copied before Stop because Stop resets it to None. The tick ends
                // here: Stop has emptied the queue and disabled the timer.
                return;
            }

            // Enable save conversations if they are not empty
            saveLectureConversationsToolStripMenuItem.Enabled = 
                listBoxLecturerQuestions.Items.Count == 0 &&
                listBoxStudentsQuestions.Items.Count == 0 ? false : true;

            // Periodically send out emotion update message
            if (m_State == ConnectionState.AttendingLecture && m_CurrentEmotion != 
                EmotionType.None && m_bLeaveRequestSent == false)
            {
                // Send out our emotion
                TimeSpan dif = DateTime.Now - m_LastEmotionSend;
                // Votes are sent only during a lecture, with a vote pending and no leave request,
                // and at most once every 30 seconds. With 500 ms ticks, a vote made 10 s after the
                // last send waits about 20 s more. The export menu above is enabled only while
                // either question list has entries.
                if (dif.TotalSeconds > 30)
                {
                    // Pass variables around
                    m_LastEmotionSend = DateTime.Now;
                    string s = ((int)m_CurrentEmotion).ToString();
                    // The pending vote is cleared when sent, so the same vote is not repeated;
                    // another click sets a new one.
                    m_CurrentEmotion = EmotionType.None;

                    // Compose and send network message
                    byte[] aSend = null;
                    aSend = m_NetworkProvider.ComposeNetworkMessage(MessageType.EmotionQuestionRequest, s);
                    m_NetworkProvider.SendMessage(aSend);
                }
            }

            // Time out on the player reconnect to deal with transitional login to lecture
            for(int i = 0; i < 3; ++i)
            {
                // No more feeds in use
                if(m_FeedContext[i].m_sName == "")
                {
                    // Slots are filled from index 0 upward, so the first empty name ends the scan.
                    // Stop and LectureEnds keep the names and clear the reconnect flags instead.
                    break;
                }
                
                // Check
                if (m_FeedContext[i].m_bToReconnect == true)
                {
                    // Wait
                    TimeSpan diff = DateTime.Now - m_FeedContext[i].m_ErrorTime;
                    // A player that reported an error is replayed once more than 10 seconds have
                    // passed. The flag is dropped before Play, so a new error event records a new
                    // time and retries again.
                    if (diff.TotalSeconds > 10)
                    {
                        m_FeedContext[i].m_bToReconnect = false;
                        m_FeedContext[i].m_Player.Play();
                    }
                }
            }

            // Update timer
            if(m_State == ConnectionState.AttendingLecture)
            {
                TimeSpan timediff = DateTime.Now - m_LectureLocalStartTime;
                string time = timediff.ToString();
                int nPoint = time.IndexOf('.');
                // TimeSpan.ToString gives "hh:mm:ss" plus a fraction, and cutting at the '.' keeps
                // whole seconds; for example, "00:12:34.5000000" becomes "00:12:34". A span with
                // no fraction has no '.', and the label then keeps its previous text for that
                // tick.
                if(nPoint != -1)
                {
                    time = time.Remove(nPoint);
                    labelTime.Text = time;
                }
            }
            
             // Handle all network messages from the server
            while (true)
            {
                // Process only one message from the queue
                ServerMessage message = null;

                // Lock message queue when reading from it
                Queue<ServerMessage> thelock;
                Monitor.Enter(thelock = m_MessageQueue);
                try 
                {
                    // Each tick drains the whole queue one message at a time. The lock is released
                    // before each handler runs, so the network thread can keep adding and handlers
                    // may call Stop, which takes the same lock.
                    if (m_MessageQueue.Count == 0)
                    {
                        break; // done
                    }

                    // If login dialog is open, only process login messages. Leave all others in a queue for now.
                    if (m_bLoginDlgOpen == true)
                    {
                        // Check first message without removing it
                        message = m_MessageQueue.Peek();

                        // Login Answer, Register Answer, Test Username Answer
                        if (message.m_type == MessageType.LoginAnswer ||
                            message.m_type == MessageType.RegisterAnswer ||
                            message.m_type == MessageType.TestUsernameAnswer)
                        {
                            // While the login dialog is open, only the head of the queue is
                            // checked. A non-login message at the head holds back everything
                            // behind it until the dialog closes.
                            message = m_MessageQueue.Dequeue();
                        }
                        else
                        {
                            break;
                        }
                    }
                    else // Dequeue next message
                    {
                        message = m_MessageQueue.Dequeue();
                    }
                } 
                finally 
                { 
                    Monitor.Exit(thelock); 
                }
  
                // If we've got a message, process it (no longer locked)
                if (message != null)
                {
                    // A handler that calls Stop empties the queue, so the next pass finds it empty
                    // and leaves the loop.
                    ProcessMessage(message);
                }
            }
        }
        #endregion

        #region Client to Server
        /// <summary>
        /// Called on the main application thread. Initiates connection and starts
        /// background network processing thread.
        /// </summary>
        public void ConnectAndSend()
        {
            // Wrap
            try
            {	
                m_Error = ClientToServerError.None;
                // The timer starts before the connection attempt, so errors from the connect path
                // are reported and the login answer gets processed.
                timerMain.Enabled = true;

                // Resolve server's name before attempting connection
                IPHostEntry hostEntryInfo = null;

                // Wrap
                try
                {
                    // m_sServerIP may be a host name or a numeric address. Resolution failure
                    // becomes ConnectionError and the method returns before any socket exists.
                    hostEntryInfo = Dns.Resolve(m_sServerIP); // In case DNS is enabled, resive host name
                    if (hostEntryInfo == null)
                    {
                        m_Error = ClientToServerError.ConnectionError;
                        return;
                    }
                }
                catch 
                {
                    m_Error = ClientToServerError.ConnectionError;
                    return;
                }

                // Temporary IPAddress struture to hold the address. Actual IP string is located in m_sServerIP
                // and can be either name or digits.
                IPAddress serverAddress = hostEntryInfo.AddressList[0];
                // Only the first resolved address is tried, with m_nServerPort. The socket is
                // created for IPv4 only.
                IPEndPoint serverIP = new IPEndPoint(serverAddress, m_nServerPort); // IP + Port

                // Connect to the server
                m_Sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                
                // Enable sending TCP keep alive times byte array to set up connection and deal with NAT
                byte[] inOptionValues = new byte[] { 0x01, 0x00, 0x00, 0x00,
                                                     0xA8, 0x61, 0x00, 0x00,
                                                     0x02, 0x00, 0x00, 0x00 };

                // Keep-alive is switched on and the byte table is passed unchanged to the
                // keep-alive I/O control; the output buffer receives the control's result.
                byte[] outOptionValues = new byte[12];
                m_Sock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, 1);
                // BeginConnect returns at once. ConnectCallback finishes the connection on a
                // background thread and receives this form as its state object.
                m_Sock.IOControl(IOControlCode.KeepAliveValues, inOptionValues, outOptionValues);

                // Connect to the server
                m_Sock.BeginConnect(serverIP, new AsyncCallback(ConnectCallback), this);
            }
            catch 
            {
                // If still running - display an error to the user
                if (m_Sock != null)
                {
                    // The error is recorded only while m_Sock is set, so a socket already dropped
                    // by Stop produces no message.
                    m_Error = ClientToServerError.ConnectionError;
                }
            }
        }

        /// <summary>
        /// Called back from the sockets on background network processing thread.
        /// </summary>
        /// <param name="ar">Network context</param>
        private static void ConnectCallback(IAsyncResult ar)
        {
            // The state object is a client itself in our case
            FormMain form = (FormMain)ar.AsyncState;

            // Wrap
            try
            {
                // Finish connecting
                form.m_Sock.EndConnect(ar);
            
                // Now connected
                form.m_State = ConnectionState.Connected;

                // Start processing server messages
                // Give it a function to call when a message is ready
                // and a function to call when comm error occurs
                form.m_NetworkProvider.Start(form.m_Sock, 
                    new ELectureAsyncTCPEncryptedSocket.ProcessMessageType(form.ProcessMessage), 
                    new ELectureAsyncTCPEncryptedSocket.OnErrorType(form.OnCommError));

                // Notify the server about our login info
                form.m_NetworkProvider.SendMessage(form.m_LoginToMessage);
            } 
            catch // If still running - display an error to the user
            {
                // EndConnect, starting the provider or sending the login bytes may throw. Unless
                // the socket was dropped, the failure becomes ConnectionError, which the timer
                // reports once the login dialog is closed.
                if (form.m_Sock != null)
                {
                    form.m_Error = ClientToServerError.ConnectionError;
                }
            }
        }
        #endregion

        #region Error Presentation
        /// <summary>
        /// Takes the error code from the server and returns the test of the error message.
        /// </summary>
        /// <param name="nErrID">Error code</param>
        /// <returns>Error text</returns>
        public string GetServerErrorText(MessageErrorID nErrID)
        {
            // Answer depends on the error code provided by the server
            switch(nErrID)
            {
                // Returns English text keys, not final text; callers pass the result through
                // m_Local.GetString. Any code not listed here, including one parsed from an
                // unexpected number, maps to "Unspecified error".
                case MessageErrorID.ErrUserLoggedIn:
                {
                    return "User already logged in";
                }
                case MessageErrorID.ErrIncorrectCredentials:
                {
                    return "Incorrect credentials";
                }
                case MessageErrorID.ErrUserExists:
                {
                    return "Such username already exists";
                }
                case MessageErrorID.ErrAlreadySubscribed:
                {
                    return "User already subscribed to this lecture";
                }
                case MessageErrorID.ErrOverdue:
                {
                    return "You are late for this lecture";
                }
                case MessageErrorID.ErrMaxUsers:
                {
                    return "Maximim number of students reached";
                }
                default:
                {
                    return "Unspecified error";
                }
            }
        }
        #endregion

        #region Front-End
        /// <summary>
        /// Registry settings are read first, so the saved language is known before the language
        /// menu is built and LocalizeGUI runs at the end.
        /// </summary>
        private void FormMain_Load(object sender, System.EventArgs e)
        {
            // Read registry info
            ReadRegistry();

            // Fill out lecture list column headers
            listViewAVLectures.Columns.Add(m_Local.GetString("Title", m_sCurrentLanguage), 
                listViewAVLectures.Width / 4);
            // Widths are fractions of the list width: 1/4, 1/5, 6/20, and 1/4 less 5 pixels. A
            // 535-pixel list gives 133, 107, 160 and 128, a total of 528.
            listViewAVLectures.Columns.Add(m_Local.GetString("Lecturer", m_sCurrentLanguage), 
                listViewAVLectures.Width / 5);
            listViewAVLectures.Columns.Add(m_Local.GetString("Start Time", m_sCurrentLanguage), 
                listViewAVLectures.Width * 6 / 20);
            listViewAVLectures.Columns.Add(m_Local.GetString("Status", m_sCurrentLanguage), 
                listViewAVLectures.Width / 4 - 5);
            
            // Bind players to feed contexts
            m_FeedContext[0].m_Player = axUMediaPlayer1;
            // StartStreaming, the timer and the error handlers reach the players only through
            // m_FeedContext, so the binding must happen before any lecture starts.
            m_FeedContext[1].m_Player = axUMediaPlayer2;
            m_FeedContext[2].m_Player = axUMediaPlayer3;

            // Load localization
            string sFile = Application.ExecutablePath;
            // lang.lang is looked up in the executable's folder: the path up to the last backslash
            // (or slash, on Linux) plus \lang.lang.
            int nSlash = sFile.LastIndexOfAny(new char[] { '\\', '/' });
            // For example, "C:\Apps\Console.exe" becomes "C:\Apps\lang.lang".
            sFile = sFile.Remove(nSlash) + "\\lang.lang";
            m_Local.Load(sFile);
            string[] sLanguages = m_Local.GetAvailableLanguages();
            // When no language list can be read, English stays selected and the designer's English
            // item is the only entry.
            if (sLanguages == null)
            {
                m_sCurrentLanguage = "English";
            }
            else
            {
                // Load and display available language list
                foreach (string sLang in sLanguages)
                {
                    // Add a menu item for every available language
                    ToolStripMenuItem menu = new ToolStripMenuItem(sLang, null, 
                        new EventHandler(ToolStripMenuItem_Click));
                    menu.Checked = false;
                    menu.CheckOnClick = true;
                    menu.CheckState = CheckState.Unchecked;
                    // Each available language gets a menu item after the designer's English item
                    // at index 0, and all items share ToolStripMenuItem_Click.
                    languageToolStripMenuItem.DropDownItems.Add(menu);
                    
                    // Check current language on the list
                    if(m_sCurrentLanguage == sLang)
                    {
                        // When the saved language matches, its item is ticked and item 0 is
                        // unticked, so only one language shows as selected.
                        menu.Checked = true;
                        menu.CheckState = CheckState.Checked;
                        //first is english by default
                        ((System.Windows.Forms.ToolStripMenuItem)
                            (this.languageToolStripMenuItem.DropDownItems[0])).Checked = false;
                        ((System.Windows.Forms.ToolStripMenuItem)
                            (this.languageToolStripMenuItem.DropDownItems[0])).CheckState = CheckState.Unchecked;
                    }
                }
            }
            // LocalizeGUI sets column captions by index 0 to 3, so it must run after the four
            // columns above exist.
            LocalizeGUI();
        }

        /// <summary>
        /// Settings are saved on every close: language, port, server address and user name.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Write info to registry
            WriteRegistry();
        }

        /// <summary>
        /// Load server, user and language settings from registry.
        /// </summary>
        private void ReadRegistry()
        {
            // Wrap
            try
            {
                // Open key
                Microsoft.Win32.RegistryKey reg = 
                    Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Unreal\ELecture\Console", true);

                // Read values
                object o;
                // OpenSubKey returns null when the key does not exist. The first GetValue then
                // throws and the empty catch keeps every default. Single missing values leave only
                // their own field unchanged.
                o = reg.GetValue("ServerPort");
                if (o != null)
                {
                    m_nServerPort = Convert.ToInt32(o);
                }

                o = reg.GetValue("ServerIPAddress");
                if (o != null)
                {
                    m_sServerIP = o.ToString();
                }

                o = reg.GetValue("Username");
                if (o != null)
                {
                    m_sUsername = o.ToString();
                }

                o = reg.GetValue("Language");
                if (o != null)
                {
                    m_sCurrentLanguage = o.ToString();
                }
            }
            catch { }
        }
        
        /// <summary>
        /// Write registry info on close-down.
        /// </summary>
        public void WriteRegistry()
        {
            // Wrap
            try
            {
                // Open registry
                Microsoft.Win32.RegistryKey reg = 
                    Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Unreal\ELecture\Console");

                // Write letest values
                reg.SetValue("Language", m_sCurrentLanguage, Microsoft.Win32.RegistryValueKind.String);
                // CreateSubKey opens or creates the key. Values are written in this order, and an
                // exception stops the remaining writes and is swallowed. The port is stored as a
                // DWORD and the rest as strings.
                reg.SetValue("ServerPort", m_nServerPort, Microsoft.Win32.RegistryValueKind.DWord);
                reg.SetValue("ServerIPAddress", m_sServerIP, Microsoft.Win32.RegistryValueKind.String);
                reg.SetValue("Username", m_sUsername, Microsoft.Win32.RegistryValueKind.String);
            }
            catch { }           
        }
        
        /// <summary>
        /// Select a lecture when it's selected and there are buttons to be pressed.
        /// </summary>
        /// <param name="sender">Unused</param>
        /// <param name="e">Unused</param>
        private void listViewAVLectures_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Are we looking at anything?
            if (listViewAVLectures.SelectedItems == null || 
                listViewAVLectures.SelectedItems.Count == 0)
            {
                // With no row selected, neither action applies.
                buttonAttend.Enabled = false;
                buttonSubscribe.Enabled = false;
                return;
            }

            // Show content
            ListViewItem item = listViewAVLectures.SelectedItems[0];

            // Extract state info
            LecViewState state = (LecViewState)item.Tag;

            // Can attend or start?
            if (state.m_State == LectureState.CanAttend ||
                state.m_State == LectureState.CanStart)
            {
                // Attend or Start is enabled only while no such request is pending; the server's
                // answer clears m_bAttendRequestSent.
                if (m_bAttendRequestSent == false)
                {
                    buttonAttend.Enabled = true;
                }
                buttonSubscribe.Enabled = false;
                return;
            }
            else if (state.m_State == LectureState.CanSubscribe)
            {
                buttonAttend.Enabled = false;
                buttonSubscribe.Enabled = true;
                buttonSubscribe.Text = m_Local.GetString("Subscribe", m_sCurrentLanguage);                
                // The caption choice is remembered so LocalizeGUI can translate it later.
                m_buttonSubscribeYes = true;
            }
            else
            {
                buttonAttend.Enabled = false;
                // Every remaining state is a subscribed one. It always shows Unsubscribe, but the
                // button is enabled only for SubscribedHasControl, so a SubscribedNoControl
                // subscription cannot be dropped here.
                buttonSubscribe.Text = m_Local.GetString("Unsubscribe", m_sCurrentLanguage);
                m_buttonSubscribeYes = false;

                // Unsubscribing is only allowed with control
                if (state.m_State == LectureState.SubscribedHasControl)
                {
                    buttonSubscribe.Enabled = true;
                }
                else
                {
                    buttonSubscribe.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Sends a subscribe request for a CanSubscribe row and an unsubscribe request for any
        /// other state. The button is only enabled for CanSubscribe and SubscribedHasControl rows.
        /// The row changes only when the answer arrives.
        /// </summary>
        private void buttonSubscribe_Click(object sender, EventArgs e)
        {
            // Are we looking at anything?
            if (listViewAVLectures.SelectedItems == null || 
                listViewAVLectures.SelectedItems.Count == 0)
            {
                return;
            }

            // Show content
            ListViewItem item = listViewAVLectures.SelectedItems[0];

            // Extract state info
            LecViewState state = (LecViewState)item.Tag;

            // Give ID as an argument
            string sID = state.m_nID.ToString();

            // Subscribe/unsubscribe
            byte[] aSend = null;
            if (state.m_State == LectureState.CanSubscribe)
            {
                aSend = m_NetworkProvider.ComposeNetworkMessage(MessageType.SubscribeLectureRequest, sID);
            }
            else
            {
                aSend = m_NetworkProvider.ComposeNetworkMessage(MessageType.UnsubscribeLectureRequest, sID);
            }
            m_NetworkProvider.SendMessage(aSend);
        }

        /// <summary>
        /// Start or attend lecture.
        /// </summary>
        /// <param name="sender">Unused</param>
        /// <param name="e">Unused</param>
        private void buttonAttend_Click(object sender, EventArgs e)
        {
            // Are we looking at anything?
            if (listViewAVLectures.SelectedItems == null || 
                listViewAVLectures.SelectedItems.Count == 0)
            {
                return;
            }

            // Show content
            ListViewItem item = listViewAVLectures.SelectedItems[0];

            // Extract state info
            LecViewState state = (LecViewState)item.Tag;

            // Give ID as an argument
            string sID = state.m_nID.ToString();

            // Attend
            byte[] aSend = null;
            // Lecturers send a start request and students an attend request; the reply comes back
            // as StartLectureAnswer or AttendLectureAnswer. The flag set below takes effect on the
            // next selection change, so the button stays enabled until then.
            if (m_bLecturer == true)
            {
                aSend = m_NetworkProvider.ComposeNetworkMessage(MessageType.StartLectureRequest, sID);
            }
            else
            {
                aSend = m_NetworkProvider.ComposeNetworkMessage(MessageType.AttendLectureRequest, sID);
            }
            m_NetworkProvider.SendMessage(aSend);

            // Mark as requested
            m_bAttendRequestSent = true;
        }
        
        /// <summary>
        /// Ask user to enter new info and pass it to the server
        /// </summary>
        /// <param name="sender">Unused</param>
        /// <param name="e">Unused</param>
        private void buttonProfile_Click(object sender, EventArgs e)
        {
            // Fill from global fields
            m_UpdateDlg.m_sFirstname = m_sFirstname;
            // The dialog starts from the stored profile, so unchanged fields are sent again as
            // they are. Both branches use UpdateProfileRequest: a profile edit sends five fields,
            // a password change sends old and new password, and OnUpdateProfileAnswer tells them
            // apart through m_bInfoUpdate.
            m_UpdateDlg.m_sLastname = m_sLastname;
            m_UpdateDlg.m_sEmail = m_sEmail;
            m_UpdateDlg.m_sSecretword = m_sSecretword;
            m_UpdateDlg.m_sInfo = m_sInfo;

            // User has entered new information and wants to update profile
            if (m_UpdateDlg.ShowDialog() == DialogResult.OK)
            {
                // Issue different update type depending on the mode
                byte[] aSend = null;

                // Updating user info
                if(m_UpdateDlg.m_bInfoUpdate)
                {
                    // Complete message
                    string sFullMessage = m_UpdateDlg.m_sFirstname + Constants.MessageFieldsSeparatorString +
                        m_UpdateDlg.m_sLastname + Constants.MessageFieldsSeparatorString +
                        m_UpdateDlg.m_sEmail + Constants.MessageFieldsSeparatorString +
                        m_UpdateDlg.m_sSecretword + Constants.MessageFieldsSeparatorString +
                        m_UpdateDlg.m_sInfo;

                    // Send only info
                    aSend = m_NetworkProvider.ComposeNetworkMessage(MessageType.UpdateProfileRequest, sFullMessage);
                }
                else // Updating password
                {
                     // Complete message
                    string sFullMessage = m_UpdateDlg.m_sOldPassword + Constants.MessageFieldsSeparatorString +
                        m_UpdateDlg.m_sNewPassword;

                    // Send only password
                    aSend = m_NetworkProvider.ComposeNetworkMessage(MessageType.UpdateProfileRequest, sFullMessage);
                }
                
                // Sending
                m_NetworkProvider.SendMessage(aSend);
            }
        }

        /// <summary>
        /// Good.
        /// </summary>
        /// <param name="sender">Unused</param>
        /// <param name="e">Unused</param>
        private void buttonGood_Click(object sender, EventArgs e)
        {
            // Only records the choice. timerMain_Tick sends it when the 30-second gap allows, and
            // a later click before then replaces it.
            m_CurrentEmotion = EmotionType.Good;
        }

        /// <summary>
        /// Bad.
        /// </summary>
        /// <param name="sender">Unused</param>
        /// <param name="e">Unused</param>
        private void buttonBad_Click(object sender, EventArgs e)
        {
            // Same as Good: the choice waits for the timer, and the newest click wins.
            m_CurrentEmotion = EmotionType.Bad;
        }

        #region Video Management
        // Fired on error
        private void axUMediaPlayer1_OnError(object sender, AxUMediaControlLib._IUMediaPlayerEvents_OnErrorEvent e)
        {
            // Records when the first feed failed and marks it, so timerMain_Tick replays it after
            // 10 seconds.
            m_FeedContext[0].m_ErrorTime = DateTime.Now;
            m_FeedContext[0].m_bToReconnect = true;
        }

        // Adjust size regarding video size
        private void axUMediaPlayer1_OnStart(object sender, EventArgs e)
        {
            // A stream without video gets a nominal 100 by 400 frame, so SetVideoSize still lays
            // out the form. Fixing Panel1 afterwards keeps the video height when the form is
            // resized; Stop and LectureEnds set FixedPanel back to None.
            if (axUMediaPlayer1.VideoExists == false)
            {
                SetVideoSize(100, 400);
            }
            else
            {
                SetVideoSize(axUMediaPlayer1.VideoFrameWidth, axUMediaPlayer1.VideoFrameHeight);
            }

            // Force the form to retain the size
            splitContainerMain.FixedPanel = FixedPanel.Panel1;
        }

        // Fired on error
        private void axUMediaPlayer2_OnError(object sender, AxUMediaControlLib._IUMediaPlayerEvents_OnErrorEvent e)
        {
            // Same retry bookkeeping for the second feed, at index 1.
            m_FeedContext[1].m_ErrorTime = DateTime.Now;
            m_FeedContext[1].m_bToReconnect = true;
        }

        // Adjust right pane regarding the second feed
        private void axUMediaPlayer2_OnStart(object sender, EventArgs e)
        {
            // Only bother if panel exists and we didn't already set the splitter
            if (splitContainerVideoRight.Panel2Collapsed == false && 
                m_bRightVideoPaneSplitterSet == false)
            {
                // Runs only while the lower right pane is shown (three feeds) and the splitter is
                // not yet placed. Without video, the splitter moves to 50 pixels, giving the third
                // player most of the pane, and the flag is set. With video, the pane is halved and
                // the flag stays clear, so the third player's start can still move it.
                if (axUMediaPlayer2.VideoExists == false)
                {
                    // Stick to the upper end
                    splitContainerVideoRight.SplitterDistance = 50;
                    m_bRightVideoPaneSplitterSet = true;
                }
                else
                {
                    // Split in the middle
                    splitContainerVideoRight.SplitterDistance = splitContainerVideoRight.Size.Height / 2;
                }
            }
        }

        // Fired on error
        private void axUMediaPlayer3_OnError(object sender, AxUMediaControlLib._IUMediaPlayerEvents_OnErrorEvent e)
        {
            // Same retry bookkeeping for the third feed, at index 2.
            m_FeedContext[2].m_ErrorTime = DateTime.Now;
            m_FeedContext[2].m_bToReconnect = true;
        }

        // Adjust right pane regarding the third feed
        private void axUMediaPlayer3_OnStart(object sender, EventArgs e)
        {
            // Only bother if there is no video and we didn't already set the splitter
            if (axUMediaPlayer3.VideoExists == false && m_bRightVideoPaneSplitterSet == false)
            {
                // Stick to the lower end
                splitContainerVideoRight.SplitterDistance = splitContainerVideoRight.Size.Height - 50;
                // With the splitter 50 pixels above the bottom, the second player gets most of the
                // pane. Setting the flag keeps any later start event from moving it.
                m_bRightVideoPaneSplitterSet = true;
            }
        }

        /// <summary>
        /// Set the size of the form to accomodate for the video size.
        /// </summary>
        /// <param name="nWidthVal">Width of the video in the main player</param>
        /// <param name="nHeigthVal">Height of the video in the main player</param>
        private void SetVideoSize(int nWidthVal, int nHeigthVal)
        {
            // Shrink video if it's too wide
            int nSideBarWidth = splitContainerVideo.Panel2Collapsed == true ? 50 : 250;
            // The side bar counts 250 pixels while the right video pane is shown and 50 when it is
            // collapsed. Wider video is narrowed to the screen width minus that bar; for example,
            // a 2000-pixel video on a 1920-pixel screen with the pane shown becomes 1670.
            if (nWidthVal > SystemInformation.PrimaryMonitorSize.Width - nSideBarWidth)
            {
                nWidthVal = SystemInformation.PrimaryMonitorSize.Width - nSideBarWidth;
            }

            // Add border to the video to accomodate for the form border
            int nWidth = (nWidthVal + nSideBarWidth < 960) ? 960 : (nWidthVal + nSideBarWidth);

            // Shrink video if it's too height
            if (nHeigthVal > SystemInformation.PrimaryMonitorSize.Height - (31 + 30 + 20) - (150 + 30 + 140))
            {
                // The height limit is the screen height less 81 pixels in the upper area beyond
                // the video and 320 pixels below it; on a 1080-pixel screen that is 679.
                nHeigthVal = SystemInformation.PrimaryMonitorSize.Height - (31 + 30 + 20) - (150 + 30 + 140);
            }
            // The form is the video plus the side bar wide and the video plus 401 high, but at
            // least 960 by 720. For example, 640 by 480 gives 890, raised to 960, by 881.
            int nHeight = (nHeigthVal + 81 + 320 < 720) ? 720 : (nHeigthVal + 81 + 320);
            
            // Restore from minimized
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }

            // Set exact form size
            Size = MinimumSize = new Size(nWidth, nHeight);
            // Setting MinimumSize to the same size keeps the user from shrinking the form below
            // the video. The video pane gets exactly the video width, the main splitter sits 81
            // pixels below the video height, and the form is then centred.
            splitContainerVideo.SplitterDistance = nWidthVal;
            splitContainerMain.SplitterDistance = nHeigthVal + 81;
            CenterToScreen();
        }
        #endregion

        /// <summary>
        /// Asking a question.
        /// </summary>
        /// <param name="sender">Unused</param>
        /// <param name="e">Unused</param>
        private void richTextBoxQuestion_KeyPress(object sender, KeyPressEventArgs e)
        {
            // On enter
            if (m_State == ConnectionState.AttendingLecture && 
                m_bLeaveRequestSent == false && e.KeyChar == '\r')
            {
                // No trailing \r
                e.Handled = true;
                
                // Trim this string of empty characters
                richTextBoxQuestion.Text = richTextBoxQuestion.Text.Trim();

                // Empty question
                if (richTextBoxQuestion.Text.Length == 0)
                {
                    // Only the Enter key during a lecture, before any leave request, sends a
                    // question, and Handled keeps the line break out of the text. Text that is
                    // only whitespace is trimmed to nothing and not sent.
                    return;
                }
                    
                // Send out new question
                string sQuestion = richTextBoxQuestion.Text;
                // The text, limited to 290 characters by the box, goes out as a single question
                // message.
                byte[] aSend = m_NetworkProvider.ComposeNetworkMessage(MessageType.AddQuestionRequest, sQuestion);
                m_NetworkProvider.SendMessage(aSend);

                // Clear the text field and wait for the next question
                richTextBoxQuestion.Clear();

                // Decerement question count
                if(m_bLecturer == false)
                {
                    // A student's count drops locally without waiting for the server. At zero the
                    // box is locked with the same notice OnCurrentLectureInfo shows.
                    --m_nQuestionsLeft;

                    // Student cannot ask any more questions
                    if(m_nQuestionsLeft == 0)
                    {
                        richTextBoxQuestion.Text = m_Local.GetString("You can not ask any more questions!", m_sCurrentLanguage);
                        richTextBoxQuestion.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Answer a student's question.
        /// </summary>
        /// <param name="sender">Unused</param>
        /// <param name="e">Unused</param>
        private void listBoxStudentsQuestions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Can only provide feedback if lecturer
            if(m_bLecturer == false)
            {
                // Only lecturers answer student questions.
                return;
            }

            // Item not yet selected
            if (listBoxStudentsQuestions.SelectedIndex == -1)
            {
                // Resetting SelectedIndex to -1 at the end fires this handler again, and this
                // check makes that second call return at once.
                return;
            }

            // Only when attending a lecture
            if (m_State != ConnectionState.AttendingLecture || m_bLeaveRequestSent == true)
            {
                // Answers are sent only during a lecture and before any leave request.
                return;
            }

            // We do not comment comments
            if (listBoxStudentsQuestions.SelectedItem.ToString()[0] == 'A')
            {
                // Entries whose text starts with 'A' cannot be answered.
                return;
            }
            
            // Use dialog to add new answer. Pass question as an argument so that we get text only for the answer
            m_AnsDlg.m_Question = listBoxStudentsQuestions.SelectedItem.ToString();
            m_AnsDlg.m_Answer = "";
            // The dialog shows the selected text, and the answer is sent only when the dialog
            // closes with OK.
            if (m_AnsDlg.ShowDialog() == DialogResult.OK)
            {
                // Append
                int nNum = m_AnsDlg.m_Question.IndexOf(' ');
                // The number is the text between the first character and the first space. For "Q15
                // why", nNum is 3 and Substring(1, 2) gives "15". It is sent as the first of two
                // separated fields, followed by the answer.
                string sNumber = m_AnsDlg.m_Question.Substring(1, nNum - 1);
                string sFullString = sNumber + Constants.MessageFieldsSeparatorString + m_AnsDlg.m_Answer;

                // Send out new answer
                byte[] aSend = m_NetworkProvider.ComposeNetworkMessage(MessageType.AddAnswerRequest, sFullString);
                m_NetworkProvider.SendMessage(aSend);
            }

            // Reset selection. Attention: Works only when two list boxes cannot be selected simultaneously.
            listBoxStudentsQuestions.SelectedIndex = -1;
        }

        /// <summary>
        /// Answering lecturer's questions.
        /// </summary>
        /// <param name="sender">Unused</param>
        /// <param name="e">Unused</param>
        private void listBoxLecturerQuestions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Can only provide feedback if not lecturer
            if(m_bLecturer == true)
            {
                // Only students answer lecturer questions.
                return;
            }

            // Item not yet selected
            if (listBoxLecturerQuestions.SelectedIndex == -1)
            {
                // Resetting the selection to -1 at the end fires this handler again; this check
                // ends that second call.
                return;
            }

            // Only when attending a lecture
            if (m_State != ConnectionState.AttendingLecture || 
                m_bLeaveRequestSent == true)
            {
                return;
            }

            // We do not comment comments
            if (listBoxLecturerQuestions.SelectedItem.ToString()[0] == 'A')
            {
                // Entries whose text starts with 'A' cannot be answered.
                return;
            }
            
            // Allow answering once
            if (m_AnsweredQuestions.Contains(listBoxLecturerQuestions.SelectedIndex) == true)
            {
                // Each lecturer question can be answered once. Its list position is the key, which
                // stays valid because the list only grows during a lecture and is cleared with the
                // marks.
                return;
            }
            
            // Use dialog to add new answer. Pass question as an argument so that we get text only for the answer
            m_AnsDlg.m_Question = listBoxLecturerQuestions.SelectedItem.ToString();
            m_AnsDlg.m_Answer = "";
            if (m_AnsDlg.ShowDialog() == DialogResult.OK)
            {
                // Append
                int nNum = m_AnsDlg.m_Question.IndexOf(' ');
                // Same number extraction as for student questions: for "Q7 text", Substring(1, 1)
                // gives "7".
                string sNumber = m_AnsDlg.m_Question.Substring(1, nNum - 1);
                string sFullString = sNumber + Constants.MessageFieldsSeparatorString + m_AnsDlg.m_Answer;

                // Send out new answer
                byte[] aSend = m_NetworkProvider.ComposeNetworkMessage(MessageType.AddAnswerRequest, sFullString);
                // The position is marked only after sending, so a cancelled dialog leaves the
                // question open for a later answer.
                m_NetworkProvider.SendMessage(aSend);

                // Mark as answered
                m_AnsweredQuestions.Add(listBoxLecturerQuestions.SelectedIndex, 1);
            }

            // Reset selection. Attention: Works only when two list boxes cannot be selected simultaneously.
            listBoxLecturerQuestions.SelectedIndex = -1;
        }

        /// <summary>
        /// Exports the lecture description, both question lists and the notepad into one text file
        /// chosen by the user.
        /// </summary>
        private void saveLectureConversationsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // No questions were asked so far
            if(listBoxLecturerQuestions.Items.Count == 0 &&
               listBoxStudentsQuestions.Items.Count == 0)
            {
                // With both lists empty nothing is saved, even if the notepad has text; the timer
                // keeps the menu disabled in that case.
                return;
            }

            // Save question sessions to file as result string data
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "txt (*.txt)|*.txt";
            sfd.FilterIndex = 1;
            sfd.RestoreDirectory = true;
            sfd.DefaultExt = "txt";
            if (sfd.ShowDialog() == DialogResult.OK)
            {                
                // Write lecture conversations to file using simple text format
                FileStream fs = File.Create(sfd.FileName);
                // UnicodeEncoding writes UTF-16 little-endian text with a byte order mark, and
                // Close flushes the writer and closes the file. Each WriteLine("\r\n") writes a
                // line break plus the line end, leaving two blank lines between sections.
                StreamWriter sw = new StreamWriter(fs, new UnicodeEncoding());
                sw.WriteLine(m_Local.GetString("Lecture Information", m_sCurrentLanguage));
                sw.WriteLine("\r\n");
                sw.WriteLine(m_sLectureInfo);
                    
                // Questions
                sw.WriteLine("\r\n");
                sw.WriteLine(m_Local.GetString("Lecturer Questions", m_sCurrentLanguage));
                sw.WriteLine("\r\n");
                // The string cast in foreach holds because both lists receive only strings, from
                // the forwarding handlers.
                foreach(string sTxt in listBoxLecturerQuestions.Items)
                {
                    sw.WriteLine(sTxt);
                }

                // Questions
                sw.WriteLine("\r\n");
                sw.WriteLine(m_Local.GetString("Students Questions", m_sCurrentLanguage));
                sw.WriteLine("\r\n");
                foreach(string sTxt in listBoxStudentsQuestions.Items)
                {
                    sw.WriteLine(sTxt);
                }

                // Notepad
                sw.WriteLine("\r\n");
                sw.WriteLine(m_Local.GetString("Notepad", m_sCurrentLanguage));
                sw.WriteLine("\r\n");
                // Notepad text is written line by line, so its line breaks are kept.
                foreach(string sTxt in richTextBoxNotepad.Lines)
                {
                    sw.WriteLine(sTxt);
                }
                
                // Done
                sw.Close();
            }
        }

        /// <summary>
        /// Shared by the designer's English item and every item added in FormMain_Load. The item's
        /// text is used directly as the language name.
        /// </summary>
        private void ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Unselect all languages
            foreach (ToolStripMenuItem menu in languageToolStripMenuItem.DropDownItems)
            {
                // All items are unticked before the clicked one is ticked, so exactly one language
                // is shown as selected.
                menu.Checked = false;
                menu.CheckState = CheckState.Unchecked;
            }

            // Mark just this one as selected
            ToolStripMenuItem thismenu = (ToolStripMenuItem)sender;
            thismenu.Checked = true;
            thismenu.CheckState = CheckState.Checked;
            m_sCurrentLanguage = thismenu.Text;

            // Relocalize all form's controls to the selected language
            LocalizeGUI();
        }

        /// <summary>
        /// Rebuilds every caption from m_State, m_bLecturer and the cached lecture fields, so it
        /// can run at any time: at load and after each language change.
        /// </summary>
        private void LocalizeGUI()
        {
            // Strings
            if (m_State == ConnectionState.LoggedIn || m_State == ConnectionState.AttendingLecture)
            {
                // The user name appears in the title only once logged in.
                this.Text = this.m_Local.GetString("ELecture Console", this.m_sCurrentLanguage) + 
                    " - " + this.m_sUsername;
            }
            else
            {
                this.Text = this.m_Local.GetString("ELecture Console", this.m_sCurrentLanguage);
            }

            if (m_State == ConnectionState.NotConnected || m_State == ConnectionState.Connected)
            {
                this.labelStatusInfo.Text = this.m_Local.GetString("Please login to get available lectures from the server", this.m_sCurrentLanguage);
            }
            else if (m_State == ConnectionState.LoggedIn)
            {
                if (m_bLecturer == true)
                {
                    this.labelStatusInfo.Text = this.m_Local.GetString("Lectures available to start:", this.m_sCurrentLanguage);
                }
                else
                {
                    this.labelStatusInfo.Text = this.m_Local.GetString("Lectures available to subscribe and attend:", this.m_sCurrentLanguage);
                }
            }
            else
            {
                // During a lecture the description is rebuilt from the fields cached by
                // OnCurrentLectureInfo. A lecturer sees Unlimited; a student sees the count from
                // the last lecture-info message, not the locally decremented m_nQuestionsLeft.
                string sQuestionsLeft = m_bLecturer == true ? m_Local.GetString("Unlimited", m_sCurrentLanguage) : m_sQuestionsLeft;
                m_sLectureInfo = this.labelStatusInfo.Text =
                   this.m_Local.GetString("Title", this.m_sCurrentLanguage) +": " + m_sTitle + ".\r\n" +
                   this.m_Local.GetString("Lecturer", this.m_sCurrentLanguage) + ": " + m_sLecturerFirstName + " " + m_sLecturerLastName + ".\r\n" +
                   this.m_Local.GetString("Start Time", this.m_sCurrentLanguage) + ": " + m_sStartTime + ".\r\n" +
                   this.m_Local.GetString("Number of questions you can ask", this.m_sCurrentLanguage) + ": " + 
                   sQuestionsLeft + ".";
            }

            // The subscribe caption follows m_buttonSubscribeYes, which the lecture-list selection
            // handler sets.
            if (m_buttonSubscribeYes == true)
            {
                this.buttonSubscribe.Text = this.m_Local.GetString("Subscribe", this.m_sCurrentLanguage);
            }
            else
            {
                this.buttonSubscribe.Text = this.m_Local.GetString("Unsubscribe", this.m_sCurrentLanguage);
            }

            if(this.m_bLecturer == false)
            {
                this.buttonAttend.Text = this.m_Local.GetString("Attend", this.m_sCurrentLanguage);
            }
            else
            {
                this.buttonAttend.Text = this.m_Local.GetString("Start", this.m_sCurrentLanguage);
            }

            // The login button's caption mirrors the three modes of buttonLogin_Click.
            if (m_State == ConnectionState.NotConnected ||
                m_State == ConnectionState.Connected)
            {
                this.buttonLogin.Text = this.m_Local.GetString("Login", this.m_sCurrentLanguage);
            }
            else if (m_State == ConnectionState.LoggedIn)
            {
                this.buttonLogin.Text = this.m_Local.GetString("Logout", this.m_sCurrentLanguage);
            }
            else
            {
                if (m_bLecturer == true)
                {
                    this.buttonLogin.Text = this.m_Local.GetString("Stop Lecture", this.m_sCurrentLanguage);
                }
                else
                {
                    this.buttonLogin.Text = this.m_Local.GetString("Leave Lecture", this.m_sCurrentLanguage);
                }
            }

            this.menu1ToolStripMenuItem.Text = this.m_Local.GetString("Options", this.m_sCurrentLanguage);
            this.languageToolStripMenuItem.Text = this.m_Local.GetString("Language", this.m_sCurrentLanguage);
            this.aboutToolStripMenuItem.Text = this.m_Local.GetString("About", this.m_sCurrentLanguage);
            this.buttonProfile.Text = this.m_Local.GetString("User Info", this.m_sCurrentLanguage);
            this.labelStudentsList.Text = this.m_Local.GetString("Students", this.m_sCurrentLanguage);
            this.labelTypeQuestion.Text = this.m_Local.GetString("Type Your Question", this.m_sCurrentLanguage);
            this.labelFeeling.Text = this.m_Local.GetString("How Do You Feel?", this.m_sCurrentLanguage);
            this.labelStudentsQuestions.Text = this.m_Local.GetString("Students Questions", this.m_sCurrentLanguage);
            this.labelLecturerQuestions.Text = this.m_Local.GetString("Lecturer Questions", this.m_sCurrentLanguage);
            this.labelNotepad.Text = this.m_Local.GetString("Notepad", this.m_sCurrentLanguage);
            this.saveLectureConversationsToolStripMenuItem.Text = this.m_Local.GetString("Save Lecture Conversations", this.m_sCurrentLanguage);

            // Lecture list control
            this.listViewAVLectures.Columns[0].Text = this.m_Local.GetString("Title", this.m_sCurrentLanguage);
            // Column headers are updated in place by index, so the four columns from FormMain_Load
            // must still exist.
            this.listViewAVLectures.Columns[1].Text = this.m_Local.GetString("Lecturer", this.m_sCurrentLanguage);
            this.listViewAVLectures.Columns[2].Text = this.m_Local.GetString("Start Time", this.m_sCurrentLanguage);
            this.listViewAVLectures.Columns[3].Text = this.m_Local.GetString("Status", this.m_sCurrentLanguage);
            // Row status texts are retranslated from each row's LecViewState only in the logged-in
            // phase; other phases leave the rows as they are.
            if (m_State == ConnectionState.LoggedIn)
            {
                // Change status text of every row to the selected language
                foreach (ListViewItem item in listViewAVLectures.Items)
                {
                    // Get row contextt
                    LecViewState state = (LecViewState)item.Tag;

                    // Label row and button
                    switch (state.m_State)
                    {
                        case LectureState.CanAttend:
                            {
                                item.SubItems[3].Text = m_Local.GetString("Can Attend Now", m_sCurrentLanguage);
                                break;
                            }
                        case LectureState.CanStart:
                            {
                                item.SubItems[3].Text = m_Local.GetString("Can Start Now", m_sCurrentLanguage);
                                break;
                            }
                        case LectureState.CanSubscribe:
                            {
                                item.SubItems[3].Text = m_Local.GetString("Can Subscribe Now", m_sCurrentLanguage);
                                break;
                            }
                        case LectureState.SubscribedHasControl:
                        case LectureState.SubscribedNoControl:
                            {
                                item.SubItems[3].Text = m_Local.GetString("Subscribed", m_sCurrentLanguage);
                                break;
                            }
                        // States without a status text leave the row unchanged.
                        default:
                            break;
                    }
                }
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Show form about
            AboutBox fd = new AboutBox();
            // Shown modally, so the main window waits until the box is closed.
            fd.ShowDialog();
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// The designer container owns the timer, so disposing it also stops and releases
        /// timerMain.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the nested split-container layout and sets the starting state. The lecture list
        /// is hidden; Subscribe, Attend, User Info, Good, Bad and the export menu are disabled. The
        /// question box holds at most 290 characters, and the timer is set to 500 ms but left off.
        /// The minimum size is 960 by 720, centred on screen. Player settings load from the form's
        /// resources, and any failure surfaces in the constructor's catch.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.menu1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveLectureConversationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.splitContainerTop = new System.Windows.Forms.SplitContainer();
            this.splitContainerInfo = new System.Windows.Forms.SplitContainer();
            this.splitContainerLecInfo = new System.Windows.Forms.SplitContainer();
            this.labelStatusInfo = new System.Windows.Forms.Label();
            this.splitContainerAVLectures = new System.Windows.Forms.SplitContainer();
            this.listViewAVLectures = new System.Windows.Forms.ListView();
            this.splitContainerLecCommands = new System.Windows.Forms.SplitContainer();
            this.buttonSubscribe = new System.Windows.Forms.Button();
            this.buttonAttend = new System.Windows.Forms.Button();
            this.splitContainerTime = new System.Windows.Forms.SplitContainer();
            this.labelTime = new System.Windows.Forms.Label();
            this.splitContainerLogUpdate = new System.Windows.Forms.SplitContainer();
            this.buttonLogin = new System.Windows.Forms.Button();
            this.buttonProfile = new System.Windows.Forms.Button();
            this.splitContainerVideo = new System.Windows.Forms.SplitContainer();
            this.axUMediaPlayer1 = new AxUMediaControlLib.AxUMediaPlayer();
            this.splitContainerVideoRight = new System.Windows.Forms.SplitContainer();
            this.axUMediaPlayer2 = new AxUMediaControlLib.AxUMediaPlayer();
            this.axUMediaPlayer3 = new AxUMediaControlLib.AxUMediaPlayer();
            this.splitContainerText = new System.Windows.Forms.SplitContainer();
            this.splitContainerLectureText = new System.Windows.Forms.SplitContainer();
            this.splitContainerStudentsList = new System.Windows.Forms.SplitContainer();
            this.labelStCounter = new System.Windows.Forms.Label();
            this.labelStudentsList = new System.Windows.Forms.Label();
            this.listBoxStudentsList = new System.Windows.Forms.ListBox();
            this.splitContainerInput = new System.Windows.Forms.SplitContainer();
            this.splitContainerToFrom = new System.Windows.Forms.SplitContainer();
            this.splitContainerTypeQuestion = new System.Windows.Forms.SplitContainer();
            this.labelTypeQuestion = new System.Windows.Forms.Label();
            this.richTextBoxQuestion = new System.Windows.Forms.RichTextBox();
            this.splitContainerStudQuestions = new System.Windows.Forms.SplitContainer();
            this.labelStudentsQuestions = new System.Windows.Forms.Label();
            this.listBoxStudentsQuestions = new System.Windows.Forms.ListBox();
            this.splitContainerQuestions = new System.Windows.Forms.SplitContainer();
            this.splitContainerFeel = new System.Windows.Forms.SplitContainer();
            this.labelFeeling = new System.Windows.Forms.Label();
            this.splitContainerFeelCont = new System.Windows.Forms.SplitContainer();
            this.splitContainerFeelButtons = new System.Windows.Forms.SplitContainer();
            this.buttonGood = new System.Windows.Forms.Button();
            this.buttonBad = new System.Windows.Forms.Button();
            this.splitContainerLecQuestions = new System.Windows.Forms.SplitContainer();
            this.labelLecturerQuestions = new System.Windows.Forms.Label();
            this.listBoxLecturerQuestions = new System.Windows.Forms.ListBox();
            this.splitContainerNotepad = new System.Windows.Forms.SplitContainer();
            this.labelNotepad = new System.Windows.Forms.Label();
            this.richTextBoxNotepad = new System.Windows.Forms.RichTextBox();
            this.timerMain = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1.SuspendLayout();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.splitContainerTop.Panel1.SuspendLayout();
            this.splitContainerTop.Panel2.SuspendLayout();
            this.splitContainerTop.SuspendLayout();
            this.splitContainerInfo.Panel1.SuspendLayout();
            this.splitContainerInfo.Panel2.SuspendLayout();
            this.splitContainerInfo.SuspendLayout();
            this.splitContainerLecInfo.Panel1.SuspendLayout();
            this.splitContainerLecInfo.Panel2.SuspendLayout();
            this.splitContainerLecInfo.SuspendLayout();
            this.splitContainerAVLectures.Panel1.SuspendLayout();
            this.splitContainerAVLectures.Panel2.SuspendLayout();
            this.splitContainerAVLectures.SuspendLayout();
            this.splitContainerLecCommands.Panel1.SuspendLayout();
            this.splitContainerLecCommands.Panel2.SuspendLayout();
            this.splitContainerLecCommands.SuspendLayout();
            this.splitContainerTime.Panel1.SuspendLayout();
            this.splitContainerTime.Panel2.SuspendLayout();
            this.splitContainerTime.SuspendLayout();
            this.splitContainerLogUpdate.Panel1.SuspendLayout();
            this.splitContainerLogUpdate.Panel2.SuspendLayout();
            this.splitContainerLogUpdate.SuspendLayout();
            this.splitContainerVideo.Panel1.SuspendLayout();
            this.splitContainerVideo.Panel2.SuspendLayout();
            this.splitContainerVideo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axUMediaPlayer1)).BeginInit();
            this.splitContainerVideoRight.Panel1.SuspendLayout();
            this.splitContainerVideoRight.Panel2.SuspendLayout();
            this.splitContainerVideoRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axUMediaPlayer2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.axUMediaPlayer3)).BeginInit();
            this.splitContainerText.Panel1.SuspendLayout();
            this.splitContainerText.Panel2.SuspendLayout();
            this.splitContainerText.SuspendLayout();
            this.splitContainerLectureText.Panel1.SuspendLayout();
            this.splitContainerLectureText.Panel2.SuspendLayout();
            this.splitContainerLectureText.SuspendLayout();
            this.splitContainerStudentsList.Panel1.SuspendLayout();
            this.splitContainerStudentsList.Panel2.SuspendLayout();
            this.splitContainerStudentsList.SuspendLayout();
            this.splitContainerInput.Panel1.SuspendLayout();
            this.splitContainerInput.Panel2.SuspendLayout();
            this.splitContainerInput.SuspendLayout();
            this.splitContainerToFrom.Panel1.SuspendLayout();
            this.splitContainerToFrom.Panel2.SuspendLayout();
            this.splitContainerToFrom.SuspendLayout();
            this.splitContainerTypeQuestion.Panel1.SuspendLayout();
            this.splitContainerTypeQuestion.Panel2.SuspendLayout();
            this.splitContainerTypeQuestion.SuspendLayout();
            this.splitContainerStudQuestions.Panel1.SuspendLayout();
            this.splitContainerStudQuestions.Panel2.SuspendLayout();
            this.splitContainerStudQuestions.SuspendLayout();
            this.splitContainerQuestions.Panel1.SuspendLayout();
            this.splitContainerQuestions.Panel2.SuspendLayout();
            this.splitContainerQuestions.SuspendLayout();
            this.splitContainerFeel.Panel1.SuspendLayout();
            this.splitContainerFeel.Panel2.SuspendLayout();
            this.splitContainerFeel.SuspendLayout();
            this.splitContainerFeelCont.Panel1.SuspendLayout();
            this.splitContainerFeelCont.SuspendLayout();
            this.splitContainerFeelButtons.Panel1.SuspendLayout();
            this.splitContainerFeelButtons.Panel2.SuspendLayout();
            this.splitContainerFeelButtons.SuspendLayout();
            this.splitContainerLecQuestions.Panel1.SuspendLayout();
            this.splitContainerLecQuestions.Panel2.SuspendLayout();
            this.splitContainerLecQuestions.SuspendLayout();
            this.splitContainerNotepad.Panel1.SuspendLayout();
            this.splitContainerNotepad.Panel2.SuspendLayout();
            this.splitContainerNotepad.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menu1ToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(952, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // menu1ToolStripMenuItem
            // 
            this.menu1ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.languageToolStripMenuItem,
            this.saveLectureConversationsToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.menu1ToolStripMenuItem.Name = "menu1ToolStripMenuItem";
            this.menu1ToolStripMenuItem.Size = new System.Drawing.Size(56, 20);
            this.menu1ToolStripMenuItem.Text = "Options";
            // 
            // languageToolStripMenuItem
            // 
            this.languageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.englishToolStripMenuItem});
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            this.languageToolStripMenuItem.Size = new System.Drawing.Size(209, 22);
            this.languageToolStripMenuItem.Text = "Language";
            // 
            // englishToolStripMenuItem
            // 
            this.englishToolStripMenuItem.Checked = true;
            this.englishToolStripMenuItem.CheckOnClick = true;
            this.englishToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            this.englishToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.englishToolStripMenuItem.Text = "English";
            this.englishToolStripMenuItem.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // saveLectureConversationsToolStripMenuItem
            // 
            this.saveLectureConversationsToolStripMenuItem.Enabled = false;
            this.saveLectureConversationsToolStripMenuItem.Name = "saveLectureConversationsToolStripMenuItem";
            this.saveLectureConversationsToolStripMenuItem.Size = new System.Drawing.Size(209, 22);
            this.saveLectureConversationsToolStripMenuItem.Text = "Save Lecture Conversations";
            this.saveLectureConversationsToolStripMenuItem.Click += new System.EventHandler(this.saveLectureConversationsToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(209, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.IsSplitterFixed = true;
            this.splitContainerMain.Location = new System.Drawing.Point(0, 24);
            this.splitContainerMain.Name = "splitContainerMain";
            this.splitContainerMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.splitContainerTop);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.splitContainerText);
            this.splitContainerMain.Size = new System.Drawing.Size(952, 669);
            this.splitContainerMain.SplitterDistance = 310;
            this.splitContainerMain.SplitterWidth = 1;
            this.splitContainerMain.TabIndex = 1;
            // 
            // splitContainerTop
            // 
            this.splitContainerTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerTop.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerTop.IsSplitterFixed = true;
            this.splitContainerTop.Location = new System.Drawing.Point(0, 0);
            this.splitContainerTop.Name = "splitContainerTop";
            this.splitContainerTop.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerTop.Panel1
            // 
            this.splitContainerTop.Panel1.Controls.Add(this.splitContainerInfo);
            // 
            // splitContainerTop.Panel2
            // 
            this.splitContainerTop.Panel2.Controls.Add(this.splitContainerVideo);
            this.splitContainerTop.Size = new System.Drawing.Size(952, 310);
            this.splitContainerTop.SplitterDistance = 60;
            this.splitContainerTop.SplitterWidth = 1;
            this.splitContainerTop.TabIndex = 0;
            // 
            // splitContainerInfo
            // 
            this.splitContainerInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerInfo.IsSplitterFixed = true;
            this.splitContainerInfo.Location = new System.Drawing.Point(0, 0);
            this.splitContainerInfo.Name = "splitContainerInfo";
            // 
            // splitContainerInfo.Panel1
            // 
            this.splitContainerInfo.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainerInfo.Panel1.Controls.Add(this.splitContainerLecInfo);
            // 
            // splitContainerInfo.Panel2
            // 
            this.splitContainerInfo.Panel2.Controls.Add(this.splitContainerTime);
            this.splitContainerInfo.Size = new System.Drawing.Size(952, 60);
            this.splitContainerInfo.SplitterDistance = 788;
            this.splitContainerInfo.SplitterWidth = 1;
            this.splitContainerInfo.TabIndex = 0;
            // 
            // splitContainerLecInfo
            // 
            this.splitContainerLecInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerLecInfo.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerLecInfo.IsSplitterFixed = true;
            this.splitContainerLecInfo.Location = new System.Drawing.Point(0, 0);
            this.splitContainerLecInfo.Name = "splitContainerLecInfo";
            // 
            // splitContainerLecInfo.Panel1
            // 
            this.splitContainerLecInfo.Panel1.Controls.Add(this.labelStatusInfo);
            // 
            // splitContainerLecInfo.Panel2
            // 
            this.splitContainerLecInfo.Panel2.Controls.Add(this.splitContainerAVLectures);
            this.splitContainerLecInfo.Size = new System.Drawing.Size(788, 60);
            this.splitContainerLecInfo.SplitterDistance = 150;
            this.splitContainerLecInfo.SplitterWidth = 1;
            this.splitContainerLecInfo.TabIndex = 0;
            // 
            // labelStatusInfo
            // 
            this.labelStatusInfo.AutoEllipsis = true;
            this.labelStatusInfo.BackColor = System.Drawing.SystemColors.Control;
            this.labelStatusInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelStatusInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelStatusInfo.Location = new System.Drawing.Point(0, 0);
            this.labelStatusInfo.Name = "labelStatusInfo";
            this.labelStatusInfo.Size = new System.Drawing.Size(150, 60);
            this.labelStatusInfo.TabIndex = 0;
            this.labelStatusInfo.Text = "Please login to get available lectures from the server";
            this.labelStatusInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // splitContainerAVLectures
            // 
            this.splitContainerAVLectures.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerAVLectures.IsSplitterFixed = true;
            this.splitContainerAVLectures.Location = new System.Drawing.Point(0, 0);
            this.splitContainerAVLectures.Name = "splitContainerAVLectures";
            // 
            // splitContainerAVLectures.Panel1
            // 
            this.splitContainerAVLectures.Panel1.Controls.Add(this.listViewAVLectures);
            // 
            // splitContainerAVLectures.Panel2
            // 
            this.splitContainerAVLectures.Panel2.Controls.Add(this.splitContainerLecCommands);
            this.splitContainerAVLectures.Size = new System.Drawing.Size(637, 60);
            this.splitContainerAVLectures.SplitterDistance = 535;
            this.splitContainerAVLectures.SplitterWidth = 1;
            this.splitContainerAVLectures.TabIndex = 0;
            this.splitContainerAVLectures.Visible = false;
            // 
            // listViewAVLectures
            // 
            this.listViewAVLectures.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewAVLectures.FullRowSelect = true;
            this.listViewAVLectures.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewAVLectures.HideSelection = false;
            this.listViewAVLectures.Location = new System.Drawing.Point(0, 0);
            this.listViewAVLectures.MultiSelect = false;
            this.listViewAVLectures.Name = "listViewAVLectures";
            this.listViewAVLectures.Size = new System.Drawing.Size(535, 60);
            this.listViewAVLectures.TabIndex = 0;
            this.listViewAVLectures.UseCompatibleStateImageBehavior = false;
            this.listViewAVLectures.View = System.Windows.Forms.View.Details;
            this.listViewAVLectures.SelectedIndexChanged += new System.EventHandler(this.listViewAVLectures_SelectedIndexChanged);
            // 
            // splitContainerLecCommands
            // 
            this.splitContainerLecCommands.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerLecCommands.IsSplitterFixed = true;
            this.splitContainerLecCommands.Location = new System.Drawing.Point(0, 0);
            this.splitContainerLecCommands.Name = "splitContainerLecCommands";
            this.splitContainerLecCommands.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerLecCommands.Panel1
            // 
            this.splitContainerLecCommands.Panel1.Controls.Add(this.buttonSubscribe);
            // 
            // splitContainerLecCommands.Panel2
            // 
            this.splitContainerLecCommands.Panel2.Controls.Add(this.buttonAttend);
            this.splitContainerLecCommands.Panel2MinSize = 20;
            this.splitContainerLecCommands.Size = new System.Drawing.Size(101, 60);
            this.splitContainerLecCommands.SplitterDistance = 28;
            this.splitContainerLecCommands.SplitterWidth = 1;
            this.splitContainerLecCommands.TabIndex = 0;
            // 
            // buttonSubscribe
            // 
            this.buttonSubscribe.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.buttonSubscribe.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonSubscribe.Enabled = false;
            this.buttonSubscribe.ForeColor = System.Drawing.Color.White;
            this.buttonSubscribe.Location = new System.Drawing.Point(0, 0);
            this.buttonSubscribe.Name = "buttonSubscribe";
            this.buttonSubscribe.Size = new System.Drawing.Size(101, 28);
            this.buttonSubscribe.TabIndex = 0;
            this.buttonSubscribe.Text = "Subscribe";
            this.buttonSubscribe.UseVisualStyleBackColor = false;
            this.buttonSubscribe.Click += new System.EventHandler(this.buttonSubscribe_Click);
            // 
            // buttonAttend
            // 
            this.buttonAttend.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.buttonAttend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonAttend.Enabled = false;
            this.buttonAttend.ForeColor = System.Drawing.Color.White;
            this.buttonAttend.Location = new System.Drawing.Point(0, 0);
            this.buttonAttend.Name = "buttonAttend";
            this.buttonAttend.Size = new System.Drawing.Size(101, 31);
            this.buttonAttend.TabIndex = 0;
            this.buttonAttend.Text = "Attend";
            this.buttonAttend.UseVisualStyleBackColor = false;
            this.buttonAttend.Click += new System.EventHandler(this.buttonAttend_Click);
            // 
            // splitContainerTime
            // 
            this.splitContainerTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerTime.IsSplitterFixed = true;
            this.splitContainerTime.Location = new System.Drawing.Point(0, 0);
            this.splitContainerTime.Name = "splitContainerTime";
            // 
            // splitContainerTime.Panel1
            // 
            this.splitContainerTime.Panel1.Controls.Add(this.labelTime);
            // 
            // splitContainerTime.Panel2
            // 
            this.splitContainerTime.Panel2.Controls.Add(this.splitContainerLogUpdate);
            this.splitContainerTime.Size = new System.Drawing.Size(163, 60);
            this.splitContainerTime.SplitterDistance = 60;
            this.splitContainerTime.SplitterWidth = 1;
            this.splitContainerTime.TabIndex = 0;
            // 
            // labelTime
            // 
            this.labelTime.BackColor = System.Drawing.Color.White;
            this.labelTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelTime.Location = new System.Drawing.Point(0, 0);
            this.labelTime.Name = "labelTime";
            this.labelTime.Size = new System.Drawing.Size(60, 60);
            this.labelTime.TabIndex = 0;
            this.labelTime.Text = "00:00:00";
            this.labelTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // splitContainerLogUpdate
            // 
            this.splitContainerLogUpdate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerLogUpdate.IsSplitterFixed = true;
            this.splitContainerLogUpdate.Location = new System.Drawing.Point(0, 0);
            this.splitContainerLogUpdate.Name = "splitContainerLogUpdate";
            this.splitContainerLogUpdate.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerLogUpdate.Panel1
            // 
            this.splitContainerLogUpdate.Panel1.Controls.Add(this.buttonLogin);
            // 
            // splitContainerLogUpdate.Panel2
            // 
            this.splitContainerLogUpdate.Panel2.Controls.Add(this.buttonProfile);
            this.splitContainerLogUpdate.Panel2MinSize = 20;
            this.splitContainerLogUpdate.Size = new System.Drawing.Size(102, 60);
            this.splitContainerLogUpdate.SplitterDistance = 28;
            this.splitContainerLogUpdate.SplitterWidth = 1;
            this.splitContainerLogUpdate.TabIndex = 0;
            // 
            // buttonLogin
            // 
            this.buttonLogin.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.buttonLogin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonLogin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonLogin.ForeColor = System.Drawing.Color.White;
            this.buttonLogin.Location = new System.Drawing.Point(0, 0);
            this.buttonLogin.Name = "buttonLogin";
            this.buttonLogin.Size = new System.Drawing.Size(102, 28);
            this.buttonLogin.TabIndex = 0;
            this.buttonLogin.Text = "Login";
            this.buttonLogin.UseVisualStyleBackColor = false;
            this.buttonLogin.Click += new System.EventHandler(this.buttonLogin_Click);
            // 
            // buttonProfile
            // 
            this.buttonProfile.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.buttonProfile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonProfile.Enabled = false;
            this.buttonProfile.ForeColor = System.Drawing.Color.White;
            this.buttonProfile.Location = new System.Drawing.Point(0, 0);
            this.buttonProfile.Name = "buttonProfile";
            this.buttonProfile.Size = new System.Drawing.Size(102, 31);
            this.buttonProfile.TabIndex = 0;
            this.buttonProfile.Text = "User Info";
            this.buttonProfile.UseVisualStyleBackColor = false;
            this.buttonProfile.Click += new System.EventHandler(this.buttonProfile_Click);
            // 
            // splitContainerVideo
            // 
            this.splitContainerVideo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerVideo.IsSplitterFixed = true;
            this.splitContainerVideo.Location = new System.Drawing.Point(0, 0);
            this.splitContainerVideo.Name = "splitContainerVideo";
            // 
            // splitContainerVideo.Panel1
            // 
            this.splitContainerVideo.Panel1.Controls.Add(this.axUMediaPlayer1);
            // 
            // splitContainerVideo.Panel2
            // 
            this.splitContainerVideo.Panel2.Controls.Add(this.splitContainerVideoRight);
            this.splitContainerVideo.Size = new System.Drawing.Size(952, 249);
            this.splitContainerVideo.SplitterDistance = 541;
            this.splitContainerVideo.SplitterWidth = 1;
            this.splitContainerVideo.TabIndex = 0;
            // 
            // axUMediaPlayer1
            // 
            this.axUMediaPlayer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axUMediaPlayer1.Enabled = true;
            this.axUMediaPlayer1.Location = new System.Drawing.Point(0, 0);
            this.axUMediaPlayer1.Name = "axUMediaPlayer1";
            this.axUMediaPlayer1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axUMediaPlayer1.OcxState")));
            this.axUMediaPlayer1.Size = new System.Drawing.Size(541, 249);
            this.axUMediaPlayer1.TabIndex = 0;
            this.axUMediaPlayer1.OnError += new AxUMediaControlLib._IUMediaPlayerEvents_OnErrorEventHandler(this.axUMediaPlayer1_OnError);
            this.axUMediaPlayer1.OnStart += new System.EventHandler(this.axUMediaPlayer1_OnStart);
            // 
            // splitContainerVideoRight
            // 
            this.splitContainerVideoRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerVideoRight.IsSplitterFixed = true;
            this.splitContainerVideoRight.Location = new System.Drawing.Point(0, 0);
            this.splitContainerVideoRight.Name = "splitContainerVideoRight";
            this.splitContainerVideoRight.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerVideoRight.Panel1
            // 
            this.splitContainerVideoRight.Panel1.Controls.Add(this.axUMediaPlayer2);
            // 
            // splitContainerVideoRight.Panel2
            // 
            this.splitContainerVideoRight.Panel2.Controls.Add(this.axUMediaPlayer3);
            this.splitContainerVideoRight.Size = new System.Drawing.Size(410, 249);
            this.splitContainerVideoRight.SplitterDistance = 115;
            this.splitContainerVideoRight.SplitterWidth = 1;
            this.splitContainerVideoRight.TabIndex = 0;
            // 
            // axUMediaPlayer2
            // 
            this.axUMediaPlayer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axUMediaPlayer2.Enabled = true;
            this.axUMediaPlayer2.Location = new System.Drawing.Point(0, 0);
            this.axUMediaPlayer2.Name = "axUMediaPlayer2";
            this.axUMediaPlayer2.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axUMediaPlayer2.OcxState")));
            this.axUMediaPlayer2.Size = new System.Drawing.Size(410, 115);
            this.axUMediaPlayer2.TabIndex = 0;
            this.axUMediaPlayer2.OnError += new AxUMediaControlLib._IUMediaPlayerEvents_OnErrorEventHandler(this.axUMediaPlayer2_OnError);
            this.axUMediaPlayer2.OnStart += new System.EventHandler(this.axUMediaPlayer2_OnStart);
            // 
            // axUMediaPlayer3
            // 
            this.axUMediaPlayer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axUMediaPlayer3.Enabled = true;
            this.axUMediaPlayer3.Location = new System.Drawing.Point(0, 0);
            this.axUMediaPlayer3.Name = "axUMediaPlayer3";
            this.axUMediaPlayer3.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axUMediaPlayer3.OcxState")));
            this.axUMediaPlayer3.Size = new System.Drawing.Size(410, 133);
            this.axUMediaPlayer3.TabIndex = 0;
            this.axUMediaPlayer3.OnError += new AxUMediaControlLib._IUMediaPlayerEvents_OnErrorEventHandler(this.axUMediaPlayer3_OnError);
            this.axUMediaPlayer3.OnStart += new System.EventHandler(this.axUMediaPlayer3_OnStart);
            // 
            // splitContainerText
            // 
            this.splitContainerText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerText.Location = new System.Drawing.Point(0, 0);
            this.splitContainerText.Name = "splitContainerText";
            this.splitContainerText.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerText.Panel1
            // 
            this.splitContainerText.Panel1.Controls.Add(this.splitContainerLectureText);
            // 
            // splitContainerText.Panel2
            // 
            this.splitContainerText.Panel2.Controls.Add(this.splitContainerNotepad);
            this.splitContainerText.Size = new System.Drawing.Size(952, 358);
            this.splitContainerText.SplitterDistance = 270;
            this.splitContainerText.SplitterWidth = 1;
            this.splitContainerText.TabIndex = 0;
            // 
            // splitContainerLectureText
            // 
            this.splitContainerLectureText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerLectureText.Location = new System.Drawing.Point(0, 0);
            this.splitContainerLectureText.Name = "splitContainerLectureText";
            // 
            // splitContainerLectureText.Panel1
            // 
            this.splitContainerLectureText.Panel1.Controls.Add(this.splitContainerStudentsList);
            // 
            // splitContainerLectureText.Panel2
            // 
            this.splitContainerLectureText.Panel2.Controls.Add(this.splitContainerInput);
            this.splitContainerLectureText.Size = new System.Drawing.Size(952, 270);
            this.splitContainerLectureText.SplitterDistance = 164;
            this.splitContainerLectureText.SplitterWidth = 1;
            this.splitContainerLectureText.TabIndex = 0;
            // 
            // splitContainerStudentsList
            // 
            this.splitContainerStudentsList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerStudentsList.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerStudentsList.Location = new System.Drawing.Point(0, 0);
            this.splitContainerStudentsList.Name = "splitContainerStudentsList";
            this.splitContainerStudentsList.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerStudentsList.Panel1
            // 
            this.splitContainerStudentsList.Panel1.Controls.Add(this.labelStCounter);
            this.splitContainerStudentsList.Panel1.Controls.Add(this.labelStudentsList);
            // 
            // splitContainerStudentsList.Panel2
            // 
            this.splitContainerStudentsList.Panel2.Controls.Add(this.listBoxStudentsList);
            this.splitContainerStudentsList.Size = new System.Drawing.Size(164, 270);
            this.splitContainerStudentsList.SplitterDistance = 25;
            this.splitContainerStudentsList.SplitterWidth = 1;
            this.splitContainerStudentsList.TabIndex = 0;
            // 
            // labelStCounter
            // 
            this.labelStCounter.AutoSize = true;
            this.labelStCounter.Location = new System.Drawing.Point(124, 2);
            this.labelStCounter.Name = "labelStCounter";
            this.labelStCounter.Size = new System.Drawing.Size(0, 13);
            this.labelStCounter.TabIndex = 1;
            // 
            // labelStudentsList
            // 
            this.labelStudentsList.AutoSize = true;
            this.labelStudentsList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStudentsList.Location = new System.Drawing.Point(3, 2);
            this.labelStudentsList.Name = "labelStudentsList";
            this.labelStudentsList.Size = new System.Drawing.Size(57, 13);
            this.labelStudentsList.TabIndex = 0;
            this.labelStudentsList.Text = "Students";
            // 
            // listBoxStudentsList
            // 
            this.listBoxStudentsList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxStudentsList.FormattingEnabled = true;
            this.listBoxStudentsList.IntegralHeight = false;
            this.listBoxStudentsList.Location = new System.Drawing.Point(0, 0);
            this.listBoxStudentsList.Name = "listBoxStudentsList";
            this.listBoxStudentsList.Size = new System.Drawing.Size(164, 244);
            this.listBoxStudentsList.TabIndex = 0;
            // 
            // splitContainerInput
            // 
            this.splitContainerInput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerInput.IsSplitterFixed = true;
            this.splitContainerInput.Location = new System.Drawing.Point(0, 0);
            this.splitContainerInput.Name = "splitContainerInput";
            // 
            // splitContainerInput.Panel1
            // 
            this.splitContainerInput.Panel1.Controls.Add(this.splitContainerToFrom);
            // 
            // splitContainerInput.Panel2
            // 
            this.splitContainerInput.Panel2.Controls.Add(this.splitContainerQuestions);
            this.splitContainerInput.Size = new System.Drawing.Size(787, 270);
            this.splitContainerInput.SplitterDistance = 376;
            this.splitContainerInput.SplitterWidth = 1;
            this.splitContainerInput.TabIndex = 0;
            // 
            // splitContainerToFrom
            // 
            this.splitContainerToFrom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerToFrom.IsSplitterFixed = true;
            this.splitContainerToFrom.Location = new System.Drawing.Point(0, 0);
            this.splitContainerToFrom.Name = "splitContainerToFrom";
            this.splitContainerToFrom.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerToFrom.Panel1
            // 
            this.splitContainerToFrom.Panel1.Controls.Add(this.splitContainerTypeQuestion);
            // 
            // splitContainerToFrom.Panel2
            // 
            this.splitContainerToFrom.Panel2.Controls.Add(this.splitContainerStudQuestions);
            this.splitContainerToFrom.Size = new System.Drawing.Size(376, 270);
            this.splitContainerToFrom.SplitterDistance = 91;
            this.splitContainerToFrom.SplitterWidth = 1;
            this.splitContainerToFrom.TabIndex = 0;
            // 
            // splitContainerTypeQuestion
            // 
            this.splitContainerTypeQuestion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerTypeQuestion.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerTypeQuestion.IsSplitterFixed = true;
            this.splitContainerTypeQuestion.Location = new System.Drawing.Point(0, 0);
            this.splitContainerTypeQuestion.Name = "splitContainerTypeQuestion";
            this.splitContainerTypeQuestion.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerTypeQuestion.Panel1
            // 
            this.splitContainerTypeQuestion.Panel1.Controls.Add(this.labelTypeQuestion);
            // 
            // splitContainerTypeQuestion.Panel2
            // 
            this.splitContainerTypeQuestion.Panel2.Controls.Add(this.richTextBoxQuestion);
            this.splitContainerTypeQuestion.Size = new System.Drawing.Size(376, 91);
            this.splitContainerTypeQuestion.SplitterDistance = 25;
            this.splitContainerTypeQuestion.SplitterWidth = 1;
            this.splitContainerTypeQuestion.TabIndex = 0;
            // 
            // labelTypeQuestion
            // 
            this.labelTypeQuestion.AutoSize = true;
            this.labelTypeQuestion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTypeQuestion.Location = new System.Drawing.Point(3, 2);
            this.labelTypeQuestion.Name = "labelTypeQuestion";
            this.labelTypeQuestion.Size = new System.Drawing.Size(119, 13);
            this.labelTypeQuestion.TabIndex = 0;
            this.labelTypeQuestion.Text = "Type Your Question";
            // 
            // richTextBoxQuestion
            // 
            this.richTextBoxQuestion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxQuestion.Location = new System.Drawing.Point(0, 0);
            this.richTextBoxQuestion.MaxLength = 290;
            this.richTextBoxQuestion.Name = "richTextBoxQuestion";
            this.richTextBoxQuestion.Size = new System.Drawing.Size(376, 65);
            this.richTextBoxQuestion.TabIndex = 0;
            this.richTextBoxQuestion.Text = "";
            this.richTextBoxQuestion.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.richTextBoxQuestion_KeyPress);
            // 
            // splitContainerStudQuestions
            // 
            this.splitContainerStudQuestions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerStudQuestions.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerStudQuestions.IsSplitterFixed = true;
            this.splitContainerStudQuestions.Location = new System.Drawing.Point(0, 0);
            this.splitContainerStudQuestions.Name = "splitContainerStudQuestions";
            this.splitContainerStudQuestions.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerStudQuestions.Panel1
            // 
            this.splitContainerStudQuestions.Panel1.Controls.Add(this.labelStudentsQuestions);
            // 
            // splitContainerStudQuestions.Panel2
            // 
            this.splitContainerStudQuestions.Panel2.Controls.Add(this.listBoxStudentsQuestions);
            this.splitContainerStudQuestions.Size = new System.Drawing.Size(376, 178);
            this.splitContainerStudQuestions.SplitterDistance = 25;
            this.splitContainerStudQuestions.SplitterWidth = 1;
            this.splitContainerStudQuestions.TabIndex = 0;
            // 
            // labelStudentsQuestions
            // 
            this.labelStudentsQuestions.AutoSize = true;
            this.labelStudentsQuestions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStudentsQuestions.Location = new System.Drawing.Point(3, 2);
            this.labelStudentsQuestions.Name = "labelStudentsQuestions";
            this.labelStudentsQuestions.Size = new System.Drawing.Size(117, 13);
            this.labelStudentsQuestions.TabIndex = 0;
            this.labelStudentsQuestions.Text = "Students Questions";
            // 
            // listBoxStudentsQuestions
            // 
            this.listBoxStudentsQuestions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxStudentsQuestions.FormattingEnabled = true;
            this.listBoxStudentsQuestions.HorizontalScrollbar = true;
            this.listBoxStudentsQuestions.IntegralHeight = false;
            this.listBoxStudentsQuestions.Location = new System.Drawing.Point(0, 0);
            this.listBoxStudentsQuestions.Name = "listBoxStudentsQuestions";
            this.listBoxStudentsQuestions.Size = new System.Drawing.Size(376, 152);
            this.listBoxStudentsQuestions.TabIndex = 0;
            this.listBoxStudentsQuestions.SelectedIndexChanged += new System.EventHandler(this.listBoxStudentsQuestions_SelectedIndexChanged);
            // 
            // splitContainerQuestions
            // 
            this.splitContainerQuestions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerQuestions.IsSplitterFixed = true;
            this.splitContainerQuestions.Location = new System.Drawing.Point(0, 0);
            this.splitContainerQuestions.Name = "splitContainerQuestions";
            this.splitContainerQuestions.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerQuestions.Panel1
            // 
            this.splitContainerQuestions.Panel1.Controls.Add(this.splitContainerFeel);
            // 
            // splitContainerQuestions.Panel2
            // 
            this.splitContainerQuestions.Panel2.Controls.Add(this.splitContainerLecQuestions);
            this.splitContainerQuestions.Size = new System.Drawing.Size(410, 270);
            this.splitContainerQuestions.SplitterDistance = 91;
            this.splitContainerQuestions.SplitterWidth = 1;
            this.splitContainerQuestions.TabIndex = 0;
            // 
            // splitContainerFeel
            // 
            this.splitContainerFeel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerFeel.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerFeel.IsSplitterFixed = true;
            this.splitContainerFeel.Location = new System.Drawing.Point(0, 0);
            this.splitContainerFeel.Name = "splitContainerFeel";
            this.splitContainerFeel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerFeel.Panel1
            // 
            this.splitContainerFeel.Panel1.Controls.Add(this.labelFeeling);
            // 
            // splitContainerFeel.Panel2
            // 
            this.splitContainerFeel.Panel2.Controls.Add(this.splitContainerFeelCont);
            this.splitContainerFeel.Size = new System.Drawing.Size(410, 91);
            this.splitContainerFeel.SplitterDistance = 25;
            this.splitContainerFeel.SplitterWidth = 1;
            this.splitContainerFeel.TabIndex = 0;
            // 
            // labelFeeling
            // 
            this.labelFeeling.AutoSize = true;
            this.labelFeeling.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelFeeling.Location = new System.Drawing.Point(5, 2);
            this.labelFeeling.Name = "labelFeeling";
            this.labelFeeling.Size = new System.Drawing.Size(113, 13);
            this.labelFeeling.TabIndex = 0;
            this.labelFeeling.Text = "How Do You Feel?";
            // 
            // splitContainerFeelCont
            // 
            this.splitContainerFeelCont.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerFeelCont.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerFeelCont.IsSplitterFixed = true;
            this.splitContainerFeelCont.Location = new System.Drawing.Point(0, 0);
            this.splitContainerFeelCont.Name = "splitContainerFeelCont";
            this.splitContainerFeelCont.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerFeelCont.Panel1
            // 
            this.splitContainerFeelCont.Panel1.Controls.Add(this.splitContainerFeelButtons);
            this.splitContainerFeelCont.Panel1MinSize = 3;
            this.splitContainerFeelCont.Panel2MinSize = 3;
            this.splitContainerFeelCont.Size = new System.Drawing.Size(410, 65);
            this.splitContainerFeelCont.SplitterDistance = 30;
            this.splitContainerFeelCont.SplitterWidth = 1;
            this.splitContainerFeelCont.TabIndex = 0;
            // 
            // splitContainerFeelButtons
            // 
            this.splitContainerFeelButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerFeelButtons.IsSplitterFixed = true;
            this.splitContainerFeelButtons.Location = new System.Drawing.Point(0, 0);
            this.splitContainerFeelButtons.Name = "splitContainerFeelButtons";
            // 
            // splitContainerFeelButtons.Panel1
            // 
            this.splitContainerFeelButtons.Panel1.Controls.Add(this.buttonGood);
            this.splitContainerFeelButtons.Panel1MinSize = 30;
            // 
            // splitContainerFeelButtons.Panel2
            // 
            this.splitContainerFeelButtons.Panel2.Controls.Add(this.buttonBad);
            this.splitContainerFeelButtons.Panel2MinSize = 30;
            this.splitContainerFeelButtons.Size = new System.Drawing.Size(410, 30);
            this.splitContainerFeelButtons.SplitterDistance = 205;
            this.splitContainerFeelButtons.SplitterWidth = 1;
            this.splitContainerFeelButtons.TabIndex = 0;
            // 
            // buttonGood
            // 
            this.buttonGood.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.buttonGood.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonGood.BackgroundImage")));
            this.buttonGood.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonGood.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonGood.Enabled = false;
            this.buttonGood.ForeColor = System.Drawing.Color.White;
            this.buttonGood.Location = new System.Drawing.Point(0, 0);
            this.buttonGood.Name = "buttonGood";
            this.buttonGood.Size = new System.Drawing.Size(205, 30);
            this.buttonGood.TabIndex = 0;
            this.buttonGood.UseVisualStyleBackColor = false;
            this.buttonGood.Click += new System.EventHandler(this.buttonGood_Click);
            // 
            // buttonBad
            // 
            this.buttonBad.BackColor = System.Drawing.Color.Gray;
            this.buttonBad.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonBad.BackgroundImage")));
            this.buttonBad.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonBad.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonBad.Enabled = false;
            this.buttonBad.ForeColor = System.Drawing.Color.White;
            this.buttonBad.Location = new System.Drawing.Point(0, 0);
            this.buttonBad.Name = "buttonBad";
            this.buttonBad.Size = new System.Drawing.Size(204, 30);
            this.buttonBad.TabIndex = 0;
            this.buttonBad.UseVisualStyleBackColor = false;
            this.buttonBad.Click += new System.EventHandler(this.buttonBad_Click);
            // 
            // splitContainerLecQuestions
            // 
            this.splitContainerLecQuestions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerLecQuestions.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerLecQuestions.IsSplitterFixed = true;
            this.splitContainerLecQuestions.Location = new System.Drawing.Point(0, 0);
            this.splitContainerLecQuestions.Name = "splitContainerLecQuestions";
            this.splitContainerLecQuestions.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerLecQuestions.Panel1
            // 
            this.splitContainerLecQuestions.Panel1.Controls.Add(this.labelLecturerQuestions);
            // 
            // splitContainerLecQuestions.Panel2
            // 
            this.splitContainerLecQuestions.Panel2.Controls.Add(this.listBoxLecturerQuestions);
            this.splitContainerLecQuestions.Size = new System.Drawing.Size(410, 178);
            this.splitContainerLecQuestions.SplitterDistance = 25;
            this.splitContainerLecQuestions.SplitterWidth = 1;
            this.splitContainerLecQuestions.TabIndex = 0;
            // 
            // labelLecturerQuestions
            // 
            this.labelLecturerQuestions.AutoSize = true;
            this.labelLecturerQuestions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLecturerQuestions.Location = new System.Drawing.Point(5, 0);
            this.labelLecturerQuestions.Name = "labelLecturerQuestions";
            this.labelLecturerQuestions.Size = new System.Drawing.Size(114, 13);
            this.labelLecturerQuestions.TabIndex = 0;
            this.labelLecturerQuestions.Text = "Lecturer Questions";
            // 
            // listBoxLecturerQuestions
            // 
            this.listBoxLecturerQuestions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxLecturerQuestions.FormattingEnabled = true;
            this.listBoxLecturerQuestions.HorizontalScrollbar = true;
            this.listBoxLecturerQuestions.IntegralHeight = false;
            this.listBoxLecturerQuestions.Location = new System.Drawing.Point(0, 0);
            this.listBoxLecturerQuestions.Name = "listBoxLecturerQuestions";
            this.listBoxLecturerQuestions.Size = new System.Drawing.Size(410, 152);
            this.listBoxLecturerQuestions.TabIndex = 0;
            this.listBoxLecturerQuestions.SelectedIndexChanged += new System.EventHandler(this.listBoxLecturerQuestions_SelectedIndexChanged);
            // 
            // splitContainerNotepad
            // 
            this.splitContainerNotepad.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerNotepad.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerNotepad.IsSplitterFixed = true;
            this.splitContainerNotepad.Location = new System.Drawing.Point(0, 0);
            this.splitContainerNotepad.Name = "splitContainerNotepad";
            this.splitContainerNotepad.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerNotepad.Panel1
            // 
            this.splitContainerNotepad.Panel1.Controls.Add(this.labelNotepad);
            // 
            // splitContainerNotepad.Panel2
            // 
            this.splitContainerNotepad.Panel2.Controls.Add(this.richTextBoxNotepad);
            this.splitContainerNotepad.Size = new System.Drawing.Size(952, 87);
            this.splitContainerNotepad.SplitterDistance = 25;
            this.splitContainerNotepad.SplitterWidth = 1;
            this.splitContainerNotepad.TabIndex = 0;
            // 
            // labelNotepad
            // 
            this.labelNotepad.AutoSize = true;
            this.labelNotepad.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelNotepad.Location = new System.Drawing.Point(6, 4);
            this.labelNotepad.Name = "labelNotepad";
            this.labelNotepad.Size = new System.Drawing.Size(55, 13);
            this.labelNotepad.TabIndex = 0;
            this.labelNotepad.Text = "Notepad";
            // 
            // richTextBoxNotepad
            // 
            this.richTextBoxNotepad.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBoxNotepad.Location = new System.Drawing.Point(0, 0);
            this.richTextBoxNotepad.Name = "richTextBoxNotepad";
            this.richTextBoxNotepad.Size = new System.Drawing.Size(952, 61);
            this.richTextBoxNotepad.TabIndex = 0;
            this.richTextBoxNotepad.Text = "";
            // 
            // timerMain
            // 
            this.timerMain.Interval = 500;
            this.timerMain.Tick += new System.EventHandler(this.timerMain_Tick);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(952, 693);
            this.Controls.Add(this.splitContainerMain);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(960, 720);
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ELecture Console";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            this.splitContainerMain.ResumeLayout(false);
            this.splitContainerTop.Panel1.ResumeLayout(false);
            this.splitContainerTop.Panel2.ResumeLayout(false);
            this.splitContainerTop.ResumeLayout(false);
            this.splitContainerInfo.Panel1.ResumeLayout(false);
            this.splitContainerInfo.Panel2.ResumeLayout(false);
            this.splitContainerInfo.ResumeLayout(false);
            this.splitContainerLecInfo.Panel1.ResumeLayout(false);
            this.splitContainerLecInfo.Panel2.ResumeLayout(false);
            this.splitContainerLecInfo.ResumeLayout(false);
            this.splitContainerAVLectures.Panel1.ResumeLayout(false);
            this.splitContainerAVLectures.Panel2.ResumeLayout(false);
            this.splitContainerAVLectures.ResumeLayout(false);
            this.splitContainerLecCommands.Panel1.ResumeLayout(false);
            this.splitContainerLecCommands.Panel2.ResumeLayout(false);
            this.splitContainerLecCommands.ResumeLayout(false);
            this.splitContainerTime.Panel1.ResumeLayout(false);
            this.splitContainerTime.Panel2.ResumeLayout(false);
            this.splitContainerTime.ResumeLayout(false);
            this.splitContainerLogUpdate.Panel1.ResumeLayout(false);
            this.splitContainerLogUpdate.Panel2.ResumeLayout(false);
            this.splitContainerLogUpdate.ResumeLayout(false);
            this.splitContainerVideo.Panel1.ResumeLayout(false);
            this.splitContainerVideo.Panel2.ResumeLayout(false);
            this.splitContainerVideo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.axUMediaPlayer1)).EndInit();
            this.splitContainerVideoRight.Panel1.ResumeLayout(false);
            this.splitContainerVideoRight.Panel2.ResumeLayout(false);
            this.splitContainerVideoRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.axUMediaPlayer2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.axUMediaPlayer3)).EndInit();
            this.splitContainerText.Panel1.ResumeLayout(false);
            this.splitContainerText.Panel2.ResumeLayout(false);
            this.splitContainerText.ResumeLayout(false);
            this.splitContainerLectureText.Panel1.ResumeLayout(false);
            this.splitContainerLectureText.Panel2.ResumeLayout(false);
            this.splitContainerLectureText.ResumeLayout(false);
            this.splitContainerStudentsList.Panel1.ResumeLayout(false);
            this.splitContainerStudentsList.Panel1.PerformLayout();
            this.splitContainerStudentsList.Panel2.ResumeLayout(false);
            this.splitContainerStudentsList.ResumeLayout(false);
            this.splitContainerInput.Panel1.ResumeLayout(false);
            this.splitContainerInput.Panel2.ResumeLayout(false);
            this.splitContainerInput.ResumeLayout(false);
            this.splitContainerToFrom.Panel1.ResumeLayout(false);
            this.splitContainerToFrom.Panel2.ResumeLayout(false);
            this.splitContainerToFrom.ResumeLayout(false);
            this.splitContainerTypeQuestion.Panel1.ResumeLayout(false);
            this.splitContainerTypeQuestion.Panel1.PerformLayout();
            this.splitContainerTypeQuestion.Panel2.ResumeLayout(false);
            this.splitContainerTypeQuestion.ResumeLayout(false);
            this.splitContainerStudQuestions.Panel1.ResumeLayout(false);
            this.splitContainerStudQuestions.Panel1.PerformLayout();
            this.splitContainerStudQuestions.Panel2.ResumeLayout(false);
            this.splitContainerStudQuestions.ResumeLayout(false);
            this.splitContainerQuestions.Panel1.ResumeLayout(false);
            this.splitContainerQuestions.Panel2.ResumeLayout(false);
            this.splitContainerQuestions.ResumeLayout(false);
            this.splitContainerFeel.Panel1.ResumeLayout(false);
            this.splitContainerFeel.Panel1.PerformLayout();
            this.splitContainerFeel.Panel2.ResumeLayout(false);
            this.splitContainerFeel.ResumeLayout(false);
            this.splitContainerFeelCont.Panel1.ResumeLayout(false);
            this.splitContainerFeelCont.ResumeLayout(false);
            this.splitContainerFeelButtons.Panel1.ResumeLayout(false);
            this.splitContainerFeelButtons.Panel2.ResumeLayout(false);
            this.splitContainerFeelButtons.ResumeLayout(false);
            this.splitContainerLecQuestions.Panel1.ResumeLayout(false);
            this.splitContainerLecQuestions.Panel1.PerformLayout();
            this.splitContainerLecQuestions.Panel2.ResumeLayout(false);
            this.splitContainerLecQuestions.ResumeLayout(false);
            this.splitContainerNotepad.Panel1.ResumeLayout(false);
            this.splitContainerNotepad.Panel1.PerformLayout();
            this.splitContainerNotepad.Panel2.ResumeLayout(false);
            this.splitContainerNotepad.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
