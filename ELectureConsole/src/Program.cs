using System;
using System.Windows.Forms;

namespace ELectureConsole
{
    /// <summary>
    /// This is a struct, so a copy from an array or list has to be written back for field changes
    /// to persist.
    /// </summary>
    public struct FeedContext
    {
        public AxUMediaControlLib.AxUMediaPlayer m_Player;
        public string m_sName;
        public bool m_bVideo;
        public int m_nWidth;
        public int m_nHeight;
        public DateTime m_ErrorTime;
        public bool m_bToReconnect;
    }

    public enum LectureState
    {
        CanSubscribe = 0,
        SubscribedHasControl,
        SubscribedNoControl,
        CanAttend,
        CanStart
    }

    public class LecViewState
    {
        public LectureState m_State;
        public int m_nID;
    }

    /// <summary>
    /// Indicates the state the client is currently in.
    /// </summary>
    public enum ConnectionState
    {
        /// <summary>
        /// Values start at 1, so a default zero is not a named state. A session moves
        /// NotConnected, then Connected (set by ConnectCallback), then LoggedIn, then
        /// AttendingLecture. Stop returns to NotConnected and LectureEnds to LoggedIn.
        /// </summary>
        NotConnected = 1,
        Connected,
        LoggedIn,
        AttendingLecture
    }

    public enum ClientToServerError
    {
        None,
        ConnectionError,
        CommunicationError
    }

    public class ServerMessage
    {
        public ELectureCommon.MessageType m_type;
        public string m_sMessage;

        public ServerMessage(ELectureCommon.MessageType type, string sMessage)
        {
            m_type = type;
            m_sMessage = sMessage;
        }
    }

    static class Program
    {
        public static FormMain g_MainForm;

        [STAThread]
        static void Main()
        {
            // SetCompatibleTextRenderingDefault must run before any window is created, so it comes
            // ahead of building FormMain.
            Application.SetCompatibleTextRenderingDefault(false);
            g_MainForm = new FormMain();
            // The form reports setup failure through m_bInitOK, and the program exits without a
            // message loop when it is false.
            if (g_MainForm.m_bInitOK)
                Application.Run(g_MainForm);
        }
    }
}
