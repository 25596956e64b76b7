/*
 * Checks prerequisites when the setup window loads and, on request, installs any missing ones
 * before the main package. FormMain_Load reads the registry through CheckDB, GetMSVersion and
 * CheckArchivalServer. It records in two flags which servers already exist, and enables Install
 * only when a database instance is found and any media server present is new enough.
 * buttonInstall_Click runs each missing prerequisite's MSI quietly, confirms it through the same
 * registry checks, then runs the main MSI interactively. While that runs on the UI thread,
 * m_bInstalling makes FormMain_FormClosing refuse to close the window.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;

namespace Setup
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Set by FormMain_Load; when true, the click handler skips installing the media server.
        /// </summary>
        bool m_bMediaServerExists = false;
        bool m_bArchivalServerExists = false;
        /// <summary>
        /// True from the start of buttonInstall_Click until it finishes or returns early;
        /// FormMain_FormClosing reads it.
        /// </summary>
        bool m_bInstalling = false;

        public FormMain()
        {
            InitializeComponent();
        }

        private void buttonInstall_Click(object sender, EventArgs e)
        {
            // Set before anything else so the window cannot be closed mid-install; each early
            // return below clears it itself, because those returns skip the reset at the end.
            m_bInstalling = true;

            try
            {
                // Nothing in this handler enables the button again, so it stays off after success,
                // failure or an exception.
                buttonInstall.Enabled = false;

                if (!m_bMediaServerExists)
                {
                    labelStatus.Text = "Installing Unreal Media Server...";

                    // The handler runs on the UI thread, so DoEvents lets the status label repaint
                    // before the blocking wait starts.
                    Application.DoEvents();

                    // The packages lie in bin beside the launcher, whatever its file is called. The
                    // quotes keep paths with spaces intact for msiexec.
                    string msiPath1 = "\"" + Application.StartupPath + "\\bin\\UMediaServer.msi\"";
                    // cmd's start /wait blocks until msiexec ends, and /quiet suppresses its UI.
                    // The exit code is not read, so success is judged by the version check below.
                    ProcessStartInfo startInfo1 = new ProcessStartInfo("cmd.exe", string.Format("/c start /MIN /wait msiexec.exe /i {0} /quiet", msiPath1));
                    startInfo1.WindowStyle = ProcessWindowStyle.Hidden;
                    Process process1 = Process.Start(startInfo1);
                    process1.WaitForExit();
                    process1.Close();

                    // Reads the installed version again; a service that is still missing yields 0,
                    // which also fails this test.
                    int msver = GetMSVersion();
                    if (msver < 75)
                    {
                        labelStatus.Text = "Installation of Media Server failed. Can not continue.";
                        m_bInstalling = false;
                        return;
                    }

                    System.Threading.Thread.Sleep(1000);
                    labelStatus.Text = "Unreal Media Server installed";
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(1000);
                }

                if (!m_bArchivalServerExists)
                {
                    labelStatus.Text = "Installing Unreal Archival Server...";

                    Application.DoEvents();

                    string msiPath2 = "\"" + Application.StartupPath + "\\bin\\UArchivalServer.msi\"";
                    ProcessStartInfo startInfo2 = new ProcessStartInfo("cmd.exe", string.Format("/c start /MIN /wait msiexec.exe /i {0} /quiet", msiPath2));
                    startInfo2.WindowStyle = ProcessWindowStyle.Hidden; 
                    Process process2 = Process.Start(startInfo2);
                    process2.WaitForExit();
                    process2.Close();

                    // Success here means the service key now exists and has an ImagePath value.
                    if (!CheckArchivalServer())
                    {
                        labelStatus.Text = "Installation of Archival Server failed. Can not continue.";
                        m_bInstalling = false;
                        return;
                    }

                    System.Threading.Thread.Sleep(1000);
                    labelStatus.Text = "Unreal Archival Server installed";
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(1000);
                }


                labelStatus.Text = "Installing eLecture Server...";

                Application.DoEvents();
                string msiPath = "\"" + Application.StartupPath + "\\bin\\ELectureServer.msi\"";
                // Run directly and with its own UI, so ExitCode is msiexec's own result. 0 means
                // success, as do 1641 and 3010, success with a restart initiated or required.
                ProcessStartInfo startInfo = new ProcessStartInfo("msiexec.exe", string.Format("/i {0}", msiPath));

                Process process = Process.Start(startInfo);
                process.WaitForExit();

                if (process.ExitCode == 0 || process.ExitCode == 1641 || process.ExitCode == 3010)
                {
                    labelStatus.Text = "eLecture Server installed successfully!";
                }
                else
                {
                    labelStatus.Text = "Installation did not complete.";
                }
                process.Close();
            }
            catch
            {
                // Any exception, such as a process that fails to start, lands here; execution
                // still falls through to clear m_bInstalling.
                labelStatus.Text = "Installation failed.";
            }

            m_bInstalling = false;
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            // The database check comes first; returning early leaves Install disabled, as the
            // designer created it.
            if (!CheckDB())
            {
                labelStatus.Text = "SQL Server not found! eLecture Server requires local SQL Server.";
                return;
            }

            int msver = GetMSVersion();
            // 0 means no media server or an unreadable one, while 1 to 74 is an old install that
            // blocks setup. Example: version 7.4 gives 74 and stops here, and 7.5 gives 75 and
            // passes.
            if(msver > 0 && msver < 75)
            {
                labelStatus.Text = "Old ver. of Unreal Media Server detected! eLecture Server needs v7.5 or higher.";
                return;
            }

            if (msver != 0)
            {
                m_bMediaServerExists = true;
            }
            
            m_bArchivalServerExists = CheckArchivalServer();
            
            if (!m_bMediaServerExists || !m_bArchivalServerExists )
            {
                labelPre.Text = "The following prerequisites will be installed prior to eLecture Server:";
            }

            // Builds the list of missing servers. With both missing, the label reads the media
            // server, " and ", then the archival server; with one missing, only that name.
            if( !m_bMediaServerExists )
            {
                labelServers.Text += "Unreal Media Server";
                if (!m_bArchivalServerExists)
                    labelServers.Text += " and ";
            }

            if( !m_bArchivalServerExists)
            {
                labelServers.Text += "Unreal Archival Server";
            }

            // Reached only when every check passes, even if only the main package remains to
            // install.
            buttonInstall.Enabled = true;
        }

        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_bInstalling)
            { 
                // Cancelling keeps the window open while its click handler is still running
                // installers.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Returns true when an InstalledInstances value holds at least one instance name.
        /// </summary>
        private bool CheckDB()
        {
            string[] instances = null;

            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server", false);
                // A missing key makes OpenSubKey return null, so this line throws and the empty
                // catch leaves instances null.
                instances = (string[])key.GetValue("InstalledInstances");
                key.Close();
            }
            catch
            {
            }

            // A 64-bit process reads the native registry view, so 32-bit instances are sought
            // under Wow6432Node, only when the first lookup found none.
            if (IntPtr.Size == 8) // 64 bit machine
            {
                if (instances == null || instances.Length == 0)
                {
                    try
                    { 
                        RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Microsoft SQL Server", false);
                        instances = (string[])key.GetValue("InstalledInstances");
                        key.Close();
                    }
                    catch
                    {
                    }
                }
            }

            return instances != null && instances.Length > 0;
        }

        private bool CheckArchivalServer()
        {
            try
            {
                // A missing service key makes GetValue throw, which the catch turns into false.
                RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\UArchivalServer");
                object val = key.GetValue("ImagePath");
                key.Close();
                if (val == null)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns major * 10 + minor of the service executable's file version, or 0 when the key,
        /// its ImagePath or the file cannot be read.
        /// </summary>
        private int GetMSVersion()
        {
            int value = 0;

            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\UMediaServer");
                object val = key.GetValue("ImagePath");
                key.Close();
                if (val == null)
                {
                    value = 0;
                }
                else
                {
                    string filename = val.ToString();

                    char[] toTrim = {'"', '\\'};

                    // Strips quotes and backslashes from both ends, so a quoted ImagePath becomes
                    // a bare path that GetVersionInfo can open.
                    filename = filename.Trim(toTrim);


                    FileVersionInfo version = FileVersionInfo.GetVersionInfo(filename);
                    // Example: file version 7.5 gives 7 * 10 + 5 = 75.
                    value = version.FileMajorPart * 10 + version.FileMinorPart;
                }
            }
            catch
            {
                value = 0;
            }

            return value;
        }




    }
}
