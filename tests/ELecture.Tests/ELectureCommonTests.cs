/*
 * Tests the shared encrypted socket and helper classes without a server. A Connection pairs a
 * receiving ELectureAsyncTCPEncryptedSocket with a plain sending socket over loopback, so a test
 * can cut or join composed messages however it likes. Each delivered message goes into a blocking
 * queue that Next drains with a timeout. The error delegate counts its calls and sets an event, so
 * tests can check both whether it fired and how often. The other tests round-trip feed
 * descriptions through their string form and load language files.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ELectureCommon;
using Xunit;

namespace ELecture.Tests
{
    public class ELectureCommonTests
    {
        /// <summary>
        /// A connected pair on loopback: the receiving end runs ELectureAsyncTCPEncryptedSocket,
        /// the sending end is a plain socket so the test decides how the bytes are split.
        /// </summary>
        class Connection : IDisposable
        {
            public ELectureAsyncTCPEncryptedSocket m_Receiver = new ELectureAsyncTCPEncryptedSocket();
            public Socket m_Sender;
            public BlockingCollection<KeyValuePair<MessageType, string>> m_Messages = new BlockingCollection<KeyValuePair<MessageType, string>>();
            public ManualResetEvent m_Error = new ManualResetEvent(false);
            public int m_nErrors;

            public Connection()
            {
                // Port 0 lets the system pick a free port, so parallel runs do not collide; the
                // listener is stopped once its single connection is accepted.
                TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                m_Sender = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // Without Nagle's delay each Send leaves as soon as it is called, so the split and
                // joined writes below reach the receiver as the test shapes them.
                m_Sender.NoDelay = true;
                m_Sender.Connect((IPEndPoint)listener.LocalEndpoint);
                Socket accepted = listener.AcceptSocket();
                listener.Stop();
                // Received messages are queued for Next; the error delegate increments the counter
                // atomically, because it runs on the socket's own thread, and then signals
                // m_Error.
                m_Receiver.Start(accepted,
                    delegate (MessageType type, string sMessage) { m_Messages.Add(new KeyValuePair<MessageType, string>(type, sMessage)); },
                    delegate { Interlocked.Increment(ref m_nErrors); m_Error.Set(); });
            }

            public KeyValuePair<MessageType, string> Next()
            {
                KeyValuePair<MessageType, string> message;
                // Waits up to five seconds and fails the test instead of blocking forever when
                // nothing is decoded.
                Assert.True(m_Messages.TryTake(out message, 5000), "no message arrived");
                return message;
            }

            public void Dispose()
            {
                m_Receiver.Stop();
                m_Sender.Close();
            }
        }

        [Fact]
        public void MessagesArriveWholeHoweverTcpSplitsOrJoinsThem()
        {
            using (Connection conn = new Connection())
            {
                byte[] login = conn.m_Receiver.ComposeNetworkMessage(MessageType.Login, "user" + Constants.MessageFieldsSeparatorString + "password");
                // Only the first 7 bytes go out, and the 200 ms pause keeps the rest from arriving
                // in the same read, so the receiver must hold a partial message until it is
                // complete.
                conn.m_Sender.Send(login, 0, 7, SocketFlags.None);
                Thread.Sleep(200);
                conn.m_Sender.Send(login, 7, login.Length - 7, SocketFlags.None);
                KeyValuePair<MessageType, string> message = conn.Next();
                Assert.Equal(MessageType.Login, message.Key);
                Assert.Equal(new string[] { "user", "password" }, message.Value.Split(Constants.MessageFieldsSeparator, StringSplitOptions.None));

                // Non-ASCII text checks that multi-byte characters survive encoding and length
                // framing.
                byte[] question = conn.m_Receiver.ComposeNetworkMessage(MessageType.AddQuestionRequest, "Wie groß ist ħ? Ответ — да");
                byte[] emotion = conn.m_Receiver.ComposeNetworkMessage(MessageType.PostEmotion, "1");
                byte[] both = new byte[question.Length + emotion.Length];
                question.CopyTo(both, 0);
                emotion.CopyTo(both, question.Length);
                // Both messages go out in one write, so one read can hold two frames that must be
                // delivered separately and in order.
                conn.m_Sender.Send(both);
                message = conn.Next();
                Assert.Equal(MessageType.Question, message.Key);
                Assert.Equal("Wie groß ist ħ? Ответ — да", message.Value);
                message = conn.Next();
                Assert.Equal(MessageType.EmotionQuestionRequest, message.Key);
                Assert.Equal("1", message.Value);
                Assert.Equal(0, conn.m_nErrors);
            }
        }

        [Fact]
        public void PeerClosingCallsTheErrorDelegateOnceAndStopDoesNot()
        {
            using (Connection conn = new Connection())
            {
                conn.m_Sender.Close();
                Assert.True(conn.m_Error.WaitOne(5000));
                // The pause gives a duplicate error call time to happen before the count is
                // checked against exactly 1.
                Thread.Sleep(200);
                Assert.Equal(1, conn.m_nErrors);
            }
            using (Connection conn = new Connection())
            {
                conn.m_Receiver.Stop();
                // A local Stop must not be reported as an error; half a second without the event
                // passes.
                Assert.False(conn.m_Error.WaitOne(500));
            }
        }

        [Fact]
        public void FeedDescriptionsSurviveTheRoundTrip()
        {
            List<AVFeedDescription> feeds = new List<AVFeedDescription>();
            AVFeedDescription feed = new AVFeedDescription();
            feed.m_sLiveServerIPAddress = "192.0.2.1";
            feed.m_nSourceID = 3;
            feed.m_sMediaServerAlias = "eLecture_1";
            feed.m_sDescription = "Video: UScreenCapture; 1024x768. Audio: Mic.";
            feeds.Add(feed);
            feed = new AVFeedDescription();
            feed.m_sLiveServerIPAddress = "Dynamic";
            feed.m_nSourceID = 1;
            feed.m_sMediaServerAlias = "eLecture_2";
            // The description holds semicolons, so the round trip must keep them inside the one
            // field.
            feed.m_sDescription = "eLecture_2; secret; 640x480";
            feeds.Add(feed);

            List<AVFeedDescription> back = AVFeedDescription.FromString(AVFeedDescription.ToString(feeds));
            Assert.Equal(2, back.Count);
            for (int i = 0; i < 2; i++)
            {
                Assert.Equal(feeds[i].m_sLiveServerIPAddress, back[i].m_sLiveServerIPAddress);
                Assert.Equal(feeds[i].m_nSourceID, back[i].m_nSourceID);
                Assert.Equal(feeds[i].m_sMediaServerAlias, back[i].m_sMediaServerAlias);
                Assert.Equal(feeds[i].m_sDescription, back[i].m_sDescription);
            }
            // A null list becomes the text "No Feeds", and that text parses back to null rather
            // than to an empty list.
            Assert.Equal("No Feeds", AVFeedDescription.ToString(null));
            Assert.Null(AVFeedDescription.FromString("No Feeds"));
        }

        [Fact]
        public void MultiLangTranslatesFromItsFileAndFallsBackToEnglish()
        {
            MultiLang missing = new MultiLang();
            // With this file no languages are available, and GetString returns the key unchanged.
            missing.Load(Path.Combine(TestPaths.Root, "tests", "ELecture.Tests", "data", "none.lang"));
            Assert.Null(missing.GetAvailableLanguages());
            Assert.Equal("Login", missing.GetString("Login", "Deutsch"));

            MultiLang lang = new MultiLang();
            lang.Load(Path.Combine(TestPaths.Root, "tests", "ELecture.Tests", "data", "test.lang"));
            Assert.Equal(new string[] { "Deutsch" }, lang.GetAvailableLanguages());
            Assert.Equal("Anmelden", lang.GetString("Login", "Deutsch"));
            // A key the file does not translate falls back to the key itself, as does asking for
            // English.
            Assert.Equal("Logout", lang.GetString("Logout", "Deutsch"));
            Assert.Equal("Login", lang.GetString("Login", "English"));
        }
    }
}
