using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using ELectureCommon;
using ELectureServer;
using Microsoft.Win32;
using MySqlConnector;
using Xunit;

namespace ELecture.Tests
{
    /// <summary>
    /// The server as mono-service runs it: a new ELectureService, OnStart (on a port of its own,
    /// through the registry's Port), and OnStop at the end. Users and lectures are made with a
    /// unique prefix and removed again, so the tables are left as they were found.
    /// </summary>
    public class ServerHarness : IDisposable
    {
        public const string ServerKey = @"Software\Unreal\ELecture\Server";
        static int g_nNextPort = 18432 + new Random().Next(1000);

        public ELectureService m_Service;
        public int m_nPort;
        public string m_sPrefix = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
        List<TestClient> m_Clients = new List<TestClient>();

        public ServerHarness()
        {
            m_nPort = Interlocked.Increment(ref g_nNextPort);
            object oldPort;
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ServerKey))
            {
                oldPort = key.GetValue("Port");
                key.SetValue("Port", m_nPort);
            }
            m_Service = new ELectureService();
            ELectureService.g_Service = m_Service;
            Invoke("OnStart", new object[] { new string[0] });
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ServerKey))
            {
                if (oldPort == null)
                    key.DeleteValue("Port");
                else
                    key.SetValue("Port", oldPort);
            }
        }

        public void Invoke(string sMethod, object[] args)
        {
            Invoke(m_Service, sMethod, args);
        }

        /// <summary>
        /// Calls one of the service's own handlers, as the service host does.
        /// </summary>
        public static void Invoke(ELectureService service, string sMethod, object[] args)
        {
            typeof(ELectureService).GetMethod(sMethod, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).Invoke(service, args);
        }

        public void Dispose()
        {
            Invoke("OnStop", new object[0]);
            foreach (TestClient client in m_Clients)
                client.Dispose();
            Sql("DELETE FROM LectureEvents WHERE Username LIKE @p", m_sPrefix + "%");
            Sql("DELETE FROM LectureParticipants WHERE Username LIKE @p", m_sPrefix + "%");
            Sql("DELETE FROM Lectures WHERE Lecturer LIKE @p", m_sPrefix + "%");
            Sql("DELETE FROM Users WHERE Username LIKE @p", m_sPrefix + "%");
        }

        /// <summary>
        /// A connection of the test's own to the database the server uses.
        /// </summary>
        public static MySqlConnection OpenDatabase()
        {
            MySqlConnection conn = new MySqlConnection("Server=/run/mysqld/mysqld.sock;Protocol=Unix;Database=ELecture;User ID=" + Environment.UserName);
            conn.Open();
            return conn;
        }

        public static object Sql(string sSql, params object[] values)
        {
            using (MySqlConnection conn = OpenDatabase())
            {
                MySqlCommand command = new MySqlCommand(sSql, conn);
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue(i == 0 ? "@p" : "@p" + i, values[i]);
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// A user as the server stores one; the name gets the harness's prefix.
        /// </summary>
        public string AddUser(string sName, string sPassword, string sType)
        {
            string sUsername = m_sPrefix + sName;
            Sql("INSERT INTO Users VALUES (@p, @p1, @p2, @p3, @p4, @p5, @p6, @p7)", sUsername,
                Base64StringConverter.ToBase64(sPassword).Replace('=', '@'), "First" + sName, "Last" + sName,
                sName + "@example.org", Base64StringConverter.ToBase64("secret").Replace('=', '@'), "info", sType);
            return sUsername;
        }

        /// <summary>
        /// A lecture of sLecturer as the admin creates it, starting in an hour; returns its id.
        /// </summary>
        public int AddLecture(string sLecturer, int nMaxStudents, int nMaxLateMinutes, int nSubscription)
        {
            Sql("INSERT INTO Lectures (Lecturename, Lecturer, Lecturerfullname, Feeds, Studentsubscription, Maxstudents, Maxstudentquestions, Maxlateminutes, Unicast, Scheduledtime, Scheduledweekdays, Archive, Running) " +
                "VALUES (@p, @p1, 'Full Name', 'No Feeds', @p2, @p3, 10, @p4, 1, @p5, 0, 0, 0)",
                "Lecture of " + sLecturer, sLecturer, nSubscription, nMaxStudents, nMaxLateMinutes, DateTime.Now.AddHours(1));
            return Convert.ToInt32(Sql("SELECT MAX(Lectureid) FROM Lectures"));
        }

        public TestClient Connect()
        {
            TestClient client = new TestClient(m_nPort);
            m_Clients.Add(client);
            return client;
        }

        /// <summary>
        /// A client logged in, its user details and first lecture list read.
        /// </summary>
        public TestClient Login(string sUsername, string sPassword)
        {
            TestClient client = Connect();
            client.Send(MessageType.Login, sUsername + Constants.MessageFieldsSeparatorString + sPassword);
            client.Expect(MessageType.LoginAnswer);
            client.Expect(MessageType.UpcomingLectures);
            return client;
        }

        public static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(20);
            }
        }
    }

    /// <summary>
    /// A console or admin connection as the programs make it, with ELectureCommon's socket.
    /// </summary>
    public class TestClient : IDisposable
    {
        public ELectureAsyncTCPEncryptedSocket m_Socket = new ELectureAsyncTCPEncryptedSocket();
        BlockingCollection<KeyValuePair<MessageType, string>> m_Messages = new BlockingCollection<KeyValuePair<MessageType, string>>();
        public ManualResetEvent m_Closed = new ManualResetEvent(false);

        public TestClient(int nPort)
        {
            Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            sock.Connect(new IPEndPoint(IPAddress.Loopback, nPort));
            m_Socket.Start(sock,
                delegate (MessageType type, string sMessage) { m_Messages.Add(new KeyValuePair<MessageType, string>(type, sMessage)); },
                delegate { m_Closed.Set(); });
        }

        public void Send(MessageType type, string sMessage)
        {
            m_Socket.SendMessage(m_Socket.ComposeNetworkMessage(type, sMessage));
        }

        /// <summary>
        /// The text of the next message of this type; messages of other types before it are
        /// passed over.
        /// </summary>
        public string Expect(MessageType type, int nSeconds = 10)
        {
            KeyValuePair<MessageType, string> message;
            do
            {
                Assert.True(m_Messages.TryTake(out message, nSeconds * 1000), "no " + type + " arrived");
            }
            while (message.Key != type);
            return message.Value;
        }

        public string[] ExpectFields(MessageType type, int nSeconds = 10)
        {
            return Expect(type, nSeconds).Split(Constants.MessageFieldsSeparator, StringSplitOptions.None);
        }

        public void Dispose()
        {
            m_Socket.Stop();
        }
    }
}
