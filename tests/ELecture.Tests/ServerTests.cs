/*
 * Drives each server job end to end over loopback TCP against the MariaDB database, through
 * TestClient connections. xUnit builds a new instance for each test, so every test gets its own
 * ServerHarness, meaning a started service on its own port and rows with their own prefix, and
 * Dispose stops the service and deletes those rows. The Registry collection keeps these tests from
 * running in parallel with others in that collection, since the harness writes the shared Port
 * value. Helpers StartLecture and Attend build the running lecture that most scenarios need, in
 * the order the server requires: lecturer logged in and lecturing, then subscribed students logged
 * in and attending.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ELectureCommon;
using ELectureServer;
using Microsoft.Win32;
using Xunit;

namespace ELecture.Tests
{
    /// <summary>
    /// Each job of the server, over TCP against MariaDB.
    /// </summary>
    [Collection("Registry")]
    public class ServerTests : IDisposable
    {
        /// <summary>
        /// Short alias used to join message fields.
        /// </summary>
        const string S = Constants.MessageFieldsSeparatorString;
        ServerHarness m_Server = new ServerHarness();

        public void Dispose()
        {
            m_Server.Dispose();
        }

        /// <summary>
        /// Refusal causes travel as the integer value of the enum in decimal text; this builds that
        /// form for comparison.
        /// </summary>
        static string Code(object cause)
        {
            return ((int)cause).ToString();
        }

        [Fact]
        public void LoginSendsTheUserDetailsAndRefusesWrongPasswordAndSecondLogin()
        {
            string sUser = m_Server.AddUser("stud", "pw", "S");
            TestClient client = m_Server.Connect();
            client.Send(MessageType.Login, sUser + S + "pw");
            // The fields come back in the order AddUser stored them: type, first name, last name,
            // e-mail, secret word, info; the password is not among them.
            Assert.Equal(new string[] { "S", "Firststud", "Laststud", "stud@example.org", "secret", "info" }, client.ExpectFields(MessageType.LoginAnswer));
            client.Expect(MessageType.UpcomingLectures);

            TestClient wrong = m_Server.Connect();
            wrong.Send(MessageType.Login, sUser + S + "bad");
            Assert.Equal(Code(NotAuthorizedCauses.IncorrectUserorpassword), wrong.Expect(MessageType.LoginAnswer));

            TestClient second = m_Server.Connect();
            second.Send(MessageType.Login, sUser + S + "pw");
            // The first client is still logged in, so the same user's second login is refused as
            // an existing name.
            Assert.Equal(Code(NotAuthorizedCauses.Usernameexists), second.Expect(MessageType.LoginAnswer));
        }

        [Fact]
        public void TheUserLicenceAdmitsTenUsersAndOneMoreLecturer()
        {
            // Ten students fill the count; the eleventh is refused, but one lecturer is still
            // admitted and a second lecturer is refused.
            for (int i = 0; i < 10; i++)
                m_Server.Login(m_Server.AddUser("s" + i, "pw", "S"), "pw");
            TestClient student = m_Server.Connect();
            student.Send(MessageType.Login, m_Server.AddUser("s10", "pw", "S") + S + "pw");
            Assert.Equal(Code(NotAuthorizedCauses.Usersexceeded), student.Expect(MessageType.LoginAnswer));
            m_Server.Login(m_Server.AddUser("lect", "pw", "L"), "pw");
            TestClient lecturer = m_Server.Connect();
            lecturer.Send(MessageType.Login, m_Server.AddUser("lect2", "pw", "L") + S + "pw");
            Assert.Equal(Code(NotAuthorizedCauses.Usersexceeded), lecturer.Expect(MessageType.LoginAnswer));
        }

        [Fact]
        public void RegisterCreatesAStudentAndRefusesATakenName()
        {
            // The name carries the harness prefix so Dispose removes the registered user.
            string sUser = m_Server.m_sPrefix + "new";
            string sFields = sUser + S + "pw" + S + "Ann" + S + "Lee" + S + "ann@example.org" + S + "word" + S + "about";
            TestClient client = m_Server.Connect();
            client.Send(MessageType.Register, sFields);
            Assert.Equal("OK", client.Expect(MessageType.RegisterAnswer));
            client.Send(MessageType.Register, sFields);
            // Registering the same name again is answered with a LoginErrorCauses code rather than
            // a NotAuthorizedCauses one.
            Assert.Equal(Code(LoginErrorCauses.Usernameexists), client.Expect(MessageType.RegisterAnswer));

            client.Send(MessageType.Login, sUser + S + "pw");
            // A self-registered user comes out as a student, type S.
            Assert.Equal(new string[] { "S", "Ann", "Lee", "ann@example.org", "word", "about" }, client.ExpectFields(MessageType.LoginAnswer));
        }

        [Fact]
        public void ForgotPasswordGivesThePasswordOnlyForTheRightSecretWord()
        {
            // The password contains '=', which AddUser stores as '@' inside the Base64 text; the
            // answer must give back the plain password with its '='.
            string sUser = m_Server.AddUser("stud", "my=pw", "S");
            TestClient client = m_Server.Connect();
            client.Send(MessageType.ForgotPwd, sUser + S + "secret");
            Assert.Equal("OK" + S + "my=pw", client.Expect(MessageType.ForgotPasswordAnswer));
            client.Send(MessageType.ForgotPwd, sUser + S + "wrong");
            Assert.Equal(Code(LoginErrorCauses.Usernameincorrect), client.Expect(MessageType.ForgotPasswordAnswer));
        }

        [Fact]
        public void UpdatePasswordChecksTheOldOne()
        {
            string sUser = m_Server.AddUser("stud", "old", "S");
            TestClient client = m_Server.Login(sUser, "old");
            // The request carries the old password first, then the new one.
            client.Send(MessageType.UpdateProfileRequest, "wrong" + S + "new");
            Assert.Equal(Code(NotAuthorizedCauses.Incorrectpassword), client.Expect(MessageType.UpdateProfileAnswer));
            client.Send(MessageType.UpdateProfileRequest, "old" + S + "new");
            Assert.Equal("OK", client.Expect(MessageType.UpdateProfileAnswer));
            client.Dispose();

            // The server must drop the name from m_Usernames after the disconnect, otherwise the
            // next login is refused as in the first test.
            ServerHarness.WaitFor(() => !m_Server.m_Service.m_Usernames.Contains(sUser));
            m_Server.Login(sUser, "new");
        }

        [Fact]
        public void UpdateInfoOfALecturerRenamesAllHisLectures()
        {
            string sLecturer = m_Server.AddUser("lect", "pw", "L");
            // Arguments -1, -1, 0 are passed for maximum students, maximum late minutes and
            // subscription.
            m_Server.AddLecture(sLecturer, -1, -1, 0);
            m_Server.AddLecture(sLecturer, -1, -1, 0);
            TestClient client = m_Server.Login(sLecturer, "pw");
            // The apostrophe checks that the name reaches the database quoted correctly; both
            // lectures must then hold first and last name joined by a space.
            client.Send(MessageType.UpdateProfileRequest, "Ada" + S + "O'Neil" + S + "ada@example.org" + S + "word" + S + "about");
            Assert.Equal("OK", client.Expect(MessageType.UpdateProfileAnswer));
            Assert.Equal(2L, Convert.ToInt64(ServerHarness.Sql("SELECT count(*) FROM Lectures WHERE Lecturer = @p AND Lecturerfullname = 'Ada O''Neil'", sLecturer)));
            Assert.Equal("O'Neil", ServerHarness.Sql("SELECT Lastname FROM Users WHERE Username = @p", sLecturer));
        }

        [Fact]
        public void StudentSeesSubscribableLecturesAfterTheRefreshAndSubscribesAndUnsubscribes()
        {
            // Subscription is 1 here, so this lecture is offered to students once the timer
            // handler below has refreshed the list.
            int nLecture = m_Server.AddLecture(m_Server.AddUser("lect", "pw", "L"), -1, -1, 1);
            // The 5-minute timer's handler.
            m_Server.Invoke("OnTimer", new object[] { null, null });

            string sUser = m_Server.AddUser("stud", "pw", "S");
            TestClient client = m_Server.Connect();
            client.Send(MessageType.Login, sUser + S + "pw");
            client.Expect(MessageType.LoginAnswer);
            // Each list entry starts with the lecture id and then its name, joined by the field
            // separator.
            Assert.Contains(nLecture + S + "Lecture of " + m_Server.m_sPrefix + "lect" + S, client.Expect(MessageType.UpcomingLectures));

            client.Send(MessageType.SubscribeLectureRequest, nLecture.ToString());
            Assert.Equal("OK" + S + nLecture, client.Expect(MessageType.SubscribeLectureAnswer));
            // After subscribing, the server sends a fresh lecture list in which this lecture is
            // marked Subscribed.
            Assert.Contains(S + "Subscribed" + S, client.Expect(MessageType.UpcomingLectures));
            Assert.Equal(1L, Convert.ToInt64(ServerHarness.Sql("SELECT count(*) FROM LectureParticipants WHERE Username = @p AND Lectureid = @p1", sUser, nLecture)));

            client.Send(MessageType.UnsubscribeLectureRequest, nLecture.ToString());
            Assert.Equal("OK" + S + nLecture, client.Expect(MessageType.UnsubscribeLectureAnswer));
            Assert.Equal(0L, Convert.ToInt64(ServerHarness.Sql("SELECT count(*) FROM LectureParticipants WHERE Username = @p", sUser)));
        }

        /// <summary>
        /// A lecturer logged in and lecturing, and the students (subscribed) attending.
        /// </summary>
        TestClient StartLecture(string sName, int nMaxStudents, int nMaxLateMinutes, out int nLecture)
        {
            // The lecturer is logged in before the start request; a successful start is followed
            // by CurrentLectureInfo whose first field is the lecture id.
            string sLecturer = m_Server.AddUser(sName, "pw", "L");
            nLecture = m_Server.AddLecture(sLecturer, nMaxStudents, nMaxLateMinutes, 0);
            TestClient lecturer = m_Server.Login(sLecturer, "pw");
            lecturer.Send(MessageType.StartLectureRequest, nLecture.ToString());
            Assert.Equal("OK", lecturer.Expect(MessageType.StartLectureAnswer));
            Assert.Equal(nLecture.ToString(), lecturer.ExpectFields(MessageType.CurrentLectureInfo)[0]);
            return lecturer;
        }

        TestClient Attend(string sName, int nLecture, string sExpected)
        {
            string sUser = m_Server.AddUser(sName, "pw", "S");
            // The participant row is written directly, so the student counts as subscribed without
            // a subscribe request.
            ServerHarness.Sql("INSERT INTO LectureParticipants (Username, Lectureid) VALUES (@p, @p1)", sUser, nLecture);
            TestClient student = m_Server.Login(sUser, "pw");
            student.Send(MessageType.AttendLectureRequest, nLecture.ToString());
            Assert.Equal(sExpected, student.Expect(MessageType.AttendLectureAnswer));
            return student;
        }

        [Fact]
        public void LecturerStartsALectureAndAStudentAttends()
        {
            int nLecture;
            StartLecture("lect", -1, -1, out nLecture);
            Assert.Equal(1L, Convert.ToInt64(ServerHarness.Sql("SELECT Running FROM Lectures WHERE Lectureid = @p", nLecture)));
            TestClient student = Attend("stud", nLecture, "OK");
            string[] info = student.ExpectFields(MessageType.CurrentLectureInfo);
            Assert.Equal(nLecture.ToString(), info[0]);
            // Field 2 of the lecture info is the lecturer's first name, which AddUser builds as
            // First plus the short name.
            Assert.Equal("Firstlect", info[2]);
            // Joining writes a StudentJoin event under the student's name, stored as the enum's
            // name text.
            Assert.Equal(LectureEvents.StudentJoin.ToString(), ServerHarness.Sql("SELECT Eventtype FROM LectureEvents WHERE Username = @p", m_Server.m_sPrefix + "stud"));
        }

        [Fact]
        public void AttendIsRefusedWhenTheLectureIsFullOrTheStudentTooLate()
        {
            int nLecture;
            // With at most one student, the second attendee is refused with LectureOtherformat.
            StartLecture("lect", 1, -1, out nLecture);
            Attend("s1", nLecture, "OK");
            Attend("s2", nLecture, Code(NotAuthorizedCauses.LectureOtherformat));

            // A late limit of 0 minutes plus the short sleep puts the next attendee past the
            // limit, so LectureTooLate is expected.
            StartLecture("lect2", -1, 0, out nLecture);
            Thread.Sleep(100);
            Attend("s3", nLecture, Code(NotAuthorizedCauses.LectureTooLate));
        }

        [Fact]
        public void QuestionAndAnswerReachEveryoneInTheLecture()
        {
            int nLecture;
            TestClient lecturer = StartLecture("lect", -1, -1, out nLecture);
            TestClient asking = Attend("s1", nLecture, "OK");
            TestClient other = Attend("s2", nLecture, "OK");

            asking.Send(MessageType.AddQuestionRequest, "Why is it 'so'?");
            // Forwarded questions carry role, username, a numbered id and the text; the
            // apostrophes check quoting of the stored text.
            string sQuestion = "Student" + S + m_Server.m_sPrefix + "s1" + S + "Q1" + S + "Why is it 'so'?";
            Assert.Equal(sQuestion, lecturer.Expect(MessageType.ForwardQuestion));
            Assert.Equal(sQuestion, asking.Expect(MessageType.ForwardQuestion));
            Assert.Equal(sQuestion, other.Expect(MessageType.ForwardQuestion));

            // The answer names question 1, and the forwarded answer is numbered A1 and goes to all
            // three connections.
            lecturer.Send(MessageType.AddAnswerRequest, "1" + S + "Because.");
            string sAnswer = "Lecturer" + S + m_Server.m_sPrefix + "lect" + S + "A1" + S + "Because.";
            Assert.Equal(sAnswer, lecturer.Expect(MessageType.ForwardAnswer));
            Assert.Equal(sAnswer, asking.Expect(MessageType.ForwardAnswer));
            Assert.Equal(sAnswer, other.Expect(MessageType.ForwardAnswer));
        }

        [Fact]
        public void StudentLeavesAndEndingTheLectureTellsTheStudents()
        {
            int nLecture;
            TestClient lecturer = StartLecture("lect", -1, -1, out nLecture);
            TestClient leaving = Attend("s1", nLecture, "OK");
            TestClient staying = Attend("s2", nLecture, "OK");

            leaving.Send(MessageType.LeaveLectureRequest, "OK");
            // A leaving student is confirmed and then sent the lecture list again.
            Assert.Equal("OK", leaving.Expect(MessageType.LeaveLectureMessage));
            leaving.Expect(MessageType.UpcomingLectures);

            // Stopping tells each remaining student to leave, confirms the stop to the lecturer
            // and clears Running in the database.
            lecturer.Send(MessageType.StopLectureRequest, "OK");
            Assert.Equal("OK", staying.Expect(MessageType.LeaveLectureMessage));
            Assert.Equal("OK", lecturer.Expect(MessageType.StopLectureMessage));
            Assert.Equal(0L, Convert.ToInt64(ServerHarness.Sql("SELECT Running FROM Lectures WHERE Lectureid = @p", nLecture)));
            // The peak of students is counted by the 30-second statistics, which have not run yet.
            Assert.Equal("0" + S + "50" + S, ServerHarness.Sql("SELECT Eventcontent FROM LectureEvents WHERE Lectureid = @p AND Eventtype = @p1", nLecture, LectureEvents.LectureEnd.ToString()));
        }

        [Fact]
        public void EmotionsReachTheLecturerInThe30SecondStatistics()
        {
            int nLecture;
            TestClient lecturer = StartLecture("lect", -1, -1, out nLecture);
            TestClient happy = Attend("s1", nLecture, "OK");
            TestClient bored = Attend("s2", nLecture, "OK");
            // One student reports Good twice and the other Bad once before the statistics run.
            happy.Send(MessageType.EmotionQuestionRequest, ((int)EmotionType.Good).ToString());
            happy.Send(MessageType.EmotionQuestionRequest, ((int)EmotionType.Good).ToString());
            bored.Send(MessageType.EmotionQuestionRequest, ((int)EmotionType.Bad).ToString());

            // Statistics are sent on a 30-second cycle, so the wait is stretched to 40 seconds;
            // both students' names appear in the fields.
            string[] stats = lecturer.ExpectFields(MessageType.LectureStats, 40);
            Assert.Equal("55", stats[0]);
            Assert.Contains(m_Server.m_sPrefix + "s1", stats);
            Assert.Contains(m_Server.m_sPrefix + "s2", stats);
            // Attending students receive the same statistics, with the same first field as the
            // lecturer.
            Assert.Equal("55", happy.ExpectFields(MessageType.LectureStats)[0]);
        }

        [Fact]
        public void AdminNotificationsRefreshOrDisconnectTheConsoles()
        {
            string sUser = m_Server.AddUser("s1", "pw", "S");
            TestClient student = m_Server.Login(sUser, "pw");
            TestClient deleted = m_Server.Login(m_Server.AddUser("s2", "pw", "S"), "pw");
            // The admin connection never logs in; the notifications below are accepted only from
            // such a connection.
            TestClient admin = m_Server.Connect();

            int nLecture = m_Server.AddLecture(m_Server.AddUser("lect", "pw", "L"), -1, -1, 1);
            // LecturesChanged makes the server send a fresh lecture list to logged-in consoles,
            // which now includes the new lecture.
            admin.Send(MessageType.LecturesChanged, "OK");
            Assert.Contains(nLecture + S, student.Expect(MessageType.UpcomingLectures));

            ServerHarness.Sql("INSERT INTO LectureParticipants (Username, Lectureid) VALUES (@p, @p1)", sUser, nLecture);
            // SubscriptionStatusChanged names one user, whose list is resent with the subscription
            // the database now holds.
            admin.Send(MessageType.SubscriptionStatusChanged, sUser);
            Assert.Contains(S + "Subscribed" + S, student.Expect(MessageType.UpcomingLectures));

            // A logged-in console is not the administration: it is dropped, the user stays.
            TestClient console = m_Server.Login(m_Server.AddUser("s3", "pw", "S"), "pw");
            console.Send(MessageType.UsersChanged, m_Server.m_sPrefix + "s2");
            Assert.True(console.m_Closed.WaitOne(10000));
            Assert.False(deleted.m_Closed.WaitOne(0));

            // From the admin connection, UsersChanged naming s2 disconnects only that user's
            // console; the other student stays connected.
            admin.Send(MessageType.UsersChanged, m_Server.m_sPrefix + "s2");
            Assert.True(deleted.m_Closed.WaitOne(10000));
            Assert.False(student.m_Closed.WaitOne(0));
        }

        [Fact]
        public void RequestsBeforeLoginOrOutsideTheUsersRoleDropTheConnection()
        {
            TestClient anonymous = m_Server.Connect();
            anonymous.Send(MessageType.SubscribeLectureRequest, "1");
            // A request that needs a login, sent before logging in, makes the server close the
            // connection.
            Assert.True(anonymous.m_Closed.WaitOne(10000));

            TestClient student = m_Server.Login(m_Server.AddUser("s1", "pw", "S"), "pw");
            student.Send(MessageType.StartLectureRequest, "1");
            // A student asking to start a lecture is dropped the same way.
            Assert.True(student.m_Closed.WaitOne(10000));
        }

        [Fact]
        public void StartsOnItsDefaultsWithoutTheSettingsKeyAndGoesOnAcceptingAfterABrokenConnection()
        {
            // Connections reset before the server takes them fail one by one, not the listener.
            for (int i = 0; i < 50; i++)
            {
                using (Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    // Linger on with a zero timeout makes the close send a reset, so each of the
                    // 50 connections breaks before the server reads from it.
                    sock.LingerState = new LingerOption(true, 0);
                    sock.Connect(new IPEndPoint(IPAddress.Loopback, m_Server.m_nPort));
                }
            }
            // A normal login afterwards proves the listener is still accepting.
            m_Server.Login(m_Server.AddUser("s1", "pw", "S"), "pw");

            int nLecture = m_Server.AddLecture(m_Server.AddUser("lect", "pw", "L"), -1, -1, 1);
            // Every value under the server key is copied before the key is deleted, so the finally
            // block can write them back.
            Dictionary<string, object> values = new Dictionary<string, object>();
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ServerHarness.ServerKey))
            {
                foreach (string sName in key.GetValueNames())
                    values[sName] = key.GetValue(sName);
            }
            Registry.LocalMachine.DeleteSubKey(ServerHarness.ServerKey);
            ELectureService service = new ELectureService();
            // The second service becomes g_Service while it runs and is swapped back in the
            // finally block, so the harness's service is current again for its Dispose.
            ELectureService.g_Service = service;
            try
            {
                ServerHarness.Invoke(service, "OnStart", new object[] { new string[0] });
                // Even with no settings key, startup loads the subscribable lectures from the
                // database, including the one just added.
                Assert.Contains(nLecture + S + "Lecture of ", service.m_sSubscribableLectures);
            }
            finally
            {
                ServerHarness.Invoke(service, "OnStop", new object[0]);
                ELectureService.g_Service = m_Server.m_Service;
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ServerHarness.ServerKey))
                {
                    foreach (KeyValuePair<string, object> value in values)
                        key.SetValue(value.Key, value.Value);
                }
            }
        }

        [Fact]
        public void StoppingTheServiceDisconnectsEveryone()
        {
            int nLecture;
            TestClient lecturer = StartLecture("lect", -1, -1, out nLecture);
            TestClient student = Attend("s1", nLecture, "OK");
            TestClient idle = m_Server.Login(m_Server.AddUser("s2", "pw", "S"), "pw");

            // Stopping the service closes every connection, lecturing, attending or idle, and
            // clears Running for the lecture that was started.
            m_Server.Invoke("OnStop", new object[0]);
            Assert.True(lecturer.m_Closed.WaitOne(10000));
            Assert.True(student.m_Closed.WaitOne(10000));
            Assert.True(idle.m_Closed.WaitOne(10000));
            Assert.Equal(0L, Convert.ToInt64(ServerHarness.Sql("SELECT Running FROM Lectures WHERE Lectureid = @p", nLecture)));
        }
    }
}
