// Stand-ins for the media server's COM libraries, which cannot be had on this machine: the
// members the server calls. The media server is one process, so what it is told is kept in
// static memory, and each call writes one line to standard output.
using System;
using System.Collections.Generic;

namespace UMEDIASERVERLib
{
    /// <summary>
    /// The media server's list of viewers allowed to pull the live feeds.
    /// </summary>
    public interface ExternalSession
    {
        void AddSessionWithIP(string sSessionID, string sUserName, string sIPAddress);
        void RemoveSession(string sSessionID);
    }

    public class ExternalSessionClass : ExternalSession
    {
        /// <summary>
        /// Session id to user name and address.
        /// </summary>
        public static Dictionary<string, string> g_Sessions = new Dictionary<string, string>();

        public void AddSessionWithIP(string sSessionID, string sUserName, string sIPAddress)
        {
            lock (g_Sessions)
            {
                g_Sessions[sSessionID] = sUserName + "@" + sIPAddress;
            }
            Console.WriteLine("UMediaServer: AddSessionWithIP {0} {1} {2}", sSessionID, sUserName, sIPAddress);
        }

        public void RemoveSession(string sSessionID)
        {
            lock (g_Sessions)
            {
                g_Sessions.Remove(sSessionID);
            }
            Console.WriteLine("UMediaServer: RemoveSession {0}", sSessionID);
        }
    }
}

namespace UEXTERNALSESSIONLib
{
    /// <summary>
    /// The older media server's session list, without the viewer's address.
    /// </summary>
    public interface ExternalSession
    {
        void AddSession(string sSessionID, string sUserName);
        void RemoveSession(string sSessionID);
    }

    public class ExternalSessionClass : ExternalSession
    {
        public void AddSession(string sSessionID, string sUserName)
        {
            lock (UMEDIASERVERLib.ExternalSessionClass.g_Sessions)
            {
                UMEDIASERVERLib.ExternalSessionClass.g_Sessions[sSessionID] = sUserName;
            }
            Console.WriteLine("UExternalSession: AddSession {0} {1}", sSessionID, sUserName);
        }

        public void RemoveSession(string sSessionID)
        {
            lock (UMEDIASERVERLib.ExternalSessionClass.g_Sessions)
            {
                UMEDIASERVERLib.ExternalSessionClass.g_Sessions.Remove(sSessionID);
            }
            Console.WriteLine("UExternalSession: RemoveSession {0}", sSessionID);
        }
    }
}

namespace UARCHIVALSERVERLib
{
    /// <summary>
    /// The archival server: records a live feed between ManualStart and ManualStop.
    /// </summary>
    public class UArchivalControlClass
    {
        /// <summary>
        /// Feeds being recorded, as "server/alias".
        /// </summary>
        public static List<string> g_Recording = new List<string>();

        public void ManualStart(string sMediaServerIP, string sAlias, int nParam1, int nParam2)
        {
            lock (g_Recording)
            {
                g_Recording.Add(sMediaServerIP + "/" + sAlias);
            }
            Console.WriteLine("UArchivalServer: ManualStart {0} {1}", sMediaServerIP, sAlias);
        }

        public void ManualStop(string sMediaServerIP, string sAlias)
        {
            lock (g_Recording)
            {
                g_Recording.Remove(sMediaServerIP + "/" + sAlias);
            }
            Console.WriteLine("UArchivalServer: ManualStop {0} {1}", sMediaServerIP, sAlias);
        }
    }
}
