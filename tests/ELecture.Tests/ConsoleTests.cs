/*
 * These are xUnit tests that drive the real console form against a fresh harness server and
 * database for each test, and read the results from the form's fields, the message log, the
 * database and the registry. ConsoleHarness stands in for modal dialogs and message boxes. A test
 * puts a delegate under a dialog's name in m_Dialogs to fill in and submit that dialog, and each
 * message shown is added to m_Messages. The lecture's other party is a TestClient logged straight
 * into the server. State changes arrive asynchronously, so the tests poll them with WaitFor
 * instead of asserting them at once.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ELectureCommon;
using ELectureConsole;
using Microsoft.Win32;
using MySqlConnector;
using Xunit;

namespace ELecture.Tests
{
    /// <summary>
    /// The console's jobs against the server; the other party of a lecture is a plain client.
    /// </summary>
    [Collection("Registry")]
    public class ConsoleTests : IDisposable
    {
        /// <summary>
        /// Separator between the fields of a protocol message, used below to build the exact
        /// payloads the other party must receive.
        /// </summary>
        const string S = Constants.MessageFieldsSeparatorString;
        /// <summary>
        /// Each test gets its own server, because xUnit creates a new instance of the class for
        /// every test. The console is built in the constructor because it needs this server's port.
        /// </summary>
        ServerHarness m_Server = new ServerHarness();
        ConsoleHarness m_Console;

        public ConsoleTests()
        {
            m_Console = new ConsoleHarness(m_Server.m_nPort);
        }

        public void Dispose()
        {
            // The console is disposed before the server it is connected to.
            m_Console.Dispose();
            m_Server.Dispose();
        }

        string Title(string sLecturer)
        {
            // Builds the title shown in the lecture list. AddUser puts m_sPrefix in front of the
            // name, so for "lect" this gives "Lecture of " plus the prefix plus "lect", which is
            // the key RowStatus and ClickOnLecture look up.
            return "Lecture of " + m_Server.m_sPrefix + sLecturer;
        }

        [Fact]
        public void StartsAndSwitchesLanguage()
        {
            Assert.True(m_Console.m_Form.m_bInitOK);
            // The menu item is private to the form, so the test reaches it by reflection. Items 0
            // and 1 are expected to be English and German, in that order.
            ToolStripMenuItem language = (ToolStripMenuItem)WindowHarness.Field(m_Console.m_Form, "languageToolStripMenuItem");
            Assert.Equal(new string[] { "English", "Deutsch" }, new string[] { language.DropDownItems[0].Text, language.DropDownItems[1].Text });
            // Clicking the second item is expected to relabel the form at once, without a restart,
            // which the two checks below confirm.
            WindowHarness.Call(m_Console.m_Form, "ToolStripMenuItem_Click", language.DropDownItems[1], EventArgs.Empty);
            Assert.Equal("Anmelden", ((Button)WindowHarness.Field(m_Console.m_Form, "buttonLogin")).Text);
            Assert.Equal("Sprache", language.Text);
        }

        [Fact]
        public void StudentLogsInSubscribesAndUnsubscribes()
        {
            // The lecturer's username comes from AddUser. The arguments -1, -1 and 1 are passed to
            // AddLecture as they stand.
            m_Server.AddLecture(m_Server.AddUser("lect", "pw", "L"), -1, -1, 1);
            // Runs the server's timer handler once, directly, so the test does not have to wait
            // for the timer to fire after the lecture is added.
            m_Server.Invoke("OnTimer", new object[] { null, null });
            m_Console.Login(m_Server.AddUser("stud", "pw", "S"), "pw");
            Assert.Equal(ConnectionState.LoggedIn, m_Console.m_Form.m_State);
            Assert.False(m_Console.m_Form.m_bLecturer);
            Assert.Equal("Firststud", m_Console.m_Form.m_sFirstname);

            // The row status changes only after the server's list reaches the console, so it is
            // polled. The second click on the subscribe button undoes the first, bringing the
            // status back.
            m_Console.WaitFor(() => m_Console.RowStatus(Title("lect")) == "Can Subscribe Now");
            m_Console.ClickOnLecture(Title("lect"), "buttonSubscribe_Click");
            m_Console.WaitFor(() => m_Console.RowStatus(Title("lect")) == "Subscribed");
            m_Console.ClickOnLecture(Title("lect"), "buttonSubscribe_Click");
            m_Console.WaitFor(() => m_Console.RowStatus(Title("lect")) == "Can Subscribe Now");
        }

        [Fact]
        public void LoginIsRefusedForAWrongPasswordAndWithTheServerDown()
        {
            Form login = null;
            // The login dialog is modal. Closing it when the error message appears lets the click
            // on the main form return, so the assertions can run.
            m_Console.m_OnMessage = delegate { login.Close(); };
            m_Console.m_Dialogs["MainLogin"] = delegate (Form dlg)
            {
                login = dlg;
                WindowHarness.SetText(dlg, "textBoxUsername", m_Server.AddUser("stud", "pw", "S"));
                WindowHarness.SetText(dlg, "textBoxPassword", "wrong");
                WindowHarness.Click(dlg, "buttonLogin_Click");
            };
            // This click opens the login dialog, and the MainLogin delegate above then submits it.
            WindowHarness.Click(m_Console.m_Form, "buttonLogin_Click");
            Assert.Equal("Incorrect credentials", m_Console.m_Messages[0]);
            Assert.NotEqual(ConnectionState.LoggedIn, m_Console.m_Form.m_State);

            // Drops the current connection first, so that the next login has to open a new one.
            m_Console.m_Form.Stop();
            // Moves the port away from the harness server's port, so the connect fails as the
            // assertions below expect. The message is the second entry because the first came from
            // the wrong password.
            m_Console.m_Form.m_nServerPort = m_Server.m_nPort + 5000;
            m_Console.m_Dialogs["MainLogin"] = delegate (Form dlg)
            {
                login = dlg;
                WindowHarness.SetText(dlg, "textBoxUsername", "someone");
                WindowHarness.SetText(dlg, "textBoxPassword", "pw");
                WindowHarness.Click(dlg, "buttonLogin_Click");
            };
            WindowHarness.Click(m_Console.m_Form, "buttonLogin_Click");
            Assert.Equal("Connection to ELecture Server could not be established", m_Console.m_Messages[1]);
            Assert.Equal(ConnectionState.NotConnected, m_Console.m_Form.m_State);
        }

        [Fact]
        public void RegisterMakesTheAccountAndLogsIn()
        {
            string sUser = m_Server.m_sPrefix + "new";
            m_Console.m_Dialogs["MainLogin"] = delegate (Form dlg)
            {
                ((CheckBox)WindowHarness.Field(dlg, "checkBoxRegister")).Checked = true;
                WindowHarness.SetText(dlg, "textBoxUsername", sUser);
                WindowHarness.SetText(dlg, "textBoxPassword", "pw");
                WindowHarness.SetText(dlg, "textBoxFirstname", "Ann");
                WindowHarness.SetText(dlg, "textBoxLastname", "Lee");
                WindowHarness.SetText(dlg, "textBoxEmail", "ann@example.org");
                WindowHarness.SetText(dlg, "textBoxSecretWord", "word");
                WindowHarness.SetText(dlg, "textBoxInfo", "about");
                WindowHarness.Click(dlg, "buttonLogin_Click");
            };
            // Success is expected to leave the console logged in as the new user. The account must
            // be stored with user type S, which the database query checks.
            WindowHarness.Click(m_Console.m_Form, "buttonLogin_Click");
            Assert.Equal(ConnectionState.LoggedIn, m_Console.m_Form.m_State);
            Assert.Equal("Ann", m_Console.m_Form.m_sFirstname);
            Assert.Equal("S", ServerHarness.Sql("SELECT Usertype FROM Users WHERE Username = @p", sUser));
        }

        [Fact]
        public void ForgotPasswordShowsThePassword()
        {
            string sUser = m_Server.AddUser("stud", "my pw", "S");
            string sShown = null;
            m_Console.m_Dialogs["MainLogin"] = delegate (Form dlg)
            {
                WindowHarness.SetText(dlg, "textBoxUsername", sUser);
                WindowHarness.Click(dlg, "buttonForgot_Click");
                dlg.Close();
            };
            m_Console.m_Dialogs["ForgotPassword"] = delegate (Form dlg)
            {
                WindowHarness.SetText(dlg, "textBoxSecretWord", "wrong");
                WindowHarness.Click(dlg, "buttonForgot_Click");
                // The wrong secret word must produce exactly one message before the retry starts.
                m_Console.WaitFor(() => m_Console.m_Messages.Count == 1);
                // The retry goes over the same connection; while the locked Users table holds
                // its answer back, the first answer is not shown again.
                using (MySqlConnection conn = ServerHarness.OpenDatabase())
                {
                    // A write lock taken on a separate connection blocks the server's reads of
                    // Users until UNLOCK, so the reply to the retry is held back for about 1.5
                    // seconds.
                    new MySqlCommand("LOCK TABLES Users WRITE", conn).ExecuteNonQuery();
                    WindowHarness.SetText(dlg, "textBoxSecretWord", "secret");
                    WindowHarness.Click(dlg, "buttonForgot_Click");
                    DateTime held = DateTime.Now.AddSeconds(1.5);
                    m_Console.WaitFor(() => DateTime.Now > held);
                    new MySqlCommand("UNLOCK TABLES", conn).ExecuteNonQuery();
                }
                // The password label only becomes visible once the delayed answer arrives. The
                // final check proves that no second error message was shown in the meantime.
                m_Console.WaitFor(() => ((Label)WindowHarness.Field(dlg, "labelPwd")).Visible);
                sShown = ((Label)WindowHarness.Field(dlg, "labelPwd")).Text;
                dlg.Close();
            };
            WindowHarness.Click(m_Console.m_Form, "buttonLogin_Click");
            Assert.Equal("my pw", sShown);
            // The forgot-password answer is expected to display the stored password as it is,
            // including its space.
            Assert.Equal(new string[] { "Incorrect credentials" }, m_Console.m_Messages);
        }

        /// <summary>
        /// A lecture with two feeds, the screen capture first, started by a plain client.
        /// </summary>
        int LectureWithFeeds(string sLecturer)
        {
            int nLecture = m_Server.AddLecture(sLecturer, -1, -1, 0);
            ServerHarness.Sql("UPDATE Lectures SET Feeds = @p WHERE Lectureid = @p1",
                "192.0.2.1\t1\tcamera\tVideo: Webcam; 320x240\n192.0.2.1\t2\tscreen\tVideo: UScreenCapture; 1024x768\n", nLecture);
            return nLecture;
        }

        /// <summary>
        /// The lecture started by a plain client of its lecturer, and the console logged in as a
        /// subscribed student attending it.
        /// </summary>
        TestClient AttendAsStudent(int nLecture, out string sStudent)
        {
            sStudent = m_Server.AddUser("stud", "pw", "S");
            ServerHarness.Sql("INSERT INTO LectureParticipants (Username, Lectureid) VALUES (@p, @p1)", sStudent, nLecture);
            TestClient lecturer = m_Server.Login(m_Server.m_sPrefix + "lect", "pw");
            lecturer.Send(MessageType.StartLectureRequest, nLecture.ToString());
            lecturer.Expect(MessageType.StartLectureAnswer);
            m_Console.Login(sStudent, "pw");
            m_Console.WaitFor(() => m_Console.RowStatus(Title("lect")) == "Can Attend Now");
            m_Console.ClickOnLecture(Title("lect"), "buttonAttend_Click");
            m_Console.WaitFor(() => m_Console.m_Form.m_State == ConnectionState.AttendingLecture);
            return lecturer;
        }

        [Fact]
        public void StudentAttendsAsksVotesAndIsToldTheLectureEnded()
        {
            string sStudent;
            TestClient lecturer = AttendAsStudent(LectureWithFeeds(m_Server.AddUser("lect", "pw", "L")), out sStudent);
            Control player1 = (Control)WindowHarness.Field(m_Console.m_Form, "axUMediaPlayer1");
            Control player2 = (Control)WindowHarness.Field(m_Console.m_Form, "axUMediaPlayer2");
            m_Console.WaitFor(() => player1.Text == "127.0.0.1:5119 / screen");
            Assert.Equal("127.0.0.1:5119 / camera", player2.Text);

            RichTextBox question = (RichTextBox)WindowHarness.Field(m_Console.m_Form, "richTextBoxQuestion");
            question.Text = "Why?";
            // A carriage-return key press sends the question. The lecturer receives role,
            // username, the question's label Q1 and its text, joined by S.
            WindowHarness.Call(m_Console.m_Form, "richTextBoxQuestion_KeyPress", question, new KeyPressEventArgs('\r'));
            Assert.Equal("Student" + S + sStudent + S + "Q1" + S + "Why?", lecturer.Expect(MessageType.ForwardQuestion));
            // The lecturer answers question 1. The console lists the answer under the question as
            // "A1" followed by two spaces and the text, at index 1.
            lecturer.Send(MessageType.AddAnswerRequest, "1" + S + "Because.");
            ListBox questions = (ListBox)WindowHarness.Field(m_Console.m_Form, "listBoxStudentsQuestions");
            m_Console.WaitFor(() => questions.Items.Count == 2);
            Assert.Equal("A1  Because.", questions.Items[1]);

            WindowHarness.Click(m_Console.m_Form, "buttonGood_Click");
            ListBox students = (ListBox)WindowHarness.Field(m_Console.m_Form, "listBoxStudentsList");
            // The student's name shows up in the list only after a while, so the wait is given a
            // longer limit of 40. After it, the emotion score must have reached 55.
            m_Console.WaitFor(() => students.Items.Contains(sStudent), 40);
            Assert.Equal(55, m_Console.m_Form.m_nEmotionScore);

            // When the lecturer stops the lecture, the student is returned to LoggedIn, told the
            // lecture ended, and player1 is cleared.
            lecturer.Send(MessageType.StopLectureRequest, "OK");
            m_Console.WaitFor(() => m_Console.m_Form.m_State == ConnectionState.LoggedIn);
            m_Console.WaitFor(() => m_Console.m_Messages.Contains("The lecture has ended"));
            Assert.Equal("", player1.Text);
        }

        [Fact]
        public void LecturerStartsAnswersAndStopsTheLecture()
        {
            string sLecturer = m_Server.AddUser("lect", "pw", "L");
            int nLecture = LectureWithFeeds(sLecturer);
            m_Console.Login(sLecturer, "pw");
            Assert.True(m_Console.m_Form.m_bLecturer);
            m_Console.WaitFor(() => m_Console.RowStatus(Title("lect")) == "Can Start Now");
            // For a lecturer the attend button starts the lecture, as the "Can Start Now" status
            // shows.
            m_Console.ClickOnLecture(Title("lect"), "buttonAttend_Click");
            m_Console.WaitFor(() => m_Console.m_Form.m_State == ConnectionState.AttendingLecture);

            string sStudent = m_Server.AddUser("stud", "pw", "S");
            ServerHarness.Sql("INSERT INTO LectureParticipants (Username, Lectureid) VALUES (@p, @p1)", sStudent, nLecture);
            TestClient student = m_Server.Login(sStudent, "pw");
            student.Send(MessageType.AttendLectureRequest, nLecture.ToString());
            student.Expect(MessageType.AttendLectureAnswer);
            // The student joins and asks through a plain client. Its question appears as the first
            // item in the lecturer's list.
            student.Send(MessageType.AddQuestionRequest, "Why?");

            ListBox questions = (ListBox)WindowHarness.Field(m_Console.m_Form, "listBoxStudentsQuestions");
            m_Console.WaitFor(() => questions.Items.Count == 1);
            string sQuestionShown = null;
            m_Console.m_Dialogs["AnswerDlg"] = delegate (Form dlg)
            {
                sQuestionShown = ((TextBox)WindowHarness.Field(dlg, "textBoxQuestion")).Text;
                WindowHarness.SetText(dlg, "textBoxAnswer", "Because.");
                WindowHarness.Click(dlg, "buttonOK_Click");
            };
            // Selecting a question opens AnswerDlg with the question shown as "Q1 - user - text".
            // The answer goes out as soon as the dialog's OK is clicked, and is added to the list
            // as a second item.
            questions.SelectedIndex = 0;
            Assert.Equal("Lecturer" + S + sLecturer + S + "A1" + S + "Because.", student.Expect(MessageType.ForwardAnswer));
            Assert.Equal("Q1 - " + sStudent + " - Why?", sQuestionShown);
            m_Console.WaitFor(() => questions.Items.Count == 2);

            string sFile = Path.Combine(Path.GetTempPath(), m_Server.m_sPrefix + ".txt");
            // The save dialog is answered with a temporary file named after the run's prefix,
            // which keeps it separate from other runs. The file is read as UTF-16 and deleted
            // before the asserts, so a failed assert leaves no file behind.
            m_Console.m_Dialogs["DialogForm"] = delegate (Form dlg) { WindowHarness.ChooseFile(dlg, sFile); };
            ToolStripMenuItem save = (ToolStripMenuItem)WindowHarness.Field(m_Console.m_Form, "saveLectureConversationsToolStripMenuItem");
            WindowHarness.Call(m_Console.m_Form, "saveLectureConversationsToolStripMenuItem_Click", save, EventArgs.Empty);
            string sSaved = File.ReadAllText(sFile, Encoding.Unicode);
            File.Delete(sFile);
            Assert.Contains("Q1 - " + sStudent + " - Why?", sSaved);
            Assert.Contains("A1  Because.", sSaved);

            // While the lecture is running, this button makes the lecturer leave it. The student
            // is told with the payload "OK", and the lecturer sees no message.
            WindowHarness.Click(m_Console.m_Form, "buttonLogin_Click");
            Assert.Equal("OK", student.Expect(MessageType.LeaveLectureMessage));
            m_Console.WaitFor(() => m_Console.m_Form.m_State == ConnectionState.LoggedIn);
            Assert.Empty(m_Console.m_Messages);
        }

        [Fact]
        public void StudentLeavesTheLectureSilently()
        {
            string sStudent;
            AttendAsStudent(m_Server.AddLecture(m_Server.AddUser("lect", "pw", "L"), -1, -1, 0), out sStudent);

            // A student leaving is expected to be recorded on the server as exactly one
            // StudentLeft event, with nothing shown on the console.
            WindowHarness.Click(m_Console.m_Form, "buttonLogin_Click");
            m_Console.WaitFor(() => m_Console.m_Form.m_State == ConnectionState.LoggedIn);
            Assert.Equal(1L, Convert.ToInt64(ServerHarness.Sql("SELECT count(*) FROM LectureEvents WHERE Username = @p AND Eventtype = @p1", sStudent, LectureEvents.StudentLeft.ToString())));
            Assert.Empty(m_Console.m_Messages);
        }

        [Fact]
        public void UpdateProfileAndPasswordThroughTheDialog()
        {
            string sUser = m_Server.AddUser("stud", "old", "S");
            m_Console.Login(sUser, "old");
            string sShown = null;
            m_Console.m_Dialogs["UpdateProfile"] = delegate (Form dlg)
            {
                // The dialog must open already filled in with the current first name. Changing it
                // updates both the form's field and the database.
                sShown = ((TextBox)WindowHarness.Field(dlg, "textBoxFirstname")).Text;
                WindowHarness.SetText(dlg, "textBoxFirstname", "Bea");
                WindowHarness.Click(dlg, "buttonOK_Click");
            };
            WindowHarness.Click(m_Console.m_Form, "buttonProfile_Click");
            m_Console.WaitFor(() => m_Console.m_Messages.Contains("Profile updated"));
            Assert.Equal("Firststud", sShown);
            Assert.Equal("Bea", m_Console.m_Form.m_sFirstname);
            Assert.Equal("Bea", ServerHarness.Sql("SELECT Firstname FROM Users WHERE Username = @p", sUser));

            m_Console.m_Dialogs["UpdateProfile"] = delegate (Form dlg)
            {
                ((RadioButton)WindowHarness.Field(dlg, "radioButtonPassword")).Checked = true;
                WindowHarness.SetText(dlg, "textBoxOldPassword", "wrong");
                WindowHarness.SetText(dlg, "textBoxNewPassword", "new");
                WindowHarness.Click(dlg, "buttonOK_Click");
            };
            WindowHarness.Click(m_Console.m_Form, "buttonProfile_Click");
            m_Console.WaitFor(() => m_Console.m_Messages.Contains("Incorrect credentials"));

            m_Console.m_Dialogs["UpdateProfile"] = delegate (Form dlg)
            {
                ((RadioButton)WindowHarness.Field(dlg, "radioButtonPassword")).Checked = true;
                WindowHarness.SetText(dlg, "textBoxOldPassword", "old");
                WindowHarness.SetText(dlg, "textBoxNewPassword", "new");
                WindowHarness.Click(dlg, "buttonOK_Click");
            };
            WindowHarness.Click(m_Console.m_Form, "buttonProfile_Click");
            m_Console.WaitFor(() => m_Console.m_Messages.Contains("Password updated"));
            // The stored password is expected to be the Base64 of the new password, with '='
            // replaced by '@'.
            Assert.Equal(Base64StringConverter.ToBase64("new").Replace('=', '@'), ServerHarness.Sql("SELECT Password FROM Users WHERE Username = @p", sUser));
        }

        [Fact]
        public void AboutShowsTheProgramAndLogoutAndCloseKeepTheSettings()
        {
            string sAbout = null;
            m_Console.m_Dialogs["AboutBox"] = delegate (Form dlg)
            {
                sAbout = ((Label)WindowHarness.Field(dlg, "labelProduct")).Text;
                dlg.Close();
            };
            // The handler is called with a null sender, so it must not depend on which menu item
            // raised it.
            WindowHarness.Call(m_Console.m_Form, "aboutToolStripMenuItem_Click", null, EventArgs.Empty);
            Assert.False(string.IsNullOrEmpty(sAbout));

            string sUser = m_Server.AddUser("stud", "pw", "S");
            m_Console.Login(sUser, "pw");
            // After login this button logs out, returning the state to NotConnected before the
            // settings are checked.
            WindowHarness.Click(m_Console.m_Form, "buttonLogin_Click");
            Assert.Equal(ConnectionState.NotConnected, m_Console.m_Form.m_State);

            // The tests share this real per-user registry key. The "Registry" collection keeps
            // xUnit from running these tests in parallel with each other.
            const string ConsoleKey = @"Software\Unreal\ELecture\Console";
            string[] names = { "Language", "ServerPort", "ServerIPAddress", "Username" };
            // The earlier values are saved first so that the key can be restored afterwards. A
            // value that did not exist before is deleted rather than set to null.
            object[] old = new object[names.Length];
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ConsoleKey))
                for (int i = 0; i < names.Length; i++)
                    old[i] = key.GetValue(names[i]);
            // Closing the form is what writes the username, address and port. The port is expected
            // to be stored as the harness server's integer port.
            m_Console.m_Form.Close();
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ConsoleKey, true))
            {
                Assert.Equal(sUser, key.GetValue("Username"));
                Assert.Equal("127.0.0.1", key.GetValue("ServerIPAddress"));
                Assert.Equal(m_Server.m_nPort, key.GetValue("ServerPort"));
                for (int i = 0; i < names.Length; i++)
                {
                    if (old[i] == null)
                        key.DeleteValue(names[i]);
                    else
                        key.SetValue(names[i], old[i]);
                }
            }
        }
    }
}
