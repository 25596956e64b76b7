// Stand-ins for the media server's COM libraries, which cannot be had on this machine: the
// members the server and the administration call. The media server is one process, so what it
// is told is kept in static memory, and each call writes one line to standard output. The
// archival server's live sources are kept in Mono's registry, where the administration's
// process commits them and the server's process reads them; it records into files.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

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
    /// The archival server: records a live feed between ManualStart and ManualStop into the
    /// folder committed for that source, in a subfolder under folder/server/alias/. There is no
    /// media here, so a recording is one line saying which source was recorded, from when to when.
    /// A feed without a committed source is not recorded.
    /// </summary>
    public class UArchivalControlClass
    {
        /// <summary>
        /// Feeds being recorded, as "server/alias" to their folder and start.
        /// </summary>
        public static Dictionary<string, KeyValuePair<string, DateTime>> g_Recording = new Dictionary<string, KeyValuePair<string, DateTime>>();

        public void ManualStart(string sMediaServerIP, string sAlias, int nParam1, int nParam2)
        {
            string sSource = sMediaServerIP + "/" + sAlias;
            string sFolder = UArchivalAdminLib.UArchivalAdminClass.SourceFolder(sSource);
            if (sFolder != null)
            {
                lock (g_Recording)
                {
                    g_Recording[sSource] = new KeyValuePair<string, DateTime>(sFolder, DateTime.Now);
                }
            }
            Console.WriteLine("UArchivalServer: ManualStart {0} {1}", sMediaServerIP, sAlias);
        }

        public void ManualStop(string sMediaServerIP, string sAlias)
        {
            string sSource = sMediaServerIP + "/" + sAlias;
            KeyValuePair<string, DateTime> recording;
            bool bRecording;
            lock (g_Recording)
            {
                bRecording = g_Recording.TryGetValue(sSource, out recording);
                g_Recording.Remove(sSource);
            }
            Console.WriteLine("UArchivalServer: ManualStop {0} {1}", sMediaServerIP, sAlias);
            if (bRecording)
            {
                string sDir = Path.Combine(recording.Key, sMediaServerIP, sAlias, recording.Value.ToString("yyyy-MM-dd"));
                string sFile = Path.Combine(sDir, recording.Value.ToString("HH-mm-ss") + ".txt");
                Directory.CreateDirectory(sDir);
                File.WriteAllText(sFile, "Recording of the archival server stand-in (no media on this machine): live source " +
                    sSource + " from " + recording.Value.ToString("s") + " to " + DateTime.Now.ToString("s") + Environment.NewLine);
                Console.WriteLine("UArchivalServer: recorded {0}", sFile);
            }
        }
    }
}

namespace AutoServerConfigLib
{
    /// <summary>
    /// The media server's configuration: the live broadcasts it serves, by alias.
    /// </summary>
    public interface Manager
    {
        void RemoveLiveBroadcast(string sAlias);
        void AddRTSPReBroadcast(string sAlias, string sURL, bool bOption1, int nOption2, string sUser, string sPassword, bool bOption3, bool bOption4, bool bOption5, bool bOption6, bool bOption7, int nOption8, int nOption9, int nOption10, string sDescription, bool bOption11, string sOption12, string sOption13, string sOption14);
        void AddMPEG2TSReBroadcast(string sAlias, string sURL, int nOption1, int nOption2, int nOption3, bool bOption4, bool bOption5, bool bOption6, bool bOption7, bool bOption8, int nOption9, int nOption10, int nOption11, string sDescription, bool bOption12, string sOption13, string sOption14, string sOption15);
        void AddMMSReBroadcast(string sAlias, string sURL, bool bOption1, bool bOption2, bool bOption3, bool bOption4, bool bOption5, int nOption6, int nOption7, int nOption8, string sDescription, bool bOption9, string sOption10, string sOption11, string sOption12);
        void AddStaticLiveBroadcast(string sAlias, string sLiveServerIPAddress, int nSourceID, bool bOption1, bool bOption2, bool bOption3, int nOption4, int nOption5, int nOption6, string sDescription, bool bOption7, string sOption8, string sOption9, string sOption10);
        void AddDynamicLiveBroadcast(string sAlias, string sPassword, bool bOption1, bool bOption2, bool bOption3, int nOption4, int nOption5, int nOption6, string sDescription, bool bOption7, string sOption8, string sOption9, string sOption10);
    }

    public class ManagerClass : Manager
    {
        /// <summary>
        /// Alias to the source it broadcasts.
        /// </summary>
        public static Dictionary<string, string> g_Broadcasts = new Dictionary<string, string>();

        private static void Add(string sKind, string sAlias, string sSource)
        {
            lock (g_Broadcasts)
            {
                g_Broadcasts[sAlias] = sKind + " " + sSource;
            }
            Console.WriteLine("UMediaServer: Add{0}ReBroadcast {1} {2}", sKind, sAlias, sSource);
        }

        public void RemoveLiveBroadcast(string sAlias)
        {
            lock (g_Broadcasts)
            {
                g_Broadcasts.Remove(sAlias);
            }
            Console.WriteLine("UMediaServer: RemoveLiveBroadcast {0}", sAlias);
        }

        public void AddRTSPReBroadcast(string sAlias, string sURL, bool bOption1, int nOption2, string sUser, string sPassword, bool bOption3, bool bOption4, bool bOption5, bool bOption6, bool bOption7, int nOption8, int nOption9, int nOption10, string sDescription, bool bOption11, string sOption12, string sOption13, string sOption14)
        {
            Add("RTSP", sAlias, sURL);
        }

        public void AddMPEG2TSReBroadcast(string sAlias, string sURL, int nOption1, int nOption2, int nOption3, bool bOption4, bool bOption5, bool bOption6, bool bOption7, bool bOption8, int nOption9, int nOption10, int nOption11, string sDescription, bool bOption12, string sOption13, string sOption14, string sOption15)
        {
            Add("MPEG2TS", sAlias, sURL);
        }

        public void AddMMSReBroadcast(string sAlias, string sURL, bool bOption1, bool bOption2, bool bOption3, bool bOption4, bool bOption5, int nOption6, int nOption7, int nOption8, string sDescription, bool bOption9, string sOption10, string sOption11, string sOption12)
        {
            Add("MMS", sAlias, sURL);
        }

        public void AddStaticLiveBroadcast(string sAlias, string sLiveServerIPAddress, int nSourceID, bool bOption1, bool bOption2, bool bOption3, int nOption4, int nOption5, int nOption6, string sDescription, bool bOption7, string sOption8, string sOption9, string sOption10)
        {
            Add("StaticLive", sAlias, sLiveServerIPAddress + "/" + nSourceID);
        }

        public void AddDynamicLiveBroadcast(string sAlias, string sPassword, bool bOption1, bool bOption2, bool bOption3, int nOption4, int nOption5, int nOption6, string sDescription, bool bOption7, string sOption8, string sOption9, string sOption10)
        {
            Add("DynamicLive", sAlias, "(pushed by the encoder)");
        }
    }
}

namespace UArchivalAdminLib
{
    /// <summary>
    /// The archival server's configuration: changes are queued and take effect on Commit.
    /// </summary>
    public interface UArchivalAdmin
    {
        void AddMediaServerWithHash(string sMediaServerIP, uint nPort, string sHash, string sDescription);
        void ConfigureCleanup(int nDays, bool bEnable);
        void AddLiveSource(string sMediaServerIP, string sAlias, string sOption1, string sFolder, int nOption2, string sOption3, string sTitle);
        void RemoveLiveSource(string sMediaServerIP, string sAlias);
        void Commit();
    }

    public class UArchivalAdminClass : UArchivalAdmin
    {
        /// <summary>
        /// Committed live sources: values named "server/alias", holding the archive folder.
        /// </summary>
        const string SourcesKey = @"Software\Unreal\UArchivalServer\LiveSources";
        private List<KeyValuePair<string, string>> m_Pending = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// The archive folder committed for the source, or null.
        /// </summary>
        public static string SourceFolder(string sSource)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SourcesKey))
            {
                return key == null ? null : (string)key.GetValue(sSource);
            }
        }

        public void AddMediaServerWithHash(string sMediaServerIP, uint nPort, string sHash, string sDescription)
        {
            Console.WriteLine("UArchivalServer: AddMediaServerWithHash {0}:{1}", sMediaServerIP, nPort);
        }

        public void ConfigureCleanup(int nDays, bool bEnable)
        {
            Console.WriteLine("UArchivalServer: ConfigureCleanup {0} {1}", nDays, bEnable);
        }

        public void AddLiveSource(string sMediaServerIP, string sAlias, string sOption1, string sFolder, int nOption2, string sOption3, string sTitle)
        {
            m_Pending.Add(new KeyValuePair<string, string>(sMediaServerIP + "/" + sAlias, sFolder));
            Console.WriteLine("UArchivalServer: AddLiveSource {0}/{1} {2}", sMediaServerIP, sAlias, sFolder);
        }

        public void RemoveLiveSource(string sMediaServerIP, string sAlias)
        {
            m_Pending.Add(new KeyValuePair<string, string>(sMediaServerIP + "/" + sAlias, null));
            Console.WriteLine("UArchivalServer: RemoveLiveSource {0}/{1}", sMediaServerIP, sAlias);
        }

        public void Commit()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SourcesKey))
            {
                foreach (KeyValuePair<string, string> change in m_Pending)
                {
                    if (change.Value == null)
                        key.DeleteValue(change.Key, false);
                    else
                        key.SetValue(change.Key, change.Value);
                }
            }
            Console.WriteLine("UArchivalServer: Commit {0} changes", m_Pending.Count);
            m_Pending.Clear();
        }
    }
}
